/// <summary>
/// One of the four slots the player fills: whether it is open and which aircraft, wingman and
/// device it holds (null when empty). The price and rank come from SlotInfoSheet by id. Every
/// change is saved under "Slot" and the id.
/// </summary>
public class SlotInfo
{
    public int id;
    public bool isUnlocked;
    public AircraftKind? aircraftHolding;
    public WingmanKind? wingmanHolding;
    public DeviceKind? deviceHolding;

    public SlotInfo(int id)
    {
        this.id = id;
        this.isUnlocked = false;
        this.aircraftHolding = null;
        this.wingmanHolding = null;
        this.deviceHolding = null;
    }

    public int GemToBuy
    {
        get { return SlotInfoSheet.Get(id).gemToBuy; }
    }

    public int RankToUnlock
    {
        get { return SlotInfoSheet.Get(id).rankToUnlock; }
    }

    public void UnlockSlot()
    {
        isUnlocked = true;
        Save();
    }

    public void EquipAircraft(AircraftKind kind)
    {
        aircraftHolding = kind;
        Save();
    }

    public void EquipWingman(WingmanKind kind)
    {
        wingmanHolding = kind;
        Save();
    }

    public void EquipDevice(DeviceKind kind)
    {
        deviceHolding = kind;
        Save();
    }

    public bool CheckUsingAircraftKind(AircraftKind? kind)
    {
        return aircraftHolding == kind;
    }

    public bool CheckUsingWingmanKind(WingmanKind? kind)
    {
        return wingmanHolding == kind;
    }

    public bool CheckUsingDeviceKind(DeviceKind? kind)
    {
        return deviceHolding == kind;
    }

    public void Save()
    {
        SaveLoadHandler.Save("Slot" + id, this);
    }
}
