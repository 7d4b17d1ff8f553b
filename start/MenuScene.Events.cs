using System;
using System.Linq;
using DG.Tweening;
using UnityEditor.Events;
using ScrollSnapExtension;
using SuperScrollView;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>The Menu scene's quest page, event page, quest banner and the daily gift's, leaderboards' and Christmas event's popups.</summary>
public static partial class MenuScene
{
    /// <summary>
    /// The quest page's prefab: under its content, the ads row, the gift row and the hidden
    /// template row; the gift handler is the one the daily gift popup shares.
    /// </summary>
    static void QuestManager(UIQuestManager q)
    {
        q.dailyGiftHandler = Object.FindObjectOfType<DailyGiftHandler>();
        q.contentItemQuest = Page("Content", q.transform);
        q.itemAdsQuest = QuestRow(q, ItemQuest.TypeQuest.AdsQuest);
        q.itemDailyGiftQuest = QuestRow(q, ItemQuest.TypeQuest.DailyGiftQuest);
        q.itemQuestClone = QuestRow(q, ItemQuest.TypeQuest.InfoQuest);
        q.itemQuestClone.gameObject.SetActive(false);
    }

    /// <summary>The event page's prefab: its box button opens the Christmas event popup.</summary>
    static void EventManager(UIEventManager events)
    {
        events.btnBoxEventChristmas = Child<Button>(events.transform);
        UnityEventTools.AddStringPersistentListener(events.btnBoxEventChristmas.onClick, ZUIManager.Instance.OpenPopup, "UI-EventChristmas");
    }

    /// <summary>The profile bar's prefab: its buttons open the leaderboards, the settings, the community and the profile.</summary>
    static void ProfileBar(UIBarProfiler bar)
    {
        UnityEventTools.AddPersistentListener(Child<Button>(bar.transform).onClick, bar.OpenUILeaderboard);
        UnityEventTools.AddPersistentListener(Child<Button>(bar.transform).onClick, bar.OpenUISetting);
        UnityEventTools.AddPersistentListener(Child<Button>(bar.transform).onClick, bar.OpenUIFacebook);
        UnityEventTools.AddPersistentListener(Child<Button>(bar.transform).onClick, bar.OpenUIProfiler);
    }

    /// <summary>The quest banner's prefab: its push-down tween, played by id, ends in CompleteTween.</summary>
    static void Notifications(NotificationManager notifications)
    {
        notifications.questNotificationObject = Child<QuestNotification>(notifications.transform, banner =>
        {
            DOTweenAnimation tween = banner.gameObject.AddComponent<DOTweenAnimation>();
            tween.id = "PushDownNotify";
            tween.duration = 2f;
            tween.autoPlay = false;
            tween.autoKill = false;
            UnityEventTools.AddPersistentListener(tween.onComplete, notifications.CompleteTween);
        });
    }

    /// <summary>A quest row under the page's content: four reward icons, each a button under its own slot.</summary>
    static ItemQuest QuestRow(UIQuestManager quests, ItemQuest.TypeQuest type)
    {
        return Child<ItemQuest>(quests.contentItemQuest, i =>
        {
            i.typeQuest = type;
            i.uiQuestManager = quests;
            i.iconRewards = Enumerable.Range(0, 4).Select(k => IconButton(Page("Reward" + k, i.transform))).ToArray();
            i.iconModule = Many<GameObject>(4, i.transform);
            i.txtValueRewards = Many<TextMeshProUGUI>(4, i.transform);
        });
    }

