/*
 * Tracks the Xmas event's bell total and how far along its point thresholds rewards have been
 * claimed, persisting both through SaveLoadHandler and loading them lazily from negative
 * sentinels. PlusBell adds bells, optionally counts them toward a per-day tally that resets when
 * the date changes, and raises OnGetNewDatum once a threshold beyond the claimed one is reached.
 * ClaimReward grants a sheet row's reward and then advances the claimed index by one. A separate
 * part picks the current offer: an equipment offer in a window after the event, or a weekend bells
 * offer while it runs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using MoreMountains.Tools;
using MoreMountains.NiceVibrations;

public class XmasEventManager : Singleton<XmasEventManager>
{
    public Action OnGetNewDatum = () => { }; //Awake to show noti
    public Action OnNumberOfBellChanged = () => { }; //Change text count
    public Action OnClaimedReward = () => { }; //Change the status of that datum
    /// <summary>
    /// -1 means not loaded yet; any real count is 0 or more.
    /// </summary>
    private int numberOfBell = -1; //Number of Bells that you have
    /// <summary>
    /// -2 means not loaded; -1, the saved default, means nothing claimed yet.
    /// </summary>
    private int rewardDatumPointGot = -2; //Point of the datum you've got
    private XmasBellGetInfo xmasBellGetInfo;
    private XmasOffer xmasOffer;
    private DateTime targetDate = new DateTime(2019, 1, 1, 0, 0, 0);
    private DateTime xmasOfferEquipmentStartDate = new DateTime(2019, 1, 4, 0, 0, 0);
    private DateTime xmasOfferEquipmentEndDate = new DateTime(2019, 1, 7, 0, 0, 0);

    public int NumberOfBell
    {
        get
        {
            if (numberOfBell < 0)
                InitData();
            return numberOfBell;
        }
    }

    private void InitData()
    {
        if (SaveLoadHandler.Exist("NumberOfBellGot"))
        {
            numberOfBell = SaveLoadHandler.Load<int>("NumberOfBellGot");
        }
        else
        {
            numberOfBell = 0;
            SaveLoadHandler.Save<int>("NumberOfBellGot", numberOfBell);
        }
    }

    public void PlusBell(int amount, bool isCampaign = false)
    {
        // Reads through NumberOfBell so the saved total is loaded before adding.
        numberOfBell = NumberOfBell + amount;

        SaveLoadHandler.Save<int>("NumberOfBellGot", numberOfBell);
        OnNumberOfBellChanged();

        // Only campaign bells count toward the daily cap checked by IsGetMaxBellPerDay.
        if (isCampaign)
            PlusNumberOfBellPerDay(amount);

        if (IsGetNewDatum())
        {
            OnGetNewDatum();
        }
    }

    public int GetCurrentDatum()
    {
        if (numberOfBell < 0)
        {
            InitData();
        }

        // Returns the index of the last threshold reached, assuming points ascend. With points {0,
        // 100, 300} and 150 bells, 300 is the first above, giving 1. Fewer bells than the first
        // threshold give -1, and reaching every threshold gives the last index.
        int[] arr = XmasEventInfoWrapper.GetPointEachDatum();
        for (int i = 0; i < arr.Length; i++)
        {
            if (arr[i] > numberOfBell)
            {
                return i - 1;
            }
        }
        return arr.Length - 1;
    }

    public bool IsGetNewDatum()
    {
        return GetCurrentDatum() > GetRewardDatumPointClaimed();
    }

    /// <summary>
    /// With datum 3 reached and 0 claimed, 3 rewards are open and GetRewardIdCanGet yields ids 1, 2
    /// and 3, continuing from the claimed index.
    /// </summary>
    public int NumberOfRewardCanClaim()
    {
        return GetCurrentDatum() - GetRewardDatumPointClaimed();
    }

    public int[] GetRewardIdCanGet()
    {
        int[] arr = new int[NumberOfRewardCanClaim()];
        for (int i = 0; i < arr.Length; i++)
        {
            arr[i] = GetRewardDatumPointClaimed() + i + 1;
        }
        return arr;
    }

    //Point that you got reward
    public int GetRewardDatumPointClaimed()
    {
        if (rewardDatumPointGot < -1)
        {
            if (SaveLoadHandler.Exist("XmasRewardDatumPoint"))
            {
                rewardDatumPointGot = SaveLoadHandler.Load<int>("XmasRewardDatumPoint");
            }
            else
            {
                rewardDatumPointGot = -1;
                SaveLoadHandler.Save<int>("XmasRewardDatumPoint", rewardDatumPointGot);
            }
        }
        return rewardDatumPointGot;
    }

    public bool IsEventClosed()
    {
        // Uses DateTime1945.UTCNow, whereas the offer checks below use DateTime1945.Now.
        return targetDate.Subtract(DateTime1945.UTCNow) <= TimeSpan.Zero;
    }

    public List<ItemRewardData> ClaimReward(int id)
    {
        List<ItemRewardData> returnList = new List<ItemRewardData>();
        XmasReward reward = XmasEventInfoWrapper.GetXmasReward(id);

        // Switches on the category strings set by XmasEventInfoWrapper.GetXmasReward.
        switch (reward.kindOfEnum)
        {
            case "GameUnit":
                if (reward.kindOfReward == (int)GameUnit.ModuleGoldenAircraft || reward.kindOfReward == (int)GameUnit.ModuleGoldenWingman || reward.kindOfReward == (int)GameUnit.ModuleGoldenDevice)
                {
                    // Golden module rewards carry no specific kind, marked by -1.
                    ItemRewardData itemReward = new ItemRewardData((GameUnit)reward.kindOfReward, reward.number, -1);
                    returnList.Add(itemReward);
                }
                if (reward.kindOfReward == (int)GameUnit.ModuleAircraft)
                {
                    int sizeOfList = AircraftHandler.Instance.GetAircraftIndexThatUsingInGame().Length;
                    List<int> listKindThatClaimed = new List<int>();

                    // Picks numberOfKind distinct kinds from the in-game aircraft list, each
                    // receiving reward.number modules. Each draw repeats until it hits an unchosen
                    // index, so numberOfKind can be at most the list length. Random.Range with
                    // ints excludes the upper bound, so every list entry can be drawn.
                    for (int i = 0; i < reward.numberOfKind; i++)
                    {
                        int index = 0;
                        do
                        {
                            index = AircraftHandler.Instance.GetAircraftIndexThatUsingInGame()[UnityEngine.Random.Range(0, sizeOfList)];
                        }
                        while (listKindThatClaimed.Contains(index));

                        listKindThatClaimed.Add(index);

                        ItemRewardData itemReward = new ItemRewardData(GameUnit.ModuleAircraft, reward.number, index);
                        returnList.Add(itemReward);
                    }
                }
                if (reward.kindOfReward == (int)GameUnit.ModuleWingman)
                {
                    List<int> listKindThatClaimed = new List<int>();
                    int sizeOfList = WingmanHandler.Instance.GetWingmanIndexThatUsingInGame().Length;

                    // Same distinct random pick as the aircraft branch, over WingmanHandler's
                    // in-game ids.
                    for (int i = 0; i < reward.numberOfKind; i++)
                    {
                        int index = 0;
                        do
                        {
                            index = WingmanHandler.Instance.GetWingmanIndexThatUsingInGame()[UnityEngine.Random.Range(0, sizeOfList)];
                        } while (listKindThatClaimed.Contains(index));

                        listKindThatClaimed.Add(index);
                        ItemRewardData itemReward = new ItemRewardData(GameUnit.ModuleWingman, reward.number, index);
                        returnList.Add(itemReward);
                    }
                }
                if (reward.kindOfReward == (int)GameUnit.ModuleDevice)
                {
                    int sizeOfList = DeviceHandler.Instance.GetDeviceIndexThatUsingInGame().Length;
                    List<int> listKindThatClaimed = new List<int>();

                    for (int i = 0; i < reward.numberOfKind; i++)
                    {
                        int index = 0;
                        do
                        {
                            index = DeviceHandler.Instance.GetDeviceIndexThatUsingInGame()[UnityEngine.Random.Range(0, sizeOfList)];
                        } while (listKindThatClaimed.Contains(index));
                        listKindThatClaimed.Add(index);

                        ItemRewardData itemReward = new ItemRewardData(GameUnit.ModuleDevice, reward.number, index);
                        returnList.Add(itemReward);
                    }
                }
                break;
            case "Chest":
                ItemRewardData chestReward = new ItemRewardData(GameUnit.Chest, reward.number, reward.kindOfReward);
                returnList.Add(chestReward);
                break;
            case "AircraftKind":
                // Equipment rewards buy one fixed kind regardless of kindOfReward and add nothing
                // to the returned list, so RewardConverter is not called for them.
                AircraftHandler.Instance.GetAircraftInfo(AircraftKind.BeechcraftModel17Staggerwing).Buy();
                break;
            case "WingmanKind":
                WingmanHandler.Instance.GetWingmanInfo(WingmanKind.RyanST).Buy();
                break;
            case "DeviceKind":
                DeviceHandler.Instance.GetDeviceInfo(DeviceKind.Snowball).Buy();
                break;
        }

        // Only list entries are granted through RewardConverter.
        for (int i = 0; i < returnList.Count; i++)
        {
            RewardConverter.ClaimReward(returnList[i].kind, returnList[i].kindOfModule, returnList[i].amount);
        }


        OnClaimedReward();
        // The claimed index moves forward by one whatever id was passed, so rewards have to be
        // claimed in the order given by GetRewardIdCanGet.
        rewardDatumPointGot++;
        SaveLoadHandler.Save<int>("XmasRewardDatumPoint", rewardDatumPointGot);
        return returnList;
    }

    #region Bell Each Day
    private XmasBellGetInfo XmasBellInfo
    {
        get
        {
            // Reloads when nothing is cached or the cached day is not today, which is how the
            // daily tally resets.
            if (xmasBellGetInfo == null || xmasBellGetInfo.currentDate.Date != DateTime1945.Now.Date)
                InitBellInfo();
            return xmasBellGetInfo;
        }
    }

    private void InitBellInfo()
    {
        if (!SaveLoadHandler.Exist("XmasBellInfo"))
        {
            xmasBellGetInfo = new XmasBellGetInfo();
            SaveLoadHandler.Save("XmasBellInfo", xmasBellGetInfo);
        }
        else
        {
            xmasBellGetInfo = SaveLoadHandler.Load<XmasBellGetInfo>("XmasBellInfo");
            // A saved record from an earlier day is replaced by a fresh zero count and saved.
            if (xmasBellGetInfo.currentDate.Date != DateTime1945.Now.Date)
            {
                xmasBellGetInfo = new XmasBellGetInfo();
                SaveLoadHandler.Save("XmasBellInfo", xmasBellGetInfo);
            }
        }
    }

    public void PlusNumberOfBellPerDay(int amount)
    {
        if (XmasBellInfo.currentDate.Date != DateTime1945.Now.Date)
        {
            xmasBellGetInfo = new XmasBellGetInfo();
        }

        XmasBellInfo.numberOfBellGetPerday += amount;
        SaveLoadHandler.Save("XmasBellInfo", XmasBellInfo);
    }

    public bool IsGetMaxBellPerDay()
    {
        // True once today's campaign bells reach 1350.
        return XmasBellInfo.numberOfBellGetPerday >= 1350;
    }

    //Disable offer
    public bool IsCloseOfferXmasEquipment()
    {
        // Closed when the end has passed or the start is still ahead, so the offer is open only
        // from start up to end.
        return xmasOfferEquipmentEndDate.Subtract(DateTime1945.Now) <= TimeSpan.Zero || xmasOfferEquipmentStartDate.Subtract(DateTime1945.Now) > TimeSpan.Zero;
    }
    public bool IsShowOfferWeekend()
    {
        return DateTime1945.Now.DayOfWeek == DayOfWeek.Saturday || DateTime1945.Now.DayOfWeek == DayOfWeek.Sunday;
    }
    #endregion

    public bool IsShowOfferEquipment()
    {
        // The equipment offer appears only after the event itself has closed and while its window
        // is open.
        return IsEventClosed() && !IsCloseOfferXmasEquipment();
    }

    public XmasOffer GetOffer()
    {
        if (xmasOffer == null)
        {
            ResetOffer();
        }
        else if (xmasOffer.endDate.Subtract(DateTime1945.Now) <= TimeSpan.Zero)
        {
            ResetOffer();
        }

        return xmasOffer;
    }

    public void ResetOffer()
    {
        xmasOffer = null;
        // Priority: after the event, the equipment offer ending with its window; during the event,
        // the weekend bells offer; otherwise no offer.
        if (IsEventClosed())
        {
            if (!IsCloseOfferXmasEquipment())
            {
                Debug.LogError("IsEventClosed");
                xmasOffer = new XmasOffer(OfferKind.XmasEquipment, xmasOfferEquipmentEndDate);
            }
        }
        else if (IsShowOfferWeekend())
        {
            DateTime endDate;
            // The weekend offer ends at the next Monday's midnight: Saturday adds two days, Sunday
            // one, and the time is zeroed.
            if (DateTime1945.Now.DayOfWeek == DayOfWeek.Saturday)
            {
                endDate = new DateTime(DateTime1945.Now.AddDays(2).Year, DateTime1945.Now.AddDays(2).Month, DateTime1945.Now.AddDays(2).Day, 0, 0, 0);
            }
            else
            {
                endDate = new DateTime(DateTime1945.Now.AddDays(1).Year, DateTime1945.Now.AddDays(1).Month, DateTime1945.Now.AddDays(1).Day, 0, 0, 0);
            }
            xmasOffer = new XmasOffer(OfferKind.XmasBells, endDate);
        }
    }


    public class XmasBellGetInfo
    {
        /// <summary>
        /// The day the tally belongs to; compared by Date only.
        /// </summary>
        public DateTime currentDate;
        public int numberOfBellGetPerday;

        public XmasBellGetInfo()
        {
            currentDate = DateTime1945.Now;
            numberOfBellGetPerday = 0;
        }
    }

    public class XmasOffer
    {
        public OfferKind kind;
        public DateTime endDate;

        public XmasOffer(OfferKind kind, DateTime endDate)
        {
            this.kind = kind;
            this.endDate = endDate;
        }
    }
}
