/*
 * Keeps one saved progress record per device kind and handles upgrading, buying, adding modules
 * and building the sorted list the menus show. InitData loads or creates each device's save, and
 * both Start and GetDeviceInfo call it lazily. Upgrade and CheckCanUpgrade price the next level
 * through DeviceUpgradeInfoWrapper and spend money or modules from the shared GameUnitWrapper
 * singleton. Results are reported through static events. Pilot promotions re-run each device's
 * unlock check until the handler is destroyed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeviceHandler : Singleton<DeviceHandler>
{
    /// <summary>
    /// Indexed by (int)DeviceKind and null until InitData runs.
    /// </summary>
    DeviceInfo[] devicesInfo;

    /// <summary>
    /// Each static event starts with an empty handler, so Invoke needs no null check.
    /// </summary>
    public static event Action<DeviceKind> OnUpgradedSuccess = (DeviceKind a) => { };
    public static event Action<DeviceKind, GameUnit, int> OnUpgradedFail = (DeviceKind a, GameUnit b, int c) => { };
    public static event Action<DeviceKind, int> OnModuleChanged = (DeviceKind a, int b) => { };

    /// <summary>
    /// This order sets GetListAfterSort's output, and the array's length is where that list is cut.
    /// </summary>
    int[] betaDeviceIndex = new int[] { 0, 2, 5, 7, 8 };
    DeviceKind[] craftDevice = new DeviceKind[] { DeviceKind.Doppelganger };

    private void Start()
    {
        if (this.devicesInfo == null)
        {
            this.InitData();
        }

        // The subscription comes after InitData, so OnPilotPromoted always finds a filled array.
        UserInfo.OnPilotPromoted += OnPilotPromoted;
    }

    private void OnPilotPromoted(int currentRank)
    {
        // Re-runs the unlock check of every device with the new rank.
        int totalDevice = devicesInfo.Length;

        for (int i = 0; i < totalDevice; i++)
        {
            devicesInfo[i].CheckUnlock(currentRank);
        }
    }

    /// <summary>
    /// Init the data before use it.
    /// Please init data before using.
    /// </summary>
    private void InitData()
    {
        // The array size is the number of entries in DeviceInfoInitSheet, not the enum count.
        // Index i is still cast to DeviceKind to build the save key.
        int numberDeviceKind = DeviceInfoInitSheet.GetDictionary().Count;
        this.devicesInfo = new DeviceInfo[numberDeviceKind];

        for (int i = 0; i < numberDeviceKind; i++)
        {
            // Each device is decided on its own: a missing save is created and stored at once, and
            // an existing one is loaded. Both then get an unlock check against the current pilot
            // rank.
            if (!SaveLoadHandler.Exist(((DeviceKind)i).ToString()))
            {
                DeviceInfo t_info = new DeviceInfo(i);
                t_info.Save();
                this.devicesInfo[i] = t_info;
                this.devicesInfo[i].CheckUnlock(Singleton<UserInfoHandler>.Instance.UserInfo.pilotRank);
            }
            else
            {
                DeviceInfo t_info = SaveLoadHandler.Load<DeviceInfo>(((DeviceKind)i).ToString());
                this.devicesInfo[i] = t_info;
                this.devicesInfo[i].CheckUnlock(Singleton<UserInfoHandler>.Instance.UserInfo.pilotRank);
            }
        }
    }

    public DeviceInfo GetDeviceInfo(DeviceKind kind)
    {
        if (this.devicesInfo == null)
        {
            this.InitData();
        }

        // Builds the data on first use for callers that run before Start.
        return this.devicesInfo[(int)kind];
    }

    /// <summary>
    /// When pilot want to upgrade DeviceKind
    /// </summary>
    /// <param name="kind"></param>
    /// <returns></returns>
    public bool Upgrade(DeviceKind kind)
    {
        int currentLevel = devicesInfo[(int)kind].GetLevel();
        // Gets the unit and amount needed to reach the next level.
        GameUnitAndValue upgradeInfo = DeviceUpgradeInfoWrapper.GetGameUnitToUpgrade(currentLevel + 1);

        if (upgradeInfo.kind == GameUnit.Money)
        {
            // MinusMoney's return value is what decides success here. On failure the shortfall is
            // worked out from the balance it leaves behind.
            if (!Singleton<GameUnitWrapper>.Instance.MinusMoney(upgradeInfo.value))
            {
                OnUpgradedFail.Invoke(kind, GameUnit.Money, upgradeInfo.value - Singleton<GameUnitWrapper>.Instance.Money);
                return false;
            }
            else
            {
                devicesInfo[(int)kind].Upgrade();
                // This money branch raises only the success event, because no module count
                // changed.
                OnUpgradedSuccess.Invoke(kind);
                Singleton<QuestHandler>.Instance.DoTheQuest(QuestSheet.Get(3).name, 1);
                return true;
            }
        }
        else
        {
            // Counts the device's own modules plus the shared golden pool.
            int pilotModuleDevice = devicesInfo[(int)kind].moduleNumber + Singleton<GameUnitWrapper>.Instance.ModuleGoldenDevice;
            if (pilotModuleDevice < upgradeInfo.value)
            {
                OnUpgradedFail.Invoke(kind, GameUnit.ModuleDevice, upgradeInfo.value - pilotModuleDevice);
                return false;
            }
            else
            {


                // Own modules are used first. With a cost of 6, 2 own and 5 golden, 4 golden are
                // taken and the own count drops to 0.
                if (devicesInfo[(int)kind].moduleNumber < upgradeInfo.value)
                {
                    Singleton<GameUnitWrapper>.Instance.MinusModuleGoldenDevice(upgradeInfo.value - devicesInfo[(int)kind].moduleNumber);
                    devicesInfo[(int)kind].MinusModule(devicesInfo[(int)kind].moduleNumber);
                }
                else
                {
                    devicesInfo[(int)kind].MinusModule(upgradeInfo.value);
                }

                devicesInfo[(int)kind].Upgrade();
                OnUpgradedSuccess.Invoke(kind);
                OnModuleChanged.Invoke(kind, devicesInfo[(int)kind].moduleNumber);
                Singleton<QuestHandler>.Instance.DoTheQuest(QuestSheet.Get(3).name, 1);

                return true;
            }
        }
    }

    /// <summary>
    /// Runs the same cost test as Upgrade without spending, and returns false once the device is at
    /// its maximum level.
    /// </summary>
    public bool CheckCanUpgrade(DeviceKind kind)
    {
        if (devicesInfo[(int)kind].isMaxLevel())
        {
            return false;
        }

        int currentLevel = devicesInfo[(int)kind].GetLevel();
        GameUnitAndValue upgradeInfo = DeviceUpgradeInfoWrapper.GetGameUnitToUpgrade(currentLevel + 1);

        if (upgradeInfo.kind == GameUnit.Money)
        {
            if (Singleton<GameUnitWrapper>.Instance.Money < upgradeInfo.value)
            {
                return false;
            }
        }
        else
        {
            int pilotModuleDevice = devicesInfo[(int)kind].moduleNumber + Singleton<GameUnitWrapper>.Instance.ModuleGoldenDevice;
            if (pilotModuleDevice < upgradeInfo.value)
            {

                return false;
            }
        }

        return true;
    }

    public int[] GetDeviceIndexThatUsingInGame()
    {
        // Returns the field array itself, so edits affect GetListAfterSort.
        return betaDeviceIndex;
    }

    public DeviceKind[] GetCraftDeviceThatUsingInGame()
    {
        return craftDevice;
    }

    /// <summary>
    /// Ordering:
    /// Slot holding -> bought -> unlocked -> Locked, only devices using in game
    /// </summary>
    /// <returns></returns>
    public List<DeviceInfo> GetListAfterSort()
    {
        // Works on a copy, so devicesInfo keeps its index order.
        List<DeviceInfo> infolist = new List<DeviceInfo>(devicesInfo);
        List<DeviceInfo> listAfterSort = new List<DeviceInfo>();
        //Get list using in game each a new list
        //First, remove the devices unused in beta.

        infolist = infolist.OrderBy(x => { if (SkyGameKit.Fu.TH(new int[] { (int)x.id, 0, 2, 5, 7 })) { return 0; } else { return 1; } }).ToList();
        // This second sort sets the final order by position in betaDeviceIndex, with unlisted
        // devices last. Ties keep the order from the first pass because OrderBy is stable.
        infolist = infolist.OrderBy(x =>
        {
            for (int i = 0; i < betaDeviceIndex.Length; i++)
            {
                if (x.id == (DeviceKind)betaDeviceIndex[i])
                {
                    return i;
                }
            }
            return betaDeviceIndex.Length;
        }).ToList();
        // Keeps only the first betaDeviceIndex.Length entries, which needs at least that many
        // devices.
        infolist.RemoveRange(betaDeviceIndex.Length, infolist.Count - betaDeviceIndex.Length);

        //Get 4 slot devices
        for (int i = 0; i < 4; i++)
        {
            // Devices held in slot 0 to 3 go first, in slot order, and are removed from the pool.
            if (Singleton<SlotHandler>.Instance.GetSlot(i).deviceHolding != null)
            {
                int indexHolding = (int)Singleton<SlotHandler>.Instance.GetSlot(i).deviceHolding;
                listAfterSort.Add(devicesInfo[indexHolding]);
                infolist.Remove(devicesInfo[indexHolding]);
            }
        }

        int totalElement = infolist.Count;
        List<DeviceInfo> boughtList = new List<DeviceInfo>();
        for (int i = 0; i < totalElement; i++)
        {
            if (infolist[i].state == EquipmentState.Bought)
            {
                boughtList.Add(infolist[i]);
            }
        }
        // Bought devices are shown from the lowest level up.
        boughtList.Sort((DeviceInfo x, DeviceInfo y) => { return x.GetLevel() - y.GetLevel(); });
        listAfterSort.AddRange(boughtList);

        // The pool minus bought devices. The next loop picks out the Unlocked ones from it.
        List<DeviceInfo> unlockedList = infolist.ToList().Except(boughtList).ToList();
        int totalUnlocked = unlockedList.Count;
        List<DeviceInfo> tempUnlockedList = new List<DeviceInfo>();
        for (int i = 0; i < totalUnlocked; i++)
        {
            if (unlockedList[i].state == EquipmentState.Unlocked)
            {
                tempUnlockedList.Add(unlockedList[i]);
            }
        }
        listAfterSort.AddRange(tempUnlockedList);

        // Every remaining device, in any other state, goes last.
        List<DeviceInfo> lockedList = unlockedList.ToList().Except(tempUnlockedList).ToList();
        listAfterSort.AddRange(lockedList);

        return listAfterSort;
    }

    /// <summary>
    /// Rebuilds the sorted list on each call. It returns 0 when the id is absent, the same as the
    /// first position.
    /// </summary>
    public int GetIndexOfOnListAfterSort(int id)
    {
        int rs = 0;
        List<DeviceInfo> listAfterSort = GetListAfterSort();

        int totalElement = listAfterSort.Count;
        for (int i = 0; i < totalElement; i++)
        {
            if ((int)listAfterSort[i].id == id)
            {
                rs = i;
                break;
            }
        }

        return rs;
    }
    /// <summary>
    /// If the user can afford the vehicle, they may buy it
    /// </summary>
    /// <param name="kind"></param>
    public void Buy(DeviceKind kind)
    {
        this.devicesInfo[(int)kind].Buy();
    }
    /// <summary>
    /// The module count is updated before listeners get the new total.
    /// </summary>
    public void PlusModule(DeviceKind kind, int amount)
    {
        this.devicesInfo[(int)kind].AddModule(amount);
        CheckSlotNotification();
        OnModuleChanged.Invoke(kind, devicesInfo[(int)kind].moduleNumber);
    }
    /// <summary>
    /// When user have more Device, or upgraded any Device, this function will help to update notification for that Device;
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
        // Unsubscribes from the static event so this destroyed handler is no longer called.
        UserInfo.OnPilotPromoted -= OnPilotPromoted;
    }
}
