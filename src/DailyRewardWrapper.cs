/*
 * Builds the reward list for one month's row of DailyRewardSheet. Each item string is parsed into
 * a GameUnit, or into a ChestKind for chest entries, and paired with the same-index entry of the
 * row's value array. Module, booster and craft rewards then get a randomly drawn kind.
 */
using DataSheet.GameData;
using System.Collections.Generic;
using UnityEngine;

public class DailyRewardWrapper
{
    public static List<ItemRewardData> GetListDailyReward(int indexOfMonth)
    {
        List<ItemRewardData> list = new List<ItemRewardData>();

        int number = DailyRewardSheet.Get(indexOfMonth).items.Length;
        for (int i = 0; i < number; i++)
        {
            ItemRewardData reward;

            // Any item string containing the GameUnit.Chest name takes this branch and must be a
            // valid ChestKind name, or Enum.Parse throws; the chest kind's integer goes into
            // kindOfModule.
            if (DailyRewardSheet.Get(indexOfMonth).items[i].Contains(GameUnit.Chest.ToString()))
            {
                ChestKind chestKind = (ChestKind)System.Enum.Parse(typeof(ChestKind), DailyRewardSheet.Get(indexOfMonth).items[i]);

                int kindOfModule = (int)chestKind;
                reward = new ItemRewardData(GameUnit.Chest, DailyRewardSheet.Get(indexOfMonth).value[i], kindOfModule);
            }
            else
            {
                // Non-chest strings must match a GameUnit name exactly; value[i] assumes the value
                // array is at least as long as items.
                reward = new ItemRewardData((GameUnit)System.Enum.Parse(typeof(GameUnit), DailyRewardSheet.Get(indexOfMonth).items[i]),
                DailyRewardSheet.Get(indexOfMonth).value[i]);
            }

            switch (reward.kind)
            {
                // Currencies, golden modules and chests keep their kind as parsed; a GameUnit not
                // listed in any case is also left unchanged.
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
                    // Integer Random.Range excludes the upper bound, so this picks any position
                    // from 0 to the name count minus 1.
                    reward.kindOfModule = Random.Range(0, System.Enum.GetNames(typeof(AircraftKind)).Length);
                    break;
                case GameUnit.ModuleWingman:
                    reward.kindOfModule = Random.Range(0, System.Enum.GetNames(typeof(WingmanKind)).Length);
                    break;
                case GameUnit.ModuleDevice:
                    reward.kindOfModule = Random.Range(0, System.Enum.GetNames(typeof(DeviceKind)).Length);
                    break;
                case GameUnit.Boost:
                    reward.kindOfModule = Random.Range(0, System.Enum.GetNames(typeof(BoosterKind)).Length);
                    break;
                case GameUnit.CraftAircraft:
                    // Draws only from the last two positions: with 6 AircraftKind names the range
                    // is 4 to 5.
                    reward.kindOfModule = Random.Range(System.Enum.GetNames(typeof(AircraftKind)).Length - 2, System.Enum.GetNames(typeof(AircraftKind)).Length);
                    break;
                case GameUnit.CraftWingman:
                    reward.kindOfModule = Random.Range(System.Enum.GetNames(typeof(WingmanKind)).Length - 2, System.Enum.GetNames(typeof(WingmanKind)).Length);
                    break;
                case GameUnit.CraftDevice:
                    reward.kindOfModule = Random.Range(System.Enum.GetNames(typeof(DeviceKind)).Length - 2, System.Enum.GetNames(typeof(DeviceKind)).Length);
                    break;
            }

            list.Add(reward);
        }

        return list;
    }
}
