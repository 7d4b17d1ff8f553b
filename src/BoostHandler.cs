/*
 * Builds one BoostInfo per BoosterKind from BoostWrapper at Start or on first GetBoost, and hands
 * them out by kind.
 */
using System;
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;

public class BoostHandler : Singleton<BoostHandler>
{
    List<BoostInfo> listBoost;


    private void Start()
    {
        InitData();
    }

    private void InitData()
    {
        listBoost = new List<BoostInfo>();

        int numberOfKind = Enum.GetNames(typeof(BoosterKind)).Length;
        for (int i = 0; i < numberOfKind; i++)
        {
            listBoost.Add(BoostWrapper.GetBoostInfo(i));
        }
    }

    /// <summary>
    /// Get boost info with boost kind
    /// </summary>
    /// <param name="kind"></param>
    /// <returns></returns>
    public BoostInfo GetBoost(BoosterKind kind)
    {
        if (listBoost == null)
        {
            InitData();
        }

        // An out-of-range kind logs an error and returns null instead of throwing.
        if ((int)kind < 0 || (int)kind >= listBoost.Count)
        {
            Debug.LogError("There is no Boost you wanna get");
            return null;
        }

        return listBoost[(int)kind];
    }

    public bool ChooseBoost(BoosterKind kind)
    {
        // Relies on the list having been built by Start or an earlier GetBoost, and returns
        // PrepareToPlay's result.
        return listBoost[(int)kind].PrepareToPlay();
    }
}
