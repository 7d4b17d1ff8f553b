/*
 * Keeps one WingmanInfo per WingmanKind in an array indexed by the kind's integer value, loading
 * each from save or creating and saving it, and rechecks unlocks when the pilot is promoted.
 * Upgrades pay with money or with modules, spending the wingman's own modules before the shared
 * golden pool, and report through static events. GetListAfterSort builds the panel order: slotted
 * wingmen, then bought ones by level, then unlocked ones, then the rest. Most methods index the
 * array directly, so it must be loaded through Start or GetWingmanInfo first.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using MoreMountains.Tools;
using SkyGameKit;

public class WingmanHandler : Singleton<WingmanHandler>
{
    /// <summary>
    /// Ids returned as the in-game set; GetListAfterSort orders by position in this array and keeps
    /// only as many entries as it holds.
    /// </summary>
    private int[] betaWingmanIndex = { 0, 1, 4, 8, 12, 16 };
    private WingmanKind[] craftWingman = { WingmanKind.XFY1Pogo };
    private WingmanInfo[] wingmans;

    private void Start()
    {
        if (wingmans == null)
            InitData();
        UserInfo.OnPilotPromoted += OnPilotPromoted;
    }

    private void OnPilotPromoted(int currentRank)
    {
        int wingmanLength = wingmans.Length;
        for (int i = 0; i < wingmanLength; i++)
        {
            wingmans[i].CheckUnlock(currentRank);
        }
    }

    private void InitData()
    {
        // Array size comes from the sheet, and each index i is cast to WingmanKind, so kind values
        // are assumed to run 0 to count-1 alongside the sheet.
        int length = WingmanInfoInitSheet.GetDictionary().Count;
        wingmans = new WingmanInfo[length];

        // The P47Thunderbolt save key serves as the marker for existing data. Without it, every
        // wingman is built fresh and saved. With it, each is loaded by its kind name, and a kind
        // with no save yet is created and saved. Either way, each is checked against the current
        // pilot rank.
        if (!SaveLoadHandler.Exist(WingmanKind.P47Thunderbolt.ToString()))
        {
            for (int i = 0; i < length; i++)
            {
                WingmanInfo newInfo = new WingmanInfo(i);
                newInfo.Save();
                wingmans[i] = newInfo;
                wingmans[i].CheckUnlock(UserInfoHandler.Instance.UserInfo.pilotRank);
            }
        }
        else
        {
            for (int i = 0; i < length; i++)
            {
                WingmanInfo info;
                if (SaveLoadHandler.Exist(((WingmanKind)i).ToString()))
                {
                    info = SaveLoadHandler.Load<WingmanInfo>(((WingmanKind)i).ToString());
                }
                else
                {
                    info = new WingmanInfo(i);
                    info.Save();
                }
                wingmans[i] = info;
                wingmans[i].CheckUnlock(UserInfoHandler.Instance.UserInfo.pilotRank);
            }
        }
    }

    public WingmanInfo GetWingmanInfo(WingmanKind kind)
    {
        if (wingmans == null)
            InitData();

        return wingmans[(int)kind];
    }

    public bool Upgrade(WingmanKind kind)
    {
        // Cost is for the next level: Item1 is the unit to pay with and Item2 the amount. Unlike
        // CheckCanUpgrade, this method does not test isMaxLevel.
        int currentLevel = wingmans[(int)kind].GetLevel();
        var upgradeInfo = WingmanUpgradeInfoWrapper.GetGameUnitToUpgrade(currentLevel + 1);

        if (upgradeInfo.Item1 == GameUnit.Money)
        {
            if (GameUnitWrapper.Instance.Money < upgradeInfo.Item2)
            {
                // Reports the shortfall: a cost of 500 with 320 money gives 180.
                OnUpgradeFail(kind, GameUnit.Money, upgradeInfo.Item2 - GameUnitWrapper.Instance.Money);
                return false;
            }
            GameUnitWrapper.Instance.MinusMoney(upgradeInfo.Item2);
            wingmans[(int)kind].Upgrade();
            OnUpgradeSuccess(kind);
            OnModuleChanged.Invoke(kind, wingmans[(int)kind].moduleNumber);
            // Both payment paths add one progress to the quest named by QuestSheet entry 2.
            QuestHandler.Instance.DoTheQuest(QuestSheet.Get(2).name, 1);

            return true;
        }
        // Any non-money cost is paid in modules, and own plus golden wingman modules together must
        // cover it.
        int pilotModuleWingman = wingmans[(int)kind].moduleNumber + GameUnitWrapper.Instance.ModuleGoldenWingman;
        if (pilotModuleWingman < upgradeInfo.Item2)
        {
            OnUpgradeFail(kind, GameUnit.ModuleWingman, upgradeInfo.Item2 - pilotModuleWingman);
            return false;
        }

        // Own modules go first and the golden pool covers the rest. A cost of 10 with 7 own takes
        // all 7 and 3 golden, leaving 0 own; with 12 own, 10 are taken and 2 remain.
        if (wingmans[(int)kind].moduleNumber < upgradeInfo.Item2)
        {
            GameUnitWrapper.Instance.MinusModuleGoldenWingman(upgradeInfo.Item2 - wingmans[(int)kind].moduleNumber);
            wingmans[(int)kind].MinusModule(wingmans[(int)kind].moduleNumber);
        }
        else
        {
            wingmans[(int)kind].MinusModule(upgradeInfo.Item2);
        }

        wingmans[(int)kind].Upgrade();
        OnUpgradeSuccess(kind);
        OnModuleChanged.Invoke(kind, wingmans[(int)kind].moduleNumber);
        QuestHandler.Instance.DoTheQuest(QuestSheet.Get(2).name, 1);
        return true;
    }

    /// <summary>
    /// Empty default handlers mean these delegates are never null, so they can be invoked with no
    /// subscribers.
    /// </summary>
    public static event Action<WingmanKind> OnUpgradeSuccess = (WingmanKind a) => { };
    public static event Action<WingmanKind, GameUnit, int> OnUpgradeFail = (WingmanKind a, GameUnit b, int c) => { };
    public static event Action<WingmanKind, int> OnModuleChanged = (WingmanKind a, int b) => { };

    public bool CheckCanUpgrade(WingmanKind kind)
    {
        if (wingmans[(int)kind].isMaxLevel())
        {
            return false;
        }
        int currentLevel = wingmans[(int)kind].GetLevel();
        var upgradeInfo = WingmanUpgradeInfoWrapper.GetGameUnitToUpgrade(currentLevel + 1);
        if (upgradeInfo.Item1 == GameUnit.Money)
        {
            if (GameUnitWrapper.Instance.Money < upgradeInfo.Item2)
            {
                return false;
            }
        }
        else
        {
            int pilotModuleWingman = wingmans[(int)kind].moduleNumber + GameUnitWrapper.Instance.ModuleGoldenWingman;

            if (pilotModuleWingman < upgradeInfo.Item2)
            {
                return false;
            }
        }
        return true;
    }

    public void PlusModuleWingman(WingmanKind kind, int amount)
    {
        wingmans[(int)kind].AddModule(amount);
        // Added modules may enable a slot upgrade, so slots are rechecked, but only in a scene
        // whose name contains Menu.
        CheckSlotNotification();
        OnModuleChanged.Invoke(kind, wingmans[(int)kind].moduleNumber);
    }

    public int[] GetWingmanIndexThatUsingInGame()
    {
        return betaWingmanIndex;
    }

    public WingmanKind[] GetCraftWingmanThatUsingInGame()
    {
        return craftWingman;
    }
    public List<WingmanInfo> GetListAfterSort()
    {
        List<WingmanInfo> wingmanList = new List<WingmanInfo>(wingmans);
        List<WingmanInfo> listPanel = new List<WingmanInfo>();
        // Ids for which Fu.TH returns true get key 0 and sort first. OrderBy is stable, so the
        // next sort by position in betaWingmanIndex keeps that earlier order only among ids not
        // listed there.
        wingmanList = wingmanList.OrderBy(x => { if (Fu.TH((int)x.id, 0, 1, 4, 8, 12)) return 0; else return 1; }).ToList();
        wingmanList = wingmanList.OrderBy(
            x =>
            {
                for (int i = 0; i < betaWingmanIndex.Length; i++)
                {
                    if ((int)x.id == betaWingmanIndex[i])
                        return i;
                }
                return betaWingmanIndex.Length;
            }).ToList();
        // Keeps the first betaWingmanIndex.Length entries, which are the listed ids in listed
        // order when all of them exist.
        wingmanList.RemoveRange(betaWingmanIndex.Length, wingmanList.Count - betaWingmanIndex.Length);


        // Wingmen held in slots 0 to 3 lead in slot order; one trimmed above is still added, and
        // Remove then finds nothing.
        for (int i = 0; i < 4; i++)
        {
            if (SlotHandler.Instance.GetSlot(i).wingmanHolding.HasValue)
            {
                int indexHolding = (int)SlotHandler.Instance.GetSlot(i).wingmanHolding.Value;
                listPanel.Add(wingmans[indexHolding]);
                wingmanList.Remove(wingmans[indexHolding]);
            }
        }


        int sizeWingmanList = wingmanList.Count;
        List<WingmanInfo> tempListBoughtWingman = new List<WingmanInfo>();
        for (int i = 0; i < sizeWingmanList; i++)
        {
            if (wingmanList[i].state == EquipmentState.Bought)
                tempListBoughtWingman.Add(wingmanList[i]);
        }
        // Bought wingmen follow, lowest level first.
        tempListBoughtWingman.Sort((x, y) => x.GetLevel() - y.GetLevel());

        listPanel.AddRange(tempListBoughtWingman);

        // Unbought ones split into Unlocked, then all remaining states last.
        List<WingmanInfo> tempListWingmanNoBought = wingmanList.Except(tempListBoughtWingman).ToList();
        List<WingmanInfo> tempListUnlockedWingman = new List<WingmanInfo>();
        int sizeListTempNoBought = tempListWingmanNoBought.Count;
        for (int i = 0; i < sizeListTempNoBought; i++)
        {
            if (tempListWingmanNoBought[i].state == EquipmentState.Unlocked)
                tempListUnlockedWingman.Add(tempListWingmanNoBought[i]);
        }

        listPanel.AddRange(tempListUnlockedWingman);
        List<WingmanInfo> tempListLockedWingman = tempListWingmanNoBought.Except(tempListUnlockedWingman).ToList();

        listPanel.AddRange(tempListLockedWingman);

        return listPanel;
    }

    private void CheckSlotNotification()
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Contains("Menu"))
            SlotHandler.Instance.CheckCanUpgrade();
    }

    public int GetIndexOfOnListAfterSort(int id)
    {
        int index = 0;
        // Rebuilds the sorted list on each call; an id not found returns 0, the same as the first
        // position.
        List<WingmanInfo> list = GetListAfterSort();
        int size = list.Count;
        for (int i = 0; i < size; i++)
        {
            if ((int)list[i].id == id)
            {
                index = i;
                break;
            }
        }
        return index;
    }

    public void Buy(WingmanKind kind)
    {
        wingmans[(int)kind].Buy();
    }

    private void OnDestroy()
    {
        // OnPilotPromoted is static, so without this a destroyed handler would stay subscribed.
        UserInfo.OnPilotPromoted -= OnPilotPromoted;
    }
}
