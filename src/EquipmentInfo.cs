/*
 * Tracks ownership and progress of aircraft, wingmen and devices. EquipmentInfo keeps the shared
 * counts, unlock state and rank/subrank. Its mutators call the virtual Save, which does nothing in
 * the base; each subclass overrides it to store the object under its kind's enum name. Each
 * subclass fills its starting values from its own init sheet. It turns rank and subrank into a
 * flat level with a fixed number of subranks per rank (11 aircraft, 6 wingmen, 4 devices) and
 * advances that level in Upgrade.
 */
using DataSheet.GameData;

public class EquipmentInfo
{
    public int moduleNumber { get; protected set; }
    public int craftNumber { get; protected set; }
    public string name;
    public string description;
    /// <summary>
    /// Rank 1 with subRank 0 is level 0 in every subclass's GetLevel; Upgrade keeps subRank below
    /// the per-rank count by rolling it over.
    /// </summary>
    protected int rank;
    protected int subRank;
    public string mission;
    public EquipmentState state;
    protected int userRankToUnlock;
    public bool isCanBuy;

    public int moneyToBuy { get; protected set; }
    public int gemToBuy { get; protected set; }
    public int craftToBuy { get; protected set; }

    public EquipmentInfo()
    {
    }

    /// <summary>
    /// Does nothing in the base; the subclasses override it to advance rank and subrank.
    /// </summary>
    public virtual void Upgrade()
    {
    }

    public void SetState(EquipmentState state)
    {
        this.state = state;
        Save();
    }

    public virtual int GetRank()
    {
        return rank;
    }

    public virtual int GetSubrank()
    {
        return subRank;
    }

    public virtual int GetUserRankToUnlock()
    {
        return userRankToUnlock;
    }

    public void Buy()
    {
        SetState(EquipmentState.Bought);
        Save();
    }

    /// <summary>
    /// Adds with no upper bound, saves, and returns the new count.
    /// </summary>
    public int AddModule(int amount)
    {
        moduleNumber += amount;
        Save();
        return moduleNumber;
    }

    /// <summary>
    /// Refuses without change when amount exceeds the held modules; an amount equal to the count
    /// brings it to 0 and saves.
    /// </summary>
    public bool MinusModule(int amount)
    {
        if (amount > moduleNumber)
        {
            return false;
        }

        moduleNumber -= amount;
        Save();
        return true;
    }

    public int AddCraft(int amount)
    {
        craftNumber += amount;
        Save();
        return craftNumber;
    }

    /// <summary>
    /// Unlocks only from the None state; it calls the virtual GetUserRankToUnlock, which each
    /// subclass answers from its init sheet rather than the stored field.
    /// </summary>
    public void CheckUnlock(int userRank)
    {
        if (state == EquipmentState.None && GetUserRankToUnlock() <= userRank)
        {
            SetState(EquipmentState.Unlocked);
        }
    }

    /// <summary>
    /// Fixed at 3; the GetLevelTry methods use it to compute a level as if at rank 3 with the
    /// current subrank.
    /// </summary>
    public int GetRankTry()
    {
        return 3;
    }

    public virtual void Save()
    {
    }
}

public class AircraftInfo : EquipmentInfo
{
    public AircraftKind id;
    public AircraftUpgradeInfo stats;

    /// <summary>
    /// Fields are set in this order because stats is built from GetLevel, which needs rank and
    /// subRank already assigned.
    /// </summary>
    public AircraftInfo(int id)
    {
        this.id = (AircraftKind)id;
        this.name = AircraftInfoInitSheet.Get(id).name;
        this.description = AircraftInfoInitSheet.Get(id).description;
        this.rank = AircraftInfoInitSheet.Get(id).startRank;
        this.subRank = AircraftInfoInitSheet.Get(id).startSubrank;
        this.mission = AircraftInfoInitSheet.Get(id).missionID;
        this.state = (EquipmentState)AircraftInfoInitSheet.Get(id).stateByInteger;
        this.moduleNumber = AircraftInfoInitSheet.Get(id).moduleNumber;
        this.stats = AircraftUpgradeInfoWrapper.GetAircraftUpgradeInfo(this.id, GetLevel());
        this.userRankToUnlock = AircraftInfoInitSheet.Get(id).rankToUnlock;
        this.isCanBuy = AircraftInfoInitSheet.Get(id).canBuy;
        this.craftNumber = 0;
    }

