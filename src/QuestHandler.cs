/*
 * Keeps the player's daily quest list, saved as a one-entry dictionary that maps the list's expiry
 * date to its quests. The list is loaded on first access or in Start. When no save exists or the
 * stored date has passed, a fresh list for the pilot rank is generated that expires the next day,
 * and Clock.OnStartNewDay replaces it again as each day begins. DoTheQuest adds progress, then
 * puts completed quests ahead of pending ones and saves. Claim grants a quest's rewards and
 * removes it, and OnRemoveQuest, OnSortQuest and OnResetQuest tell listeners what changed.
 */
using System.Collections.Generic;
using System.Linq;
using MoreMountains.Tools;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;
using System;
using UniRx;

public class QuestHandler : Singleton<QuestHandler>
{
    private List<QuestInfo> _lstQuest;
    /// <summary>
    /// This lazy accessor loads or generates the list on first read. Claim, SortQuest and
    /// RemoveQuestFromList use the field directly, so they rely on this accessor or Start having
    /// run.
    /// </summary>
    public List<QuestInfo> lstQuest
    {
        get
        {
            if (_lstQuest == null)
            {
                InitData();
            }
            return _lstQuest;
        }
    }
    
    /// <summary>
    /// Holds the expiry date of the current list, which SaveListQuest stores as the dictionary key.
    /// </summary>
    private DateTime currentQuestDay;

    private Dictionary<DateTime, List<QuestInfo>> currentQuest = new Dictionary<DateTime, List<QuestInfo>>();
    
    /// <summary>
    /// The events and OnResetQuest start with empty handlers, so invoking them with no subscribers
    /// does not throw. SortQuest's direct call to OnSortQuest depends on this.
    /// </summary>
    public static event Action<int> OnRemoveQuest = (a) => { };

    public static event Action OnSortQuest = () => { };

    public Action OnResetQuest = (() => { });

    private void Start()
    {
        if (_lstQuest == null)
        {
            InitData();
        }
        
        Clock.OnStartNewDay += OnResetTargetTime;
    }

    private void InitData()
    {
        if (!SaveLoadHandler.Exist("ListQuest"))
        {
            GetNewQuest(UserInfoDataWrapper.GetUserInfo().pilotRank, Clock.GetTheNextDay());
        }
        else
        {
            currentQuest.Clear();
            currentQuest = new Dictionary<DateTime, List<QuestInfo>>(SaveLoadHandler.Load<Dictionary<DateTime, List<QuestInfo>>>("ListQuest"));

            var savedQuest = ConvertDictionaryToTuple(currentQuest);

            currentQuestDay = savedQuest.Item1;

            // A saved expiry at or before the current time means the stored list has lapsed, so it
            // is replaced rather than restored.
            if (currentQuestDay <= DateTime1945.Now)
            {
                GetNewQuest(UserInfoDataWrapper.GetUserInfo().pilotRank, Clock.GetTheNextDay());
            }
            else
            {
                _lstQuest = new List<QuestInfo>(savedQuest.Item2);
            }
        }
    }

    private void OnResetTargetTime(DateTime targetTime)
    {
        GetNewQuest(UserInfoDataWrapper.GetUserInfo().pilotRank, targetTime);
    }

    public void GetNewQuest(int rank, DateTime targetTime)
    {
        currentQuestDay = targetTime;
        
        ResetQuest(rank);
        
        OnResetQuest?.Invoke();
    }
    
    public void Claim(int index)
    {
        // index is a position in the current sorted list, where completed quests come first.
        var listItemReward = new List<ItemRewardData>(ConvertRewardToItemRewardData(_lstQuest[index]));

        for (int i = 0; i < listItemReward.Count; i++)
        {
            RewardConverter.ClaimReward(listItemReward[i].kind, listItemReward[i].kindOfModule, listItemReward[i].amount);
        }

        RemoveQuestFromList(index);
    }
    
    /// <summary>
    /// chuyển đổi phàn thưởng từ quest thành list itemRewardData
    /// </summary>
    private List<ItemRewardData> ConvertRewardToItemRewardData(QuestInfo questInfo)
    {
        List<ItemRewardData> result = new List<ItemRewardData>();
        
        if (questInfo.MoneyReward > 0)
        {
            ItemRewardData itemMoney = new ItemRewardData(GameUnit.Money, questInfo.MoneyReward);
            
            result.Add(itemMoney);
        }

        if (questInfo.GemReward > 0)
        {
            ItemRewardData itemGem = new ItemRewardData(GameUnit.Gem, questInfo.GemReward);
            
            result.Add(itemGem);
        }

        if (questInfo.EnergyReward > 0)
        {
            ItemRewardData itemEnergy = new ItemRewardData(GameUnit.Energy, questInfo.EnergyReward);
            
            result.Add(itemEnergy);
        }

        if (questInfo.HonorReward > 0)
        {
            ItemRewardData itemHonorReward = new ItemRewardData(GameUnit.HonorPoint, questInfo.HonorReward);
            
            result.Add(itemHonorReward);
        }
        
        // Module and booster rewards are dictionaries. Each entry becomes one reward item, with
        // its key cast to int as the kind of module and its value as the amount.
        if (questInfo.ModuleAircraftReward != null)
        {
            foreach (var item in questInfo.ModuleAircraftReward)
            {
                ItemRewardData itemModuleAircraft = new ItemRewardData(GameUnit.ModuleAircraft, item.Value, (int)item.Key);
            
                result.Add(itemModuleAircraft);
            }
        }
        
        if (questInfo.ModuleWingmanReward != null)
        {
            foreach (var item in questInfo.ModuleWingmanReward)
            {
                ItemRewardData itemModuleWingman = new ItemRewardData(GameUnit.ModuleWingman, item.Value, (int)item.Key);
            
                result.Add(itemModuleWingman);
            }
        }
        
        if (questInfo.ModuleDeviceReward != null)
        {
            foreach (var item in questInfo.ModuleDeviceReward)
            {
                ItemRewardData itemModuleDevice = new ItemRewardData(GameUnit.ModuleDevice, item.Value, (int)item.Key);
            
                result.Add(itemModuleDevice);
            }
        }

        if (questInfo.Boost != null)
        {
            foreach (var item in questInfo.Boost)
            {
                ItemRewardData itemBooster = new ItemRewardData(GameUnit.Boost, item.Value, (int)item.Key);
            
                result.Add(itemBooster);
            }
        }

        return result;
    }

