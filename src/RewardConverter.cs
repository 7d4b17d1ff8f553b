using System;
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;

public class RewardConverter
{
    /// <summary>
    /// Grants amount of kind to the player. kindOfModule is the AircraftKind, WingmanKind,
    /// DeviceKind or BoosterKind value for kinds that need one, else -1. A chest is left to the
    /// container popup that its caller opens; a kind no handler grants is logged and not granted.
    /// </summary>
    public static void ClaimReward(GameUnit kind, int kindOfModule, int amount)
    {
        switch (kind)
        {
            case GameUnit.Money:
                Singleton<GameUnitWrapper>.Instance.AddMoney(amount);
                break;

            case GameUnit.Gem:
                Singleton<GameUnitWrapper>.Instance.AddGem(amount);
                break;

            case GameUnit.Energy:
                Singleton<GameUnitWrapper>.Instance.AddEnergy(amount);
                break;

            case GameUnit.HonorPoint:
                Singleton<UserInfoHandler>.Instance.AddHonorPoint(amount);
                break;

            case GameUnit.ModuleGoldenAircraft:
                Singleton<GameUnitWrapper>.Instance.AddModuleGoldenAircraft(amount);
                break;

            case GameUnit.ModuleGoldenWingman:
                Singleton<GameUnitWrapper>.Instance.AddModuleGoldenWingman(amount);
                break;

            case GameUnit.ModuleGoldenDevice:
                Singleton<GameUnitWrapper>.Instance.AddModuleGoldenDevice(amount);
                break;

            case GameUnit.ModuleAircraft:
                Singleton<AircraftHandler>.Instance.PlusModuleAircraft((AircraftKind)kindOfModule, amount);
                break;

            case GameUnit.ModuleWingman:
                Singleton<WingmanHandler>.Instance.PlusModuleWingman((WingmanKind)kindOfModule, amount);
                break;

            case GameUnit.ModuleDevice:
                Singleton<DeviceHandler>.Instance.PlusModule((DeviceKind)kindOfModule, amount);
                break;

            case GameUnit.Boost:
                Singleton<BoostHandler>.Instance.GetBoost((BoosterKind)kindOfModule).AddBoostNumber(amount);
                break;

            case GameUnit.CraftAircraft:
                Singleton<AircraftHandler>.Instance.GetAircraftInfo((AircraftKind)kindOfModule).AddCraft(amount);
                break;

            case GameUnit.CraftWingman:
                Singleton<WingmanHandler>.Instance.GetWingmanInfo((WingmanKind)kindOfModule).AddCraft(amount);
                break;

            case GameUnit.CraftDevice:
                Singleton<DeviceHandler>.Instance.GetDeviceInfo((DeviceKind)kindOfModule).AddCraft(amount);
                break;

            case GameUnit.Chest:
                break;

            default:
                Debug.LogError("RewardConverter: no handler grants " + kind);
                break;
        }
    }

    /// <summary>
    /// The rewards as (kind, value) pairs, in the order money, gem, energy, honor, then aircraft,
    /// wingman and device modules and boosts. The value is the int amount for the four scalars,
    /// which are left out at zero, and a KeyValuePair of kind and amount for each dictionary entry;
    /// null dictionaries add nothing.
    /// </summary>
    public static List<Tuple<GameUnit, object>> GetListReward(int money, int gem, int honorPoint, int energy,
        Dictionary<AircraftKind, int> moduleAircraft, Dictionary<WingmanKind, int> moduleWingman,
        Dictionary<DeviceKind, int> moduleDevice, Dictionary<BoosterKind, int> boost)
    {
        List<Tuple<GameUnit, object>> result = new List<Tuple<GameUnit, object>>();

        AddScalar(result, GameUnit.Money, money);
        AddScalar(result, GameUnit.Gem, gem);
        AddScalar(result, GameUnit.Energy, energy);
        AddScalar(result, GameUnit.HonorPoint, honorPoint);
        AddEntries(result, GameUnit.ModuleAircraft, moduleAircraft);
        AddEntries(result, GameUnit.ModuleWingman, moduleWingman);
        AddEntries(result, GameUnit.ModuleDevice, moduleDevice);
        AddEntries(result, GameUnit.Boost, boost);

        return result;
    }

    private static void AddScalar(List<Tuple<GameUnit, object>> result, GameUnit kind, int amount)
    {
        if (amount > 0)
        {
            result.Add(new Tuple<GameUnit, object>(kind, amount));
        }
    }

    private static void AddEntries<T>(List<Tuple<GameUnit, object>> result, GameUnit kind, Dictionary<T, int> rewards)
    {
        if (rewards == null)
        {
            return;
        }

        foreach (KeyValuePair<T, int> item in rewards)
        {
            result.Add(new Tuple<GameUnit, object>(kind, item));
        }
    }
}