    public int GetMoneyToBuy()
    {
        return AircraftInfoInitSheet.Get((int)id).moneyToBuy;
    }

    public int GetGemToBuy()
    {
        return AircraftInfoInitSheet.Get((int)id).gemToBuy;
    }

    public int GetCraftToCombine()
    {
        return AircraftInfoInitSheet.Get((int)id).craftsToCombine;
    }

    public override int GetRank()
    {
        // A rank below the sheet's startRank is raised to it; the corrected field stays in memory
        // and is not saved here.
        if (rank < AircraftInfoInitSheet.Get((int)id).startRank)
        {
            rank = AircraftInfoInitSheet.Get((int)id).startRank;
        }
        return rank;
    }

    public EquipmentBuildState GetBuildState()
    {
        return (EquipmentBuildState)System.Enum.Parse(typeof(EquipmentBuildState), AircraftInfoInitSheet.Get((int)id).buildState);
    }

    public override int GetUserRankToUnlock()
    {
        return AircraftInfoInitSheet.Get((int)id).rankToUnlock;
    }

    public int GetLevel()
    {
        // Rank 2 with subRank 3 gives (2 - 1) * 11 + 3 = 14.
        return (rank - 1) * 11 + subRank; //Start Rank = 1, Start Subrank = 0 
    }

    public int GetLevelTry()
    {
        // With subRank 5 this gives (3 - 1) * 11 + 5 = 27, whatever the real rank.
        return (GetRankTry() - 1) * 11 + subRank;
    }

    public bool isMaxLevel()
    {
        // The top level is the upgrade sheet's entry count minus 1; with 45 entries, level 44 is
        // the max.
        return GetLevel() >= GameUnitToUpgradeAircraftSheet.GetDictionary().Count - 1;
    }

    /// <summary>
    /// Subrank 10 of rank 1 (level 10) rolls to rank 2, subrank 0 (level 11), so levels stay
    /// consecutive; stats are then re-read for the new level.
    /// </summary>
    public override void Upgrade()
    {
        subRank += 1;
        if (subRank >= 11)
        {
            rank += 1;
            subRank = 0;
        }
        stats = AircraftUpgradeInfoWrapper.GetAircraftUpgradeInfo(id, GetLevel());
        Save();
    }

    public override void Save()
    {
        SaveLoadHandler.Save(id.ToString(), this);
    }

}


public class WingmanInfo : EquipmentInfo
{
    public WingmanKind id;
    public float damagePerHit;
    public WingmanInfo(int id)
    {
        this.id = (WingmanKind)id;
        this.name = WingmanInfoInitSheet.Get(id).name;
        this.description = WingmanInfoInitSheet.Get(id).description;
        this.rank = WingmanInfoInitSheet.Get(id).startRank;
        this.subRank = WingmanInfoInitSheet.Get(id).startSubrank;
        this.mission = WingmanInfoInitSheet.Get(id).missionID;
        this.state = (EquipmentState)WingmanInfoInitSheet.Get(id).stateByInteger;
        this.moduleNumber = WingmanInfoInitSheet.Get(id).moduleNumber;
        // damagePerHit depends on GetLevel, so rank and subRank must be set before it.
        this.damagePerHit = WingmanUpgradeInfoWrapper.GetDamagePerHitUpgradeInfo(this.id, GetLevel());
        this.userRankToUnlock = WingmanInfoInitSheet.Get(id).rankToUnlock;
        this.isCanBuy = WingmanInfoInitSheet.Get(id).canBuy;
        this.craftNumber = 0;
    }

    public int GetMoneyToBuy()
    {
        return WingmanInfoInitSheet.Get((int)id).moneyToBuy;
    }

    public int GetGemToBuy()
    {
        return WingmanInfoInitSheet.Get((int)id).gemToBuy;
    }

    public int GetCraftToCombine()
    {
        return WingmanInfoInitSheet.Get((int)id).craftsToCombine;
    }

    public override int GetRank()
    {
        if (rank < WingmanInfoInitSheet.Get((int)id).startRank)
        {
            rank = WingmanInfoInitSheet.Get((int)id).startRank;
        }
        return rank;
    }