    private void RemoveQuestFromList(int index)
    {
        _lstQuest.RemoveAt(index);
        // Listeners receive the index after the removal, so it now points at the quest that
        // followed the removed one.
        OnRemoveQuest?.Invoke(index);
        
        SaveListQuest();
    }

    public void ResetQuest(int rank = 0)
    {
        if (_lstQuest != null)
        {
            _lstQuest.Clear();
        }

        // The quests from QuestWrapper are copied into a new List before saving, so removals and
        // re-sorting act on this list.
        _lstQuest = new List<QuestInfo>(QuestWrapper.GetListQuest(rank));

        SaveListQuest();
    }

    /// <summary>
    /// This list is static, so it outlives the handler. It collects each quest that received
    /// progress, at most once each.
    /// </summary>
    public static List<QuestInfo> cacheDoTheQuest = new List<QuestInfo>();
    public void DoTheQuest(string nameOfQuest, int amount)
    {
        if (amount == 0)
        {
            return;
        }
        
        int max = lstQuest.Count;

        for (int i = 0; i < max; i++)
        {
            // Quests are matched by substring on the name, and the search stops at the first
            // match. If that quest is already complete, the method returns before sorting or
            // saving.
            if (lstQuest[i].Name.Contains(nameOfQuest))
            {
                if (lstQuest[i].IsCompleteQuest())
                {
                    return;
                }
                
                lstQuest[i].DoTheMission(amount);
                
                if (!cacheDoTheQuest.Contains(lstQuest[i]))
                {
                    cacheDoTheQuest.Remove(lstQuest[i]);
                    cacheDoTheQuest.Add(lstQuest[i]);
                }
                
                break;
            }
        }

        // This step is also reached when no quest matched, and then the list is only re-sorted and
        // saved.
        SortQuest();
        SaveListQuest();
    }

    private void SortQuest()
    {
        // The split is stable, keeping the order within each group: [A pending, B complete, C
        // pending] becomes [B, A, C].
        int max = _lstQuest.Count;
        
        List<QuestInfo> completedQuests = new List<QuestInfo>();
        List<QuestInfo> pendingQuests = new List<QuestInfo>();

        for (int i = 0; i < max; i++)
        {
            if (_lstQuest[i].IsCompleteQuest())
            {
                completedQuests.Add(_lstQuest[i]);
            }
            else
            {
                pendingQuests.Add(_lstQuest[i]);
            }
        }
        
        _lstQuest.Clear();
        _lstQuest.AddRange(completedQuests);
        _lstQuest.AddRange(pendingQuests);
        
        OnSortQuest();
    }

    private Tuple<DateTime, List<QuestInfo>> ConvertDictionaryToTuple(Dictionary<DateTime, List<QuestInfo>> dic)
    {
        Tuple<DateTime, List<QuestInfo>> result = null;

        // For the single entry that SaveListQuest writes, this returns that entry; with several
        // entries it returns the last one enumerated.
        foreach (var item in dic)
        {
            result = new Tuple<DateTime, List<QuestInfo>>(item.Key, item.Value);
        }
        
        return result;
    }

    public void SaveListQuest()
    {
        // Clearing first keeps exactly one date-to-list entry in the save.
        currentQuest.Clear();
        currentQuest.Add(currentQuestDay, _lstQuest);
        
        SaveLoadHandler.Save<Dictionary<DateTime, List<QuestInfo>>>("ListQuest", currentQuest);
    }

    private void OnDestroy()
    {
        // Unsubscribing stops the new-day callback from reaching a destroyed handler.
        Clock.OnStartNewDay -= OnResetTargetTime;
    }
}

public class QuestAndDate
{
    public DateTime currentDate;

    public List<QuestInfo> listQuest;

    public QuestAndDate(DateTime date, List<QuestInfo> quest)
    {
        this.currentDate = date;
        // The quests are held in a new List, so later adds or removes on the caller's list do not
        // change listQuest. The QuestInfo objects themselves are shared.
        listQuest = new List<QuestInfo>(quest);
    }
}
