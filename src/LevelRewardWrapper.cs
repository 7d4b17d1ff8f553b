using System;
using DataSheet.GameData;

public class LevelRewardWrapper
{
    /// <summary>
    /// The reward of a level (1-based, as the sheet keys it) at a difficulty, read from the row's
    /// arrays at the difficulty's index. Each call builds a new info, so a caller may add to it.
    /// A module or boost of zero is left out of its dictionary.
    /// </summary>
    public static LevelRewardInfo GetCampainLevelReward(int level, DifficultKind difficult)
    {
        LevelRewardSheet row = LevelRewardSheet.Get(level);
        int index = (int)difficult;

        LevelRewardInfo info = new LevelRewardInfo();
        info.money = row.money[index];
        info.gem = row.gem[index];
        info.energy = row.energy[index];
        info.honorPoint = row.honorPoint[index];

        if (row.moduleAircraft[index] > 0)
        {
            info.moduleAircraft.Add((AircraftKind)Enum.Parse(typeof(AircraftKind), row.moduleAircraftKind), row.moduleAircraft[index]);
        }

        if (row.moduleWingman[index] > 0)
        {
            info.moduleWingman.Add((WingmanKind)Enum.Parse(typeof(WingmanKind), row.moduleWingmanKind), row.moduleWingman[index]);
        }

        if (row.moduleDevice[index] > 0)
        {
            info.moduleDevice.Add((DeviceKind)Enum.Parse(typeof(DeviceKind), row.moduleDeviceKind), row.moduleDevice[index]);
        }

        if (row.boost[index] > 0)
        {
            info.boost.Add((BoosterKind)Enum.Parse(typeof(BoosterKind), row.boostKind), row.boost[index]);
        }

        return info;
    }
}
