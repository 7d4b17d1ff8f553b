/*
 * Keeps one saved progress record per aircraft kind and handles upgrading, buying, adding modules
 * and building the sorted list the menus show. InitData fills the aircraftsInfo array by loading
 * each kind's save or creating and saving a new record, and both Start and GetAircraftInfo call it
 * lazily. Upgrade and CheckCanUpgrade price the next level through AircraftUpgradeInfoWrapper and
 * spend either money or modules from the shared GameUnitWrapper singleton. Changes are announced
 * through static events. Pilot promotions from UserInfo re-run every aircraft's unlock check until
 * the handler is destroyed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AircraftHandler : Singleton<AircraftHandler>
{
    /// <summary>
    /// Indexed by (int)AircraftKind and null until InitData runs, which is why the public getter
    /// checks for null first.
    /// </summary>
    private AircraftInfo[] aircraftsInfo;

    /// <summary>
    /// Each static event starts with an empty handler, so Invoke works even with no subscribers.
    /// </summary>
    public static event Action<AircraftKind> OnUpgradedSuccess = (AircraftKind a) => { };
    /// <summary>
    /// The arguments are the aircraft, the unit it was short of, and how much of that unit is
    /// missing.
    /// </summary>
    public static event Action<AircraftKind, GameUnit, int> OnUpgradedFail = (AircraftKind a, GameUnit b, int c) => { };
    public static event Action<AircraftKind, int> OnModuleAircraftChanged = (AircraftKind a, int b) => { };

    /// <summary>
    /// These are the aircraft indices shown in game; their order here is the order GetListAfterSort
    /// uses, and their count is where it cuts the list.
    /// </summary>
    int[] betaAircraftIndex = new int[] { 0, 2, 4, 5, 10, 12, 21, 22, 24 };
    AircraftKind[] craftAircraftIndex = new AircraftKind[] { AircraftKind.Su34Fullback };

    void Start()
    {
        // An earlier GetAircraftInfo call may already have built the data, so Start only builds it
        // when nothing exists yet.
        if (this.aircraftsInfo == null)
        {
            this.InitData();
        }

        // The subscription comes after InitData, so OnPilotPromoted always finds a filled array.
        UserInfo.OnPilotPromoted += OnPilotPromoted;
    }

    /// <summary>
    /// Passes the new rank to every aircraft's CheckUnlock, so each one can unlock at promotion
    /// time.
    /// </summary>
    private void OnPilotPromoted(int currentRank)
    {
        int totalAircraft = aircraftsInfo.Length;

        for (int i = 0; i < totalAircraft; i++)
        {
            aircraftsInfo[i].CheckUnlock(currentRank);
        }
    }

    /// <summary>
    /// Init the data before use it.
    /// Please init data before using.
    /// </summary>
    private void InitData()
    {
        // The array size comes from the number of enum names, so slot i always holds
        // (AircraftKind)i.
        int numberAircraftKind = Enum.GetNames(typeof(AircraftKind)).Length;
        this.aircraftsInfo = new AircraftInfo[numberAircraftKind];

        //Neu lan dau tien chua co file thi tao moi va luu la file binh thuong
        if (!SaveLoadHandler.Exist(AircraftKind.BoeingP26Peashooter.ToString()))
        {
            // Every kind is built from its index and saved at once, so the next launch takes the
            // load branch. Its unlock state is then set from the current pilot rank.
            for (int i = 0; i < numberAircraftKind; i++)
            {
                AircraftInfo t_info = new AircraftInfo(i);
                t_info.Save();
                this.aircraftsInfo[i] = t_info;
                aircraftsInfo[i].CheckUnlock(Singleton<UserInfoHandler>.Instance.UserInfo.pilotRank);
            }
        }
        else
        {
            for (int i = 0; i < numberAircraftKind; i++)
            {
                AircraftInfo t_info;
                // The save key is the kind's name. A kind with no save of its own is created and
                // saved here, while the others are loaded.
                if (SaveLoadHandler.Exist(((AircraftKind)i).ToString()))
                {
                    t_info = SaveLoadHandler.Load<AircraftInfo>(((AircraftKind)i).ToString());
                }
                else
                {
                    t_info = new AircraftInfo(i);
                    t_info.Save();
                }
                this.aircraftsInfo[i] = t_info;
                // Needs the UserInfoHandler singleton to already hold its UserInfo, since both
                // branches read pilotRank from it.
                aircraftsInfo[i].CheckUnlock(Singleton<UserInfoHandler>.Instance.UserInfo.pilotRank);
            }
        }
    }

    public AircraftInfo GetAircraftInfo(AircraftKind kind)
    {
        if (this.aircraftsInfo == null)
        {
            this.InitData();
        }

        // Builds the data on first use, so callers that run before Start still get a record.
        return this.aircraftsInfo[(int)kind];
    }

    /// <summary>
    /// When pilot want to upgrade AircraftKind
    /// </summary>
    /// <param name="kind"></param>
    /// <returns></returns>
    public bool Upgrade(AircraftKind kind)
    {
        int currentLevel = aircraftsInfo[(int)kind].GetLevel();
        // Looks up the price of the next level: Item1 is the unit to pay in and Item2 is the
        // amount.
        Tuple<GameUnit, int> upgradeInfo = AircraftUpgradeInfoWrapper.GetGameUnitToUpgrade(currentLevel + 1);

        if (upgradeInfo.Item1 == GameUnit.Money)
        {
            // For example, a cost of 500 with 320 money fails with a shortfall of 180, and nothing
            // is spent.
            if (Singleton<GameUnitWrapper>.Instance.Money < upgradeInfo.Item2)
            {
                OnUpgradedFail.Invoke(kind, GameUnit.Money, upgradeInfo.Item2 - Singleton<GameUnitWrapper>.Instance.Money);
                return false;
            }
            else
            {
                // Money is deducted before the level rises. The module-changed event still fires
                // so listeners get the current count.
                Singleton<GameUnitWrapper>.Instance.MinusMoney(upgradeInfo.Item2);
                aircraftsInfo[(int)kind].Upgrade();
                OnUpgradedSuccess.Invoke(kind);
                OnModuleAircraftChanged.Invoke(kind, aircraftsInfo[(int)kind].moduleNumber);
                Singleton<QuestHandler>.Instance.DoTheQuest(QuestSheet.Get(1).name, 1);
                return true;
            }
        }
        else
        {
            // Module upgrades can draw on this aircraft's own modules plus the shared golden pool.
            int pilotModuleAircraft = aircraftsInfo[(int)kind].moduleNumber + Singleton<GameUnitWrapper>.Instance.ModuleGoldenAircraft;
            if (pilotModuleAircraft < upgradeInfo.Item2)
            {
                OnUpgradedFail.Invoke(kind, GameUnit.ModuleAircraft, upgradeInfo.Item2 - pilotModuleAircraft);
                return false;
            }
            else
            {


                // The aircraft's own modules are used first. With a cost of 10, 4 own modules and
                // 8 golden, 6 golden are taken and the own count drops to 0. With 12 own modules,
                // 10 are taken and the golden pool is untouched.
                if (aircraftsInfo[(int)kind].moduleNumber < upgradeInfo.Item2)
                {
                    Singleton<GameUnitWrapper>.Instance.MinusModuleGoldenAircraft(upgradeInfo.Item2 - aircraftsInfo[(int)kind].moduleNumber);
                    aircraftsInfo[(int)kind].MinusModule(aircraftsInfo[(int)kind].moduleNumber);
                }
                else
                {
                    aircraftsInfo[(int)kind].MinusModule(upgradeInfo.Item2);
                }

                aircraftsInfo[(int)kind].Upgrade();
                OnUpgradedSuccess.Invoke(kind);
                OnModuleAircraftChanged.Invoke(kind, aircraftsInfo[(int)kind].moduleNumber);
                Singleton<QuestHandler>.Instance.DoTheQuest(QuestSheet.Get(1).name, 1);

                return true;
            }
        }
    }

    /// <summary>
    /// Runs the same cost test as Upgrade but spends nothing, and it also returns false once the
    /// aircraft is at its maximum level.
    /// </summary>
    public bool CheckCanUpgrade(AircraftKind kind)
    {
        if (aircraftsInfo[(int)kind].isMaxLevel())
        {
            return false;
        }

        int currentLevel = aircraftsInfo[(int)kind].GetLevel();
        Tuple<GameUnit, int> upgradeInfo = AircraftUpgradeInfoWrapper.GetGameUnitToUpgrade(currentLevel + 1);

        if (upgradeInfo.Item1 == GameUnit.Money)
        {
            if (upgradeInfo.Item2 > Singleton<GameUnitWrapper>.Instance.Money)
            {
                return false;
            }
        }
        else
        {
            int pilotModuleAircraft = aircraftsInfo[(int)kind].moduleNumber + Singleton<GameUnitWrapper>.Instance.ModuleGoldenAircraft;
            if (upgradeInfo.Item2 > pilotModuleAircraft)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// The module count is updated before the event fires, so listeners receive the new total.
    /// </summary>
    public void PlusModuleAircraft(AircraftKind kind, int amount)
    {
        this.aircraftsInfo[(int)kind].AddModule(amount);
        CheckSlotNotification();
        OnModuleAircraftChanged.Invoke(kind, aircraftsInfo[(int)kind].moduleNumber);
    }


    public int[] GetAircraftIndexThatUsingInGame()
    {
        // Returns the field array itself, so changing it changes what GetListAfterSort keeps.
        return betaAircraftIndex;
    }

    public AircraftKind[] GetAircraftIndexThatCraft()
    {
        return craftAircraftIndex;
    }

    /// <summary>
    /// Ordering:
    /// Slot holding -> bought -> unlocked -> Locked, only aircrafts using in game
    /// </summary>
    /// <returns></returns>
    public List<AircraftInfo> GetListAfterSort()
    {
        // Works on a copy, so sorting and removing never reorder aircraftsInfo.
        List<AircraftInfo> infolist = new List<AircraftInfo>(aircraftsInfo);
        List<AircraftInfo> listAfterSort = new List<AircraftInfo>();
        //Get list using in game each a new list
        //First, remove the aircrafts unused in beta.

        infolist = infolist.OrderBy(x => { if (SkyGameKit.Fu.TH(new int[] { (int)x.id, 0, 2, 4, 5, 10, 12, 21, 22, 24 })) { return 0; } else { return 1; } }).ToList();
        // This second sort sets the final order by position in betaAircraftIndex. Kinds not listed
        // get its length as their key and fall to the end. Because OrderBy is stable, ties keep
        // the order from the first pass.
        infolist = infolist.OrderBy(x =>
        {
            for (int i = 0; i < betaAircraftIndex.Length; i++)
            {
                if (x.id == (AircraftKind)betaAircraftIndex[i])
                {
                    return i;
                }
            }
            return betaAircraftIndex.Length;
        }).ToList();
        // Keeps only the first betaAircraftIndex.Length entries, which are the listed kinds when
        // each appears once. The list must have at least that many entries.
        infolist.RemoveRange(betaAircraftIndex.Length, infolist.Count - betaAircraftIndex.Length);

        //Get 4 slot aircraft
        for (int i = 0; i < 4; i++)
        {
            // Slot 0 to 3 are checked in order. Each held aircraft goes to the front and leaves
            // the pool, so it is not listed twice.
            if (Singleton<SlotHandler>.Instance.GetSlot(i).aircraftHolding != null)
            {
                int indexHolding = (int)Singleton<SlotHandler>.Instance.GetSlot(i).aircraftHolding;
                listAfterSort.Add(aircraftsInfo[indexHolding]);
                infolist.Remove(aircraftsInfo[indexHolding]);
            }
        }

        int totalElement = infolist.Count;
        List<AircraftInfo> boughtList = new List<AircraftInfo>();
        for (int i = 0; i < totalElement; i++)
        {
            if (infolist[i].state == EquipmentState.Bought)
            {
                boughtList.Add(infolist[i]);
            }
        }
        // Sorts by ascending level, so levels 3, 1, 2 come out as 1, 2, 3.
        boughtList.Sort((AircraftInfo x, AircraftInfo y) => { return x.GetLevel() - y.GetLevel(); });
        listAfterSort.AddRange(boughtList);

        // Except takes the bought entries out of the pool. Whatever remains is in any state other
        // than Bought.
        List<AircraftInfo> unlockedList = infolist.ToList().Except(boughtList).ToList();
        int totalUnlocked = unlockedList.Count;
        List<AircraftInfo> tempUnlockedList = new List<AircraftInfo>();
        for (int i = 0; i < totalUnlocked; i++)
        {
            if (unlockedList[i].state == EquipmentState.Unlocked)
            {
                tempUnlockedList.Add(unlockedList[i]);
            }
        }
        listAfterSort.AddRange(tempUnlockedList);

        // Everything that is neither bought nor unlocked goes last, whatever its actual state.
        List<AircraftInfo> lockedList = unlockedList.ToList().Except(tempUnlockedList).ToList();
        listAfterSort.AddRange(lockedList);

        return listAfterSort;
    }

    /// <summary>
    /// Rebuilds the whole sorted list on every call and searches it in order.
    /// </summary>
    public int GetIndexOfAircraftOnListAfterSort(int id)
    {
        int rs = 0;
        List<AircraftInfo> listAfterSort = GetListAfterSort();

        int totalElement = listAfterSort.Count;
        for (int i = 0; i < totalElement; i++)
        {
            if ((int)listAfterSort[i].id == id)
            {
                rs = i;
                break;
            }
        }

        // A missing id returns 0, the same as the first position.
        return rs;
    }
    /// <summary>
    /// If the user can afford the vehicle, they may buy it
    /// </summary>
    /// <param name="kind"></param>
    public void Buy(AircraftKind kind)
    {
        this.aircraftsInfo[(int)kind].Buy();
    }

    public void UpdateUnlockAircraftCondition(int userRank)
    {
    }


    /// <summary>
    /// When user have more Aircraft, or upgraded any aircraft, this function will help to update notification for that aircraft;
    /// </summary>
    void CheckSlotNotification()
    {
        // Slot upgrade hints are refreshed only in scenes whose name contains "Menu".
        if (SceneManager.GetActiveScene().name.Contains("Menu"))
        {
            Singleton<SlotHandler>.Instance.CheckCanUpgrade();
        }
    }


    void OnDestroy()
    {
        // The event is static, so unsubscribing stops promotions from reaching this destroyed
        // handler.
        UserInfo.OnPilotPromoted -= OnPilotPromoted;
    }
}
