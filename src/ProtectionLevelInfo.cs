/*
 * Builds the protection-mode settings for one difficulty from ProtectionLevelInfoSheet: the
 * HP-percentage thresholds, the host's starting HP and an ordered list of six rewards.
 * ProtectionLevelManager grants a leading part of that list, so the order set here decides which
 * items a weaker result still earns.
 */
using System.Collections.Generic;
using System;

public class ProtectionLevelInfo
{
    public int[] ratioHpRemain;

    public int hostStartHp;

    public List<ItemRewardData> reward;

    public ProtectionLevelInfo(int difficult)
    {
        // The thresholds are copied one by one into a new array, so later writes to this array
        // leave the sheet's array unchanged.
        ratioHpRemain = new int[ProtectionLevelInfoSheet.Get(difficult).ratioHpRemain.Length];
        hostStartHp = ProtectionLevelInfoSheet.Get(difficult).hostStartHp;
        for (int i = 0; i < ratioHpRemain.Length; i++)
        {
            ratioHpRemain[i] = ProtectionLevelInfoSheet.Get(difficult).ratioHpRemain[i];
        }
        
        reward = new List<ItemRewardData>();

        ItemRewardData moneyPackage = new ItemRewardData(GameUnit.Money, ProtectionLevelInfoSheet.Get(difficult).money);
        reward.Add(moneyPackage);
        
        ItemRewardData moduleAircraft = new ItemRewardData(GameUnit.ModuleGoldenAircraft, ProtectionLevelInfoSheet.Get(difficult).goldenModuleAircraft);
        reward.Add(moduleAircraft);
        
        ItemRewardData moduleWingman = new ItemRewardData(GameUnit.ModuleGoldenWingman, ProtectionLevelInfoSheet.Get(difficult).goldenModuleWingman);
        reward.Add(moduleWingman);
        
        ItemRewardData moduleDevice = new ItemRewardData(GameUnit.ModuleGoldenDevice, ProtectionLevelInfoSheet.Get(difficult).goldenModuleDevice);
        reward.Add(moduleDevice);
        
        // The third argument picks a BoosterKind index at random. Integer UnityEngine.Random.Range
        // excludes its upper bound, so any index from 0 to the enum's count minus one can come
        // out.
        ItemRewardData boosterPackage = new ItemRewardData(GameUnit.Boost, ProtectionLevelInfoSheet.Get(difficult).booster, UnityEngine.Random.Range(0, Enum.GetNames( typeof(BoosterKind)).Length));
        reward.Add(boosterPackage);
        
        ItemRewardData gemPackage = new ItemRewardData(GameUnit.Gem,ProtectionLevelInfoSheet.Get(difficult).gem);
        reward.Add(gemPackage);
    }

}
