/*
 * Holds one quest's text, selection weight, progress target and rewards. DoTheMission adds to the
 * progress, and IsCompleteQuest compares that progress with the target. GetListReward builds the
 * reward list from the reward fields through RewardConverter and caches it in a private field. It
 * rebuilds the list when the cache is missing or empty, or when its first entry has no value.
 */
using System.Collections.Generic;
using System.Linq;

public class QuestInfo
{
    public string Name { get; private set; }
    public string Description { get; private set; }
    public int Ratio { get; private set; }
    public int TargetAmountMission { get; private set; }
    public int AmountMission { get; private set; }
    public int MoneyReward { get; private set; }
    public int GemReward { get; private set; }
    public int HonorReward { get; private set; }
    public int EnergyReward { get; private set; }
    public Dictionary<AircraftKind, int> ModuleAircraftReward { get; private set; }
    public Dictionary<WingmanKind, int> ModuleWingmanReward { get; private set; }
    public Dictionary<DeviceKind, int> ModuleDeviceReward { get; private set; }
    public Dictionary<BoosterKind, int> Boost { get; private set; }
    /// <summary>
    /// Cached output of RewardConverter, filled on first use by GetListReward rather than in the
    /// constructor.
    /// </summary>
    private List<System.Tuple<GameUnit, object>> reward;

    public QuestInfo(string name, string des, int ratio, int targetAmountMission, int goldReward, int gemReward, int honorReward, int energy, Dictionary<AircraftKind, int> moduleAircraftReward, Dictionary<WingmanKind, int> moduleWingman, Dictionary<DeviceKind, int> moduleDevice, Dictionary<BoosterKind, int> boost)
    {
        Name = name;
        Description = des;
        Ratio = ratio;
        TargetAmountMission = targetAmountMission;
        MoneyReward = goldReward;
        GemReward = gemReward;
        HonorReward = honorReward;
        EnergyReward = energy;
        // Each dictionary is copied into a new one, so later edits to the caller's dictionary do
        // not reach the quest; a null argument leaves the property null.
        if (moduleAircraftReward != null)
            ModuleAircraftReward = new Dictionary<AircraftKind, int>(moduleAircraftReward);
        if (moduleWingman != null)
            ModuleWingmanReward = new Dictionary<WingmanKind, int>(moduleWingman);
        if (moduleDevice != null)
            ModuleDeviceReward = new Dictionary<DeviceKind, int>(moduleDevice);
        if (boost != null)
            Boost = new Dictionary<BoosterKind, int>(boost);
        // Progress always starts at zero, whatever the target.
        AmountMission = 0;

    }

    /// <summary>
    /// Adds the amount as given, with no upper limit, so progress can pass the target.
    /// </summary>
    public void DoTheMission(int amount)
    {
        AmountMission += amount;
    }

    public bool IsCompleteQuest()
    {
        // The quest is complete once progress reaches the target: with a target of 5, progress 5
        // returns true and progress 4 returns false.
        if (TargetAmountMission > AmountMission)
            return false;
        return true;
    }

    public List<System.Tuple<GameUnit, object>> GetListReward()
    {
        if (reward == null || reward.Count <= 0)
        {
            GetNewListReward();
        }
        else if (reward[0].Item2 == null)
        {
            GetNewListReward();
        }
        return reward;
    }

    private void GetNewListReward()
    {
        reward =
        RewardConverter.GetListReward(MoneyReward, GemReward, HonorReward,
            EnergyReward, ModuleAircraftReward, ModuleWingmanReward, ModuleDeviceReward, Boost);
    }
}