    /// <summary>The daily gift's, leaderboards' and Christmas event's popups.</summary>
    static void EventObjects(Transform canvas, Menu home)
    {
        UIDailyGift gift = Hidden<UIDailyGift>("UI-DailyGift", canvas, d =>
        {
            d.dailyGiftHandler = Object.FindObjectOfType<DailyGiftHandler>();
            d.itemClone = Child<ItemDailyGift>(d.transform, i => i.uiDailyGift = d);
            d.itemClone.gameObject.SetActive(false);
            d.lstContentClone = Page("Content", d.transform);
            d.popupShowReward = Hidden<Popup>("PopupShowReward", d.transform, p => UnityEventTools.AddPersistentListener(Child<Button>(p.transform).onClick, d.ClosePopupShowReward));
        });
        // Unset in the scene: a cell is selected by its claim, the container popup is cached when
        // a chest first opens it.
        Unset(ref gift.itemDailyGiftSelected);
        Unset(ref gift.popupReward);
        Leaderboards(canvas);
        EventChristmas xmas = Hidden<EventChristmas>("UI-EventChristmas", canvas, e =>
        {
            // Five ways to bells: the campaign, two game modes, the quests and the shop.
            e.btnGoMissions = Many<Button>(5, e.transform);
            e.itemRewards = Enumerable.Range(0, 12).Select(i => Row<EventChristmas.ItemReward>(e.transform, r => r.imgIcon = IconButton(Page("Reward" + i, e.transform)))).ToArray();
            e.sliderProgressEvents = Enumerable.Range(0, 3).Select(i => Child<Slider>(e.transform, s => s.maxValue = 8)).ToArray();
            e.rectIconBells = Many<RectTransform>(3, e.transform);
            e.popupReceivedReward = Page("PopupReceivedReward", e.transform);
            e.popupReceivedReward.gameObject.SetActive(false);
        });
        Unset(ref xmas.uiEventManager);
    }

    /// <summary>A reference the scene leaves unset: the blank object made for it goes.</summary>
    static void Unset<T>(ref T reference) where T : Component
    {
        Object.Destroy(reference.gameObject);
        reference = null;
    }

    /// <summary>
    /// "UI-Leaderboard": the prizes and the player's place, by LeaderboardKind, and the rules; its
    /// board popup lists the 20 pilots of a board from its row prefab.
    /// </summary>
    static void Leaderboards(Transform canvas)
    {
        Popup global = Hidden<Popup>("UI-GlobalLeaderboard", canvas, p => p.gameObject.AddComponent<UIGlobalLeaderboard>());
        UIGlobalLeaderboard board = global.GetComponent<UIGlobalLeaderboard>();
        board.sprIconSTTs = Sprites(3);
        board.sprIconLeaderboardUpOrDowns = Sprites(2);
        board.totalItemCount = 20;
        ItemGlobalLeaderboard row = Child<ItemGlobalLeaderboard>(board.transform);
        row.name = board.namePrefabItem;
        UnityEventTools.AddPersistentListener(row.gameObject.AddComponent<Button>().onClick, row.OpenProfiler);
        board.mLoopListView = Child<LoopListView2>(board.transform);
        board.mLoopListView.mItemPrefabDataList.Add(new ItemPrefabConfData { mItemPrefab = row.gameObject });

        Hidden<UILeaderboard>("UI-Leaderboard", canvas, l =>
        {
            l.popupGlobalLeaderboard = global;
            l.popupLeaderboardRules = Hidden<Popup>("PopupLeaderboardRules", l.transform);
            // The gold, silver and bronze prizes of each of the two boards.
            l.txtAmountPrizes = Many<TextMeshProUGUI>(6, l.transform);
            l.statisLeaderboardUsers = Enumerable.Range(0, 3).Select(i => Row<UILeaderboard.StatisLeaderboardUser>(l.transform, r => { })).ToArray();
            // The bombarding and protect boards' buttons and the rules button.
            foreach (LeaderboardKind kind in new[] { LeaderboardKind.Bombarding, LeaderboardKind.Protect })
                UnityEventTools.AddIntPersistentListener(Child<Button>(l.transform).onClick, l.OnClickGetListLeaderboard, (int)kind);
            UnityEventTools.AddPersistentListener(Child<Button>(l.transform).onClick, l.OnClickPopupLeaderboardRules);
        });
    }
}
