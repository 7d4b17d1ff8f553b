using DataSheet.GameData;
using System.Collections.Generic;
using UnityEngine;

public class DailyRewardWrapper
{
    /// <summary>
    /// Makes one reward per entry in the month row. items and value are read at the same index, so
    /// value must be at least as long as items.
    /// </summary>
    public static List<ItemRewardData> GetListDailyReward(int indexOfMonth)
    {
        List<ItemRewardData> list = new List<ItemRewardData>();

        int number = DailyRewardSheet.Get(indexOfMonth).items.Length;
        for (int i = 0; i < number; i++)
        {
            ItemRewardData reward;

            // Any item name containing the Chest unit's name is parsed as a ChestKind. Such
            // entries must spell a ChestKind member exactly, or Enum.Parse throws.
            if (DailyRewardSheet.Get(indexOfMonth).items[i].Contains(GameUnit.Chest.ToString()))
            {
                ChestKind result = (ChestKind)System.Enum.Parse(typeof(ChestKind), DailyRewardSheet.Get(indexOfMonth).items[i]);

                int kindOfModule = (int)result;
                reward = new ItemRewardData(GameUnit.Chest, DailyRewardSheet.Get(indexOfMonth).value[i], kindOfModule);
            }
            else
            {
                // All other item names must match a GameUnit member exactly, or Enum.Parse throws.
                reward = new ItemRewardData((GameUnit)System.Enum.Parse(typeof(GameUnit), DailyRewardSheet.Get(indexOfMonth).items[i]),
                DailyRewardSheet.Get(indexOfMonth).value[i]);
            }

            // Kinds listed first keep the module kind set above, or none. Module and boost rewards
            // get a random kind from the full enum.
            switch (reward.kind)
            {
                case GameUnit.Energy:
                case GameUnit.Money:
                case GameUnit.Gem:
                case GameUnit.HonorPoint:
                case GameUnit.ModuleGoldenAircraft:
                case GameUnit.ModuleGoldenWingman:
                case GameUnit.ModuleGoldenDevice:
                case GameUnit.Chest:
                    break;

                case GameUnit.ModuleAircraft:
                    int kindM1 = Random.Range(0, System.Enum.GetNames(typeof(AircraftKind)).Length);
                    reward.kindOfModule = kindM1;
                    break;
                case GameUnit.ModuleWingman:
                    int kindM2 = Random.Range(0, System.Enum.GetNames(typeof(WingmanKind)).Length);
                    reward.kindOfModule = kindM2;
                    break;
                case GameUnit.ModuleDevice:
                    int kindM3 = Random.Range(0, System.Enum.GetNames(typeof(DeviceKind)).Length);
                    reward.kindOfModule = kindM3;
                    break;
                case GameUnit.Boost:
                    int kindM4 = Random.Range(0, System.Enum.GetNames(typeof(BoosterKind)).Length);
                    reward.kindOfModule = kindM4;
                    break;
                case GameUnit.CraftAircraft:
                    // Craft rewards draw only from the last two enum positions. With 8 names,
                    // Range(6, 8) yields 6 or 7.
                    int kindC1 = Random.Range(System.Enum.GetNames(typeof(AircraftKind)).Length - 2, System.Enum.GetNames(typeof(AircraftKind)).Length);
                    reward.kindOfModule = kindC1;
                    break;
                case GameUnit.CraftWingman:
                    int kindC2 = Random.Range(System.Enum.GetNames(typeof(WingmanKind)).Length - 2, System.Enum.GetNames(typeof(WingmanKind)).Length);
                    reward.kindOfModule = kindC2;
                    break;
                case GameUnit.CraftDevice:
                    int kindC3 = Random.Range(System.Enum.GetNames(typeof(DeviceKind)).Length - 2, System.Enum.GetNames(typeof(DeviceKind)).Length);
                    reward.kindOfModule = kindC3;
                    break;
            }

            list.Add(reward);
        }

        return list;
    }
}
