/*
 * Instantiates each handler prefab as a child of this object, spreading the work over frames, then
 * raises OnCreateHandlerSuccess once all of them exist.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameMasterController : MonoBehaviour
{
    [SerializeField] private GameObject[] prefabHandlers;
    public Action OnCreateHandlerSuccess = (() => { });

    void Start()
    {
        StartCoroutine(CoroutineCreateHandlers());
    }

    IEnumerator CoroutineCreateHandlers()
    {
        int length = prefabHandlers.Length;
        for (int i = 0; i < length; i++)
        {
            Instantiate(prefabHandlers[i], Vector3.zero, Quaternion.identity, transform);
            // Yields after indexes 0, 5, 10 and so on. Twelve prefabs take four frames: index 0,
            // then 1 to 5, then 6 to 10, then 11 followed by the callback.
            if (i % 5 == 0)
                yield return null;
        }

        OnCreateHandlerSuccess();
    }
}
