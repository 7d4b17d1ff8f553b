using System;
using System.Collections.Generic;
using MoreMountains.Tools;

/// <summary>
/// Holds one SlotInfo per SlotInfoSheet row, indexed by slotID. On the first run slot 0 is open
/// and holds the first aircraft. A slot opens when the pilot's rank reaches its rankToUnlock, at
/// load and on promotion, or earlier when bought with gems.
/// </summary>
public class SlotHandler : Singleton<SlotHandler>
{
    private SlotInfo[] slots;

    /// <summary>
    /// The slot the upgrade screen shows, set by OpenSlot.
    /// </summary>
    public int CurrentSlot { get; private set; }

    /// <summary>
    /// Raised by CheckCanUpgrade with the ids of the slots holding something that can be upgraded.
    /// </summary>
    public static event Action<List<int>> OnSlotHasNotification = (List<int> a) => { };

    void Start()
    {
        if (this.slots == null)
        {
            this.InitData();
        }

        UserInfo.OnPilotPromoted += OnPilotPromoted;
    }

    private void OnPilotPromoted(int currentRank)
    {
        CheckUnlock(currentRank);
    }

    private void InitData()
    {
        int numberSlot = SlotInfoSheet.GetDictionary().Count;
        this.slots = new SlotInfo[numberSlot];

        for (int i = 0; i < numberSlot; i++)
        {
            if (SaveLoadHandler.Exist("Slot" + i))
            {
                this.slots[i] = SaveLoadHandler.Load<SlotInfo>("Slot" + i);
            }
            else
            {
                this.slots[i] = new SlotInfo(i);
                if (i == 0)
                {
                    this.slots[i].isUnlocked = true;
                    this.slots[i].aircraftHolding = AircraftKind.BoeingP26Peashooter;
                }
                this.slots[i].Save();
            }
        }

        CheckUnlock(Singleton<UserInfoHandler>.Instance.UserInfo.pilotRank);
    }

    private void CheckUnlock(int userRank)
    {
        for (int i = 0; i < slots.Length; i++)
        {
            if (!slots[i].isUnlocked && slots[i].RankToUnlock <= userRank)
            {
                slots[i].UnlockSlot();
            }
        }
    }

    public SlotInfo GetSlot(int index)
    {
        if (this.slots == null)
        {
            this.InitData();
        }

        return this.slots[index];
    }

    public int GetNumberOfUnlockedSlot()
    {
        if (this.slots == null)
        {
            this.InitData();
        }

        int result = 0;
        for (int i = 0; i < slots.Length; i++)
        {
            if (slots[i].isUnlocked)
            {
                result++;
            }
        }

        return result;
    }

    public void OpenSlot(int index)
    {
        CurrentSlot = index;
    }

    /// <summary>
    /// Opens a locked slot for its gem price. Returns false and spends nothing when the gems are
    /// short.
    /// </summary>
    public bool BuySlot(int index)
    {
        if (!Singleton<GameUnitWrapper>.Instance.MinusGem(slots[index].GemToBuy))
        {
            return false;
        }

        slots[index].UnlockSlot();
        return true;
    }

    /// <summary>
    /// An item held by another slot moves here, and that slot takes this slot's previous item, so
    /// no item is held twice.
    /// </summary>
    public void EquipAircraft(int slotId, AircraftKind kind)
    {
        for (int i = 0; i < slots.Length; i++)
        {
            if (i != slotId && slots[i].CheckUsingAircraftKind(kind))
            {
                slots[i].aircraftHolding = slots[slotId].aircraftHolding;
                slots[i].Save();
            }
        }

        slots[slotId].EquipAircraft(kind);
        CheckCanUpgrade();
    }

    public void EquipWingman(int slotId, WingmanKind kind)
    {
        for (int i = 0; i < slots.Length; i++)
        {
            if (i != slotId && slots[i].CheckUsingWingmanKind(kind))
            {
                slots[i].wingmanHolding = slots[slotId].wingmanHolding;
                slots[i].Save();
            }
        }

        slots[slotId].EquipWingman(kind);
        CheckCanUpgrade();
    }

    public void EquipDevice(int slotId, DeviceKind kind)
    {
        for (int i = 0; i < slots.Length; i++)
        {
            if (i != slotId && slots[i].CheckUsingDeviceKind(kind))
            {
                slots[i].deviceHolding = slots[slotId].deviceHolding;
                slots[i].Save();
            }
        }

        slots[slotId].EquipDevice(kind);
        CheckCanUpgrade();
    }

    /// <summary>
    /// Finds the open slots whose aircraft, wingman or device can be upgraded now and tells the
    /// listeners.
    /// </summary>
    public void CheckCanUpgrade()
    {
        List<int> result = new List<int>();
        for (int i = 0; i < slots.Length; i++)
        {
            if (!slots[i].isUnlocked)
            {
                continue;
            }

            if ((slots[i].aircraftHolding.HasValue && Singleton<AircraftHandler>.Instance.CheckCanUpgrade(slots[i].aircraftHolding.Value))
                || (slots[i].wingmanHolding.HasValue && Singleton<WingmanHandler>.Instance.CheckCanUpgrade(slots[i].wingmanHolding.Value))
                || (slots[i].deviceHolding.HasValue && Singleton<DeviceHandler>.Instance.CheckCanUpgrade(slots[i].deviceHolding.Value)))
            {
                result.Add(i);
            }
        }

        OnSlotHasNotification.Invoke(result);
    }

    void OnDestroy()
    {
        UserInfo.OnPilotPromoted -= OnPilotPromoted;
    }
}