    public int GetLevel()
    {
        // Six subranks per rank: rank 3 with subRank 2 gives 14.
        return (rank - 1) * 6 + subRank;
    }

    public int GetLevelTry()
    {
        return (GetRankTry() - 1) * 6 + subRank;
    }

    public EquipmentBuildState GetBuildState()
    {
        return (EquipmentBuildState)System.Enum.Parse(typeof(EquipmentBuildState), WingmanInfoInitSheet.Get((int)id).buildState);
    }

    public override int GetUserRankToUnlock()
    {
        return WingmanInfoInitSheet.Get((int)id).rankToUnlock;
    }

    public bool isMaxLevel()
    {
        return GetLevel() >= GameUnitToUpgradeWingmanSheet.GetDictionary().Count - 1;
    }

    /// <summary>
    /// Rolls over at 6 subranks and refreshes damagePerHit for the new level before saving.
    /// </summary>
    public override void Upgrade()
    {
        subRank += 1;
        if (subRank >= 6)
        {
            rank += 1;
            subRank = 0;
        }
        damagePerHit = WingmanUpgradeInfoWrapper.GetDamagePerHitUpgradeInfo(id, GetLevel());
        Save();
    }

    public override void Save()
    {
        SaveLoadHandler.Save(id.ToString(), this);
    }
}

/// <summary>
/// Holds no per-level stat fields, so Upgrade only moves rank and subrank before saving.
/// </summary>
public class DeviceInfo : EquipmentInfo
{
    public DeviceKind id;
    public float unit;

    public DeviceInfo(int id)
    {
        this.id = (DeviceKind)id;
        this.name = DeviceInfoInitSheet.Get(id).name;
        this.description = DeviceInfoInitSheet.Get(id).description;
        this.rank = DeviceInfoInitSheet.Get(id).startRank;
        this.subRank = DeviceInfoInitSheet.Get(id).startSubrank;
        this.mission = DeviceInfoInitSheet.Get(id).missionID;
        this.state = (EquipmentState)DeviceInfoInitSheet.Get(id).stateByInteger;
        this.moduleNumber = DeviceInfoInitSheet.Get(id).moduleNumber;
        this.userRankToUnlock = DeviceInfoInitSheet.Get(id).rankToUnlock;
        this.isCanBuy = DeviceInfoInitSheet.Get(id).canBuy;
        this.craftNumber = 0;
    }

    public int GetMoneyToBuy()
    {
        return DeviceInfoInitSheet.Get((int)id).moneyToBuy;
    }

    public int GetGemToBuy()
    {
        return DeviceInfoInitSheet.Get((int)id).gemToBuy;
    }

    public int GetCraftToCombine()
    {
        return DeviceInfoInitSheet.Get((int)id).craftsToCombine;
    }

    public override int GetRank()
    {
        if (rank < DeviceInfoInitSheet.Get((int)id).startRank)
        {
            rank = DeviceInfoInitSheet.Get((int)id).startRank;
        }
        return rank;
    }

    public int GetLevel()
    {
        // Four subranks per rank, matching the level % 4 check in
        // DeviceUpgradeInfoWrapper.GetGameUnitToUpgrade; rank 2 with subRank 1 gives 5.
        return (rank - 1) * 4 + subRank;
    }

    public bool isMaxLevel()
    {
        // Compares against the device upgrade-cost sheet, the same one GetGameUnitToUpgrade bounds
        // its levels by.
        return GetLevel() >= GameUnitToUpgradeDeviceSheet.GetDictionary().Count -1;
    }

    public override int GetUserRankToUnlock()
    {
        return DeviceInfoInitSheet.Get((int)id).rankToUnlock;
    }

    public EquipmentBuildState GetBuildState()
    {
        return (EquipmentBuildState)System.Enum.Parse(typeof(EquipmentBuildState), DeviceInfoInitSheet.Get((int)id).buildState);
    }

    public int GetLevelTry()
    {
        return (GetRankTry() - 1) * 4 + subRank;
    }

    public override void Upgrade()
    {
        subRank += 1;
        if (subRank >= 4)
        {
            rank += 1;
            subRank = 0;
        }
        Save();
    }
    public override void Save()
    {
        SaveLoadHandler.Save(id.ToString(), this);
    }
}
