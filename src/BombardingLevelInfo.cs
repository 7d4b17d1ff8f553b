/*
 * Reads bombarding-mode settings from BombardingLevelInfoSheet by difficulty. The wrapper either
 * returns single sheet columns or builds a BombardingLevelInfo. That constructor copies the base
 * counts and builds a reward list from the sheet amounts. Each module reward gets a random kind,
 * drawn from the indices the aircraft, wingman and device handlers report as in use.
 */
using DataSheet.GameData;
using MoreMountains.Tools;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pairs a game unit with an amount; DeviceUpgradeInfoWrapper.GetGameUnitToUpgrade fills one to say
/// what an upgrade costs.
/// </summary>
public class GameUnitAndValue
{
    public GameUnit kind;
    public int value;
}

public class BombardingLevelInfoWrapper
{
    public static BombardingLevelInfo GetBombardingLevelInfo(int difficult)
    {
        return new BombardingLevelInfo(difficult);
    }

    public static int GetPilotRankByDifficult(int difficult)
    {
        return BombardingLevelInfoSheet.Get(difficult).pilotRankRequired;
    }

    public static int GetEnemyInfoChapterDifficult(int difficult)
    {
        return BombardingLevelInfoSheet.Get(difficult).enemyInfoChapter;
    }

    public static int GetGoldTotalCollect(int difficult)
    {
        return BombardingLevelInfoSheet.Get(difficult).goldToCollect;
    }
    
}

public class BombardingLevelInfo
{
    public int[] numberOfBase;
    public List<ItemRewardData> reward;

    public BombardingLevelInfo(int difficult)
    {
        // The sheet array is copied element by element, so later changes to numberOfBase leave the
        // sheet row untouched.
        numberOfBase = new int[BombardingLevelInfoSheet.Get(difficult).numberOfBase.Length];
        for (int i = 0; i < numberOfBase.Length; i++)
        {
            numberOfBase[i] = BombardingLevelInfoSheet.Get(difficult).numberOfBase[i];
        }

        // Rewards are added in a fixed order: money, aircraft module, wingman module, device
        // module, booster, gem.
        reward = new List<ItemRewardData>();
        
        ItemRewardData goldReward = new ItemRewardData(GameUnit.Money, BombardingLevelInfoSheet.Get(difficult).money);
        reward.Add(goldReward);

        int[] aircraftIndex = Singleton<AircraftHandler>.Instance.GetAircraftIndexThatUsingInGame();
        // Unity's integer Random.Range excludes its upper bound, so any listed index can be
        // picked; if the handler returns an empty array, Range(0, 0) gives 0 and the indexing
        // throws.
        var aircraftKind = aircraftIndex[UnityEngine.Random.Range(0, aircraftIndex.Length)];
        ItemRewardData aircraftModuleReward = new ItemRewardData(GameUnit.ModuleAircraft, 
            BombardingLevelInfoSheet.Get(difficult).moduleAircraft,
            aircraftKind);
        reward.Add(aircraftModuleReward);

        int[] wingmanIndex = Singleton<WingmanHandler>.Instance.GetWingmanIndexThatUsingInGame();
        var wingmanKind = wingmanIndex[UnityEngine.Random.Range(0, wingmanIndex.Length)];
        ItemRewardData wingmanModuleReward = new ItemRewardData(GameUnit.ModuleWingman,
            BombardingLevelInfoSheet.Get(difficult).moduleWingman, wingmanKind);
        reward.Add(wingmanModuleReward);

        int[] deviceIndex = Singleton<DeviceHandler>.Instance.GetDeviceIndexThatUsingInGame();
        var deviceKind = deviceIndex[UnityEngine.Random.Range(0, deviceIndex.Length)];
        ItemRewardData deviceModuleReward = new ItemRewardData(GameUnit.ModuleDevice,
            BombardingLevelInfoSheet.Get(difficult).moduleDevice, deviceKind);
        reward.Add(deviceModuleReward);

        ItemRewardData boostReward = new ItemRewardData(GameUnit.Boost,
            BombardingLevelInfoSheet.Get(difficult).booster,
            UnityEngine.Random.Range(0, Enum.GetNames(typeof(BoosterKind)).Length));
        reward.Add(boostReward);

        ItemRewardData gemReward = new ItemRewardData(GameUnit.Gem, BombardingLevelInfoSheet.Get(difficult).gem);
        reward.Add(gemReward);
    }
}
