using System.Collections;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The loading screens: the full one covers a scene change, the mini one covers the short wait
/// while a heavy menu opens.
/// </summary>
public class LoadingManager : Singleton<LoadingManager>
{
    public GameObject loadingRoot;
    public GameObject loadingMiniRoot;

    private WaitForSecondsRealtime waitHideLoadingMini = new WaitForSecondsRealtime(0.5f);

    /// <summary>
    /// Shows the loading screen and loads the scene in the background; the new scene replaces this
    /// one, loading screen and all.
    /// </summary>
    public void LoadingSceneWithAnimation(string nameScene)
    {
        loadingRoot.SetActive(true);
        SceneManager.LoadSceneAsync(nameScene);
    }

    /// <summary>
    /// Shows the mini loading screen for half a second while the named menu opens.
    /// </summary>
    public void ActiveLoadingMiniRoot(string nameMenu)
    {
        loadingMiniRoot.SetActive(true);
        StartCoroutine(HideLoadingMiniRoot());
    }

    private IEnumerator HideLoadingMiniRoot()
    {
        yield return waitHideLoadingMini;
        loadingMiniRoot.SetActive(false);
    }
}
