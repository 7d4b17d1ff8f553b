using System;
using System.Collections.Generic;

/// <summary>
/// What a level pays: money, gems, energy and honor, and modules and boosts by kind. A new one
/// pays nothing, with empty dictionaries that the claim can walk.
/// </summary>
public class LevelRewardInfo
{
    public int money;
    public int gem;
    public int energy;
    public int honorPoint;
    public Dictionary<AircraftKind, int> moduleAircraft = new Dictionary<AircraftKind, int>();
    public Dictionary<WingmanKind, int> moduleWingman = new Dictionary<WingmanKind, int>();
    public Dictionary<DeviceKind, int> moduleDevice = new Dictionary<DeviceKind, int>();
    public Dictionary<BoosterKind, int> boost = new Dictionary<BoosterKind, int>();

    /// <summary>
    /// The rewards as the results screen shows them, money and gem first.
    /// </summary>
    public List<Tuple<GameUnit, object>> GetListReward()
    {
        return RewardConverter.GetListReward(money, gem, honorPoint, energy, moduleAircraft, moduleWingman, moduleDevice, boost);
    }
}
