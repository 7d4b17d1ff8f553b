using System.Linq;
using SuperScrollView;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class EventScreenTests : Game
{
    [Fact]
    public void DailyGiftScreenClaimsTodaysGiftShowsItAndMarksTheDayDone()
    {
        Screens.Menu(Launch);
        UIDailyGift gift = Screens.Create<UIDailyGift>(d =>
        {
            d.dailyGiftHandler = Object.FindObjectOfType<DailyGiftHandler>();
            d.itemClone = Screens.Create<ItemDailyGift>(i => i.uiDailyGift = d, false);
        });
        PlayerLoop.Frame();
        ItemDailyGift today = gift.lstContentClone.GetComponentsInChildren<ItemDailyGift>().First(i => i.dayItem == 0);
        Assert.Equal(28, gift.lstContentClone.childCount);
        Assert.True(today.iconReadyClaim.activeSelf);

        int money = Units.Money;
        today.btnClaimReward.onClick.Invoke();
        Assert.Equal(money + 2000, Units.Money);
        Assert.Equal(gift.popupShowReward, ZUIManager.Instance.CurActivePopup);
        Assert.Equal("2000", gift.txtAmountReward.text);

        gift.ClosePopupShowReward();
        Assert.True(today.iconComplete.activeSelf);
        Assert.False(gift.dailyGiftHandler.IsCanClaim());
    }

    [Fact]
    public void LeaderboardScreenShowsThePlayersRanksAndTheChosenBoard()
    {
        Screens.Menu(Launch);
        GameObject row = PlayerLoop.CreatePrefab("Item", typeof(RectTransform), typeof(ItemGlobalLeaderboard));
        Placeholders.Fill(row.GetComponent<ItemGlobalLeaderboard>(), 0);
        UIGlobalLeaderboard global = Screens.Create<UIGlobalLeaderboard>(g =>
        {
            g.sprIconSTTs = new Sprite[3];
            g.sprIconLeaderboardUpOrDowns = new Sprite[2];
            g.totalItemCount = 20;
            g.mLoopListView = Screens.Create<LoopListView2>(v => v.mItemPrefabDataList.Add(new ItemPrefabConfData { mItemPrefab = row }));
        }, false);
        UILeaderboard board = Screens.Create<UILeaderboard>(l =>
        {
            l.popupGlobalLeaderboard = global.gameObject.AddComponent<Popup>();
            l.statisLeaderboardUsers = Enumerable.Range(0, 3).Select(i => Screens.Row<UILeaderboard.StatisLeaderboardUser>()).ToArray();
        }, false);

        ZUIManager.Instance.OpenPopup(board);
        var rank = FakeLeaderboardHandler.Instance.GetRankOfUserInLeaderboard(LeaderboardKind.Protect);
        Assert.Equal(rank.Item1.ToString(), board.statisLeaderboardUsers[2].txtCurrentRank.text);
        Assert.Equal(rank.Item1 < 4, board.statisLeaderboardUsers[2].imgIconTop3.gameObject.activeSelf);

        board.OnClickGetListLeaderboard((int)LeaderboardKind.Bombarding);
        Assert.Equal(FakeLeaderboardHandler.Instance.ListBombardingLeaderboard, global.datas);
        Assert.True(global.gameObject.activeSelf);
        ItemGlobalLeaderboard first = global.mLoopListView.GetComponentsInChildren<ItemGlobalLeaderboard>().First();
        Assert.Equal(global.datas[0].name, first.txtNamePilot.text);
        Assert.Equal(global.datas[0].isUser, first.objectBGIsUser.activeSelf);
    }

    [Fact]
    public void ChristmasEventScreenShowsTheBellsAndFillsTheFirstSlider()
    {
        Screens.Menu(Launch);
        EventChristmas xmas = Screens.Create<EventChristmas>(e =>
        {
            e.btnGoMissions = Screens.Blanks<Button>(5);
            e.itemRewards = Enumerable.Range(0, 12).Select(i => Screens.Row<EventChristmas.ItemReward>(r => r.imgIcon = Screens.Blanks<Image>(1, typeof(Button))[0])).ToArray();
            e.sliderProgressEvents = Screens.Blanks<Slider>(3);
            foreach (Slider slider in e.sliderProgressEvents) slider.maxValue = 8;
            e.rectIconBells = Screens.Blanks<RectTransform>(3);
        });
        PlayerLoop.Frame();
        Assert.Equal("BELLS: 0", xmas.txtCurrentNumberBell.text);

        int first = XmasEventInfoWrapper.GetPointEachDatum()[3];
        XmasEventManager.Instance.PlusBell(first / 2);
        Assert.Equal($"BELLS: {first / 2}", xmas.txtCurrentNumberBell.text);
        Assert.Equal((first / 2) / (float)first * 7 + 1.5f, xmas.sliderProgressEvents[0].value, 3);
        Assert.Equal(0, xmas.sliderProgressEvents[1].value);
    }
}

