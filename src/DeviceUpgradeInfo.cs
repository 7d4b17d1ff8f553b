/*
 * Looks up device upgrade numbers by device kind name and level. GetUpgradeInfo and
 * GetUpgradeInfoFake index per-level arrays in two sheets. They log an error and return null when
 * the level is past the damage array's end. GetGameUnitToUpgrade says what a device level costs:
 * device modules on every fourth level, money otherwise.
 */
using UnityEngine;
using DataSheet.GameData;

public class DeviceUpgradeInfoWrapper
{
    public static DeviceUpgradeInfo GetUpgradeInfo(DeviceKind kind, int level)
    {
        DeviceUpgradeInfo deviceInfo = null;
        string deviceName = kind.ToString();
        // The level bound is checked against damage only; the other columns are read at the same
        // index.
        if (level < DeviceUpgradeInfoSheet.Get(deviceName).damage.Length)
        {
            deviceInfo = new DeviceUpgradeInfo(DeviceUpgradeInfoSheet.Get(deviceName).damage[level],
                DeviceUpgradeInfoSheet.Get(deviceName).health[level],
                DeviceUpgradeInfoSheet.Get(deviceName).duration[level],
                DeviceUpgradeInfoSheet.Get(deviceName).coolDown[level]);
        }
        else
        {
            Debug.LogError("Level Device Is Too Big");
        }

        return deviceInfo;
    }

    public static DeviceUpgradeInfoFake GetUpgradeInfoFake(DeviceKind kind, int level)
    {
        DeviceUpgradeInfoFake deviceInfo = null;
        string deviceName = kind.ToString();
        if (level < DeviceUpgradeFakeinfoSheet.Get(deviceName).damage.Length)
        {
            // Arguments follow the constructor's order: power, damage, then the sheet's shield
            // column into health, then duration and dps.
            deviceInfo = new DeviceUpgradeInfoFake(DeviceUpgradeFakeinfoSheet.Get(deviceName).power[level],
                DeviceUpgradeFakeinfoSheet.Get(deviceName).damage[level],
                DeviceUpgradeFakeinfoSheet.Get(deviceName).shield[level],
                DeviceUpgradeFakeinfoSheet.Get(deviceName).duration[level],
                DeviceUpgradeFakeinfoSheet.Get(deviceName).dps[level]);
        }
        else
        {
            Debug.LogError("Level Device Is Too Big");
        }

        return deviceInfo;
    }

    public static GameUnitAndValue GetGameUnitToUpgrade(int level)
    {
        GameUnitAndValue result = new GameUnitAndValue();
        // Levels from the sheet's entry count upward return null; with 20 entries the highest
        // accepted level is 19.
        if (level > GameUnitToUpgradeDeviceSheet.GetDictionary().Count -1)
        {
            return null;
        }
        // DeviceInfo counts 4 subranks per rank, so level % 4 == 0 is subrank 0: level 8 costs
        // moduleToPromote, level 9 costs moneyToUpgrade.
        switch (level % 4)
        {
            case 0:
                result.kind = GameUnit.ModuleDevice;
                result.value = GameUnitToUpgradeDeviceSheet.Get(level).moduleToPromote;
                break;
            default:
                result.kind = GameUnit.Money;
                result.value = GameUnitToUpgradeDeviceSheet.Get(level).moneyToUpgrade;
                break;
        }

        return result;
    }
}

public class DeviceUpgradeInfo
{
    public int damage;
    public int health;
    public float duration;
    public float coolDown; // Thoi gian cooldown cua skill


    public DeviceUpgradeInfo(int dmg, int hp, float duration, float cooldown)
    {
        damage = dmg;
        health = hp;
        this.duration = duration;
        this.coolDown = cooldown;
    }
}

/// <summary>
/// Holds display stats for one device level as filled by GetUpgradeInfoFake.
/// </summary>
public class DeviceUpgradeInfoFake
{
    public int power;
    public int damage;
    public int health;
    public float duration;
    public float dps;

    public DeviceUpgradeInfoFake(int power, int dmg, int hp, float duration, float dps)
    {
        this.power = power;
        this.damage = dmg;
        this.health = hp;
        this.duration = duration;
        this.dps = dps;
    }
}
