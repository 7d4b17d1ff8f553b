/*
 * Loads the next scene in the background and switches to it once loading is done. When a
 * GameMasterController is assigned, loading waits for its OnCreateHandlerSuccess event, which may
 * first pick the target scene; otherwise Start begins loading the serialized nameScene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AutoNextSceneLoading : MonoBehaviour
{
    public string nameScene;

    public float delay = 1.5f;

    // Loading operation
    AsyncOperation async;

    [SerializeField]
    private GameMasterController gameMasterController;

    private AsyncOperation asyncScene;

    private void Start()
    {
        if (gameMasterController != null)
            gameMasterController.OnCreateHandlerSuccess += this.OnCreateHandlerSuccess;
        else
            StartCoroutine(AsyncLoading());
    }
    /// <summary>
    /// Only when the active scene name contains "LoadingData" is nameScene overridden: "Introduce"
    /// on the first run, after which the flag is saved, and "Menu" on later runs.
    /// </summary>
    private void OnCreateHandlerSuccess()
    {
        if (SceneManager.GetActiveScene().name.Contains("LoadingData"))
        {
            if (!SaveLoadHandler.Exist("TimeFirstOpenGame"))
            {
                nameScene = "Introduce";
                SaveLoadHandler.Save("TimeFirstOpenGame", true);
            }
            else
            {
                nameScene = "Menu";
                if (!SaveLoadHandler.Exist("TimeFirstOpenGame"))
                {
                    SaveLoadHandler.Save("TimeFirstOpenGame", true);
                }
            }
        }

        StartCoroutine(AsyncLoading());
    }

    IEnumerator _SwitchToScene(string sceneName)
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName);

        while (!asyncLoad.isDone)
        {
            yield return null;
        }

        yield return asyncLoad;
    }

    /// <summary>
    /// Waits one frame, then keeps activation off until progress reaches 0.9, where Unity holds a
    /// load while activation is disallowed. One more frame passes before the switch.
    /// </summary>
    IEnumerator AsyncLoading()
    {
        yield return null;
        asyncScene = SceneManager.LoadSceneAsync(nameScene);
        asyncScene.allowSceneActivation = false;
        while (asyncScene.progress < 0.9f)
        {
            yield return null;
        }

        yield return null;
        asyncScene.allowSceneActivation = true;
    }
}
