using System;
using UnityEngine;

/// <summary>
/// Reads the wingman sheets: WingmanUpgradeInfoSheet and WingmanUpgradeinfofakeSheet hold one row
/// per level with one value per WingmanKind; GameUnitToUpgradeWingmanSheet holds the costs.
/// </summary>
public class WingmanUpgradeInfoWrapper
{
    /// <summary>
    /// Logs an error and returns 0 for a level past the sheet's last row.
    /// </summary>
    public static float GetDamagePerHitUpgradeInfo(WingmanKind kind, int level)
    {
        if (!WingmanUpgradeInfoSheet.GetDictionary().ContainsKey(level))
        {
            Debug.LogError("Level Wingman Is Too Big");
            return 0;
        }

        return WingmanUpgradeInfoSheet.Get(level).damagePerHit[(int)kind];
    }

    /// <summary>
    /// The figures the upgrade screen shows for kind at level: power, dps and damage, in that
    /// order. Logs an error and returns null for a level past the sheet's last row.
    /// </summary>
    public static int[] GetDamagePerHitUpgradeInfoFake(WingmanKind kind, int level)
    {
        if (!WingmanUpgradeinfofakeSheet.GetDictionary().ContainsKey(level))
        {
            Debug.LogError("Level Wingman Is Too Big");
            return null;
        }

        WingmanUpgradeinfofakeSheet row = WingmanUpgradeinfofakeSheet.Get(level);
        return new int[] { row.power[(int)kind], row.dps[(int)kind], row.dmg[(int)kind] };
    }

    /// <summary>
    /// The price of reaching level. Returns null for a level past the last row. Levels 0, 6, 12
    /// and so on start a new rank and cost wingman modules; every other level costs money. With
    /// WingmanInfo's 6 subranks per rank, level % 6 == 0 is exactly subRank 0.
    /// </summary>
    public static Tuple<GameUnit, int> GetGameUnitToUpgrade(int level)
    {
        if (level > GameUnitToUpgradeWingmanSheet.GetDictionary().Count - 1)
        {
            return null;
        }

        if (level % 6 == 0)
        {
            return new Tuple<GameUnit, int>(GameUnit.ModuleWingman, GameUnitToUpgradeWingmanSheet.Get(level).moduleToPromote);
        }

        return new Tuple<GameUnit, int>(GameUnit.Money, GameUnitToUpgradeWingmanSheet.Get(level).moneyToUpgrade);
    }
}