public class QuestScreenTests : Game
{
    UIQuestManager OpenQuests()
    {
        Screens.Menu(Launch);
        UIQuestManager quests = Screens.Create<UIQuestManager>(q =>
        {
            q.dailyGiftHandler = Object.FindObjectOfType<DailyGiftHandler>();
            q.itemAdsQuest = Screens.Create<ItemQuest>(i => { i.typeQuest = ItemQuest.TypeQuest.AdsQuest; i.uiQuestManager = q; });
            q.itemDailyGiftQuest = Screens.Create<ItemQuest>(i => { i.typeQuest = ItemQuest.TypeQuest.DailyGiftQuest; i.uiQuestManager = q; });
            q.itemQuestClone = Screens.Create<ItemQuest>(i =>
            {
                i.uiQuestManager = q;
                i.iconRewards = Screens.Blanks<Image>(4, typeof(Button));
                i.iconModule = Screens.Objects(4);
                i.txtValueRewards = Screens.Blanks<TextMeshProUGUI>(4);
            }, false);
        });
        PlayerLoop.Frame();
        return quests;
    }

    [Fact]
    public void QuestScreenListsTheQuestsAndClaimingADoneOneSlidesItOutAndPays()
    {
        UIQuestManager quests = OpenQuests();
        QuestHandler handler = QuestHandler.Instance;
        Assert.Equal(handler.lstQuest.Count, quests.itemQuests.Count);
        QuestInfo quest = handler.lstQuest[0];
        handler.DoTheQuest(quest.Name, quest.TargetAmountMission);
        quests.RefreshItemQuest();
        ItemQuest row = quests.itemQuests[0];
        Assert.Equal("Claim", row.txtDesAction.text);

        int count = handler.lstQuest.Count, money = Units.Money;
        row.btnAction.onClick.Invoke();
        row.btnAction.onClick.Invoke();
        PlayerLoop.Run(2.5f);
        Assert.Equal(count - 1, handler.lstQuest.Count);
        Assert.Equal(money + quest.MoneyReward, Units.Money);
        Assert.False(row.gameObject.activeSelf);
        Assert.Equal(count - 1, quests.itemQuests.Count);
        Assert.True(quests.flagClaimQuest);
    }

    [Fact]
    public void AdsQuestPaysFourGemsOnlyForAVideoWatched()
    {
        UIQuestManager quests = OpenQuests();
        int gems = Units.Gem;
        quests.itemAdsQuest.btnAction.onClick.Invoke();
        PlayerLoop.Run(1f);
        Assert.Equal(gems, Units.Gem);

        IronSource.Agent.SetRewardedVideoAvailableForTest(true);
        quests.itemAdsQuest.btnAction.onClick.Invoke();
        PlayerLoop.Run(1f);
        Assert.Equal(gems + 4, Units.Gem);
        Assert.Equal("Left: 4", quests.txtWatchingVideoCounter.text);
    }
}
