/*
 * Exercises the menu's event features through their buttons: the daily gift calendar and its chest
 * days, the week's-end leaderboard notice, the Christmas bell event, the quest page and banner,
 * pilot ranks on the profile bar, and the Facebook friends milestone. Time is moved with
 * DateTime1945.DeviceClockOffset, and saves are edited with SaveLoadHandler and Rewrite. Calling
 * LaunchMenu again checks what was kept. Holdings adds up every balance a container can raise, so
 * OpenContainers can match each opened container against the "+N" amounts its reward text lists.
 * QuestScreenTests reaches the quest page through two launches and a two-second run.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The daily gift, leaderboards, Christmas event, quest page and banner, ranks and friends as the
/// start's "Menu" scene holds them.
/// </summary>
public class EventScreenTests : Game
{
    static UIMenuManager Menu => UIMenuManager.Instance;
    /// <summary>
    /// Both lookups pass true to include inactive children, so they find the components while their
    /// page is hidden.
    /// </summary>
    static UIQuestManager Quests => Menu.rootParentUIQuest.GetComponentInChildren<UIQuestManager>(true);
    static UIBarProfiler Bar => Menu.rootParentUIAircraftField.GetComponentInChildren<UIBarProfiler>(true);

    static UIDailyGift OpenDailyGift()
    {
        Quests.itemDailyGiftQuest.btnAction.onClick.Invoke();
        // The current popup is cast directly, so if any other popup is on top this throws
        // InvalidCastException.
        var gift = (UIDailyGift)ZUIManager.Instance.CurActivePopup;
        PlayerLoop.Frame();
        return gift;
    }

    static ItemDailyGift Day(UIDailyGift gift, int day)
    {
        // Single throws if no day item, or more than one, carries the given day index.
        return gift.lstContentClone.GetComponentsInChildren<ItemDailyGift>().Single(i => i.dayItem == day);
    }

    [Fact]
    public void DailyGiftIsClaimedFromTheQuestPageOnceADay()
    {
        Launch();
        LaunchMenu();
        UIDailyGift gift = OpenDailyGift();
        // Day indices start at 0. Claiming day 0 pays 2000 gold and shows that amount in the
        // reward popup.
        Assert.Equal(28, gift.lstContentClone.childCount);
        int money = Units.Money;
        Day(gift, 0).btnClaimReward.onClick.Invoke();
        Assert.Equal(money + 2000, Units.Money);
        Assert.Equal("2000", gift.txtAmountReward.text);
        gift.popupShowReward.GetComponentInChildren<Button>().onClick.Invoke();
        Assert.True(Day(gift, 0).iconComplete.activeSelf);

        // Relaunching on the same day leaves day 1 not ready. Moving the device clock a day ahead
        // makes it claimable, and after that claim the saved current date is 2.
        LaunchMenu();
        gift = OpenDailyGift();
        Assert.False(Day(gift, 1).iconReadyClaim.activeSelf);

        DateTime1945.DeviceClockOffset = TimeSpan.FromDays(1);
        LaunchMenu();
        gift = OpenDailyGift();
        Day(gift, 1).btnClaimReward.onClick.Invoke();
        Assert.Equal(gift.popupShowReward, ZUIManager.Instance.CurActivePopup);
        Assert.Equal(2, SaveLoadHandler.Load<DailyRewardDate>("DailyRewardDate").currentDate);
    }

    /// <summary>All that a container can give: gold, gems, golden modules, every item's modules and crafts, boosts.</summary>
    static int Holdings()
    {
        // Aircraft, wingman and device infos are cast to their common EquipmentInfo type, so one
        // sum covers the module and craft counts of every kind.
        var items = Enum.GetValues<AircraftKind>().Select(k => (EquipmentInfo)AircraftHandler.Instance.GetAircraftInfo(k))
            .Concat(Enum.GetValues<WingmanKind>().Select(k => WingmanHandler.Instance.GetWingmanInfo(k)))
            .Concat(Enum.GetValues<DeviceKind>().Select(k => DeviceHandler.Instance.GetDeviceInfo(k)));
        // Counts of different units are added together. The container check depends on each "+N"
        // in the reward text adding N to exactly one of these counts.
        return Units.Money + Units.Gem + Units.ModuleGoldenAircraft + Units.ModuleGoldenWingman + Units.ModuleGoldenDevice
            + items.Sum(i => i.moduleNumber + i.craftNumber) + Enum.GetValues<BoosterKind>().Sum(k => BoostHandler.Instance.GetBoost(k).numberOfBoost);
    }

    /// <summary>The container popup, shown with its containers, opens them one a tap, each giving what it lists, then closes.</summary>
    static int OpenContainers(string name, string amount, int containers)
    {
        var popup = ZUIManager.Instance.CurActivePopup.GetComponent<PopupReceiveRewardContainer>();
        Assert.Equal((name, amount), (popup.txtNameContainer.text, popup.txtAmountContainer.text));
        for (int i = 0; i < containers; i++)
        {
            int held = Holdings();
            popup.btnOpenContainer.onClick.Invoke();
            // Every "+digits" in the reward text is summed. Opening must pay something and raise
            // Holdings by exactly that sum; for example, "+50" and "+2" must raise it by 52.
            int given = Regex.Matches(popup.txtRewards.text, @"\+(\d+)").Sum(m => int.Parse(m.Groups[1].Value));
            Assert.True(given > 0);
            Assert.Equal(held + given, Holdings());
        }
        // One more tap after the last container closes the popup.
        popup.btnOpenContainer.onClick.Invoke();
        Assert.False(popup.gameObject.activeSelf);
        return Holdings();
    }

    [Fact]
    public void OnAChestDayTheGiftShowsTheChestAndClosingItsRewardOpensItInTheContainerPopup()
    {
        Launch();
        Object.FindObjectOfType<DailyGiftHandler>().GetCurrentDate();
        // With the current date set to 6, day 6 shows the bronze chest instead of a plain reward,
        // and the chest becomes the reward icon once claimed.
        Rewrite<DailyRewardDate>("DailyRewardDate", d => d.currentDate = 6);
        LaunchMenu();
        UIDailyGift gift = OpenDailyGift();
        Sprite chest = ResourceChapter.Instance.sprIconContainer[(int)ChestKind.BronzeChest];
        Assert.Same(chest, Day(gift, 6).imgIcon.sprite);
        Assert.NotSame(chest, Day(gift, 5).imgIcon.sprite);
        Day(gift, 6).btnClaimReward.onClick.Invoke();
        Assert.Same(chest, gift.imgIconReward.sprite);

        // Closing the reward popup leads into the container popup, which holds one bronze
        // container.
        gift.popupShowReward.GetComponentInChildren<Button>().onClick.Invoke();
        int held = OpenContainers("Bronze Container", "x1", 1);
        Assert.True(Day(gift, 6).iconComplete.activeSelf);
        // The relaunch must keep what the chest paid and the saved date, which has moved on to 7.
        LaunchMenu();
        Assert.Equal(held, Holdings());
        Assert.Equal(7, SaveLoadHandler.Load<DailyRewardDate>("DailyRewardDate").currentDate);
    }

    [Fact]
    public void WeeksEndNoticeOpensTheLeaderboardWhichPaysTheMedalAndListsTheRivals()
    {
        // The notice waits for campaign level 6.
        Launch();
        for (int i = 0; i < 6; i++)
            Win(i, DifficultKind.Easy);
        AutoNextMenu.keyMenu = 1;
        LaunchMenu();
        // A protect score of 5000 is recorded, then the clock moves a week ahead, so the next menu
        // launch shows the week's-end notice.
        FakeLeaderboardHandler.Instance.UpdateProtectUserScore(5000);
        DateTime1945.DeviceClockOffset = TimeSpan.FromDays(7);
        AutoNextMenu.keyMenu = 1;
        LaunchMenu();
        Popup notice = Menu.uiNotifyNews.GetComponent<UINotifyNews>().popupNotifyLeaderboard;
        int gems = Units.Gem;
        // The notice's button, found as its tenth child, pays 100 gems and one gold achievement
        // and opens the leaderboard.
        notice.transform.GetChild(9).GetComponent<Button>().onClick.Invoke();
        var board = (UILeaderboard)ZUIManager.Instance.CurActivePopup;
        PlayerLoop.Frame();
        Assert.Equal(gems + 100, Units.Gem);
        Assert.Equal(1, FakeLeaderboardHandler.Instance.ProtectAchievement.numberOfGoldAchievement);
        Assert.Equal(new[] { 100, 75, 50, 100, 75, 50 }.Select(g => g + " <sprite=3>"), board.txtAmountPrizes.Select(t => t.text));

        // Listing the protect board draws 20 rows. A row without the user's background is a rival,
        // and tapping it opens a profile with that pilot's name.
        board.OnClickGetListLeaderboard((int)LeaderboardKind.Protect);
        ItemGlobalLeaderboard[] rows = board.popupGlobalLeaderboard.GetComponentsInChildren<ItemGlobalLeaderboard>();
        Assert.Equal(20, rows.Length);
        ItemGlobalLeaderboard rival = rows.First(r => !r.objectBGIsUser.activeSelf);
        rival.GetComponent<Button>().onClick.Invoke();
        var profile = (UIProfiler)ZUIManager.Instance.CurActivePopup;
        Assert.Equal(rival.txtNamePilot.text, profile.txtName.text);
    }

    [Fact]
    public void InTheEventsWindowTheBoxOpensTheChristmasPopupWhereTiersAreClaimedInOrderOnce()
    {
        // The offset puts the clock inside the Christmas event, so its box does not read End.
        DateTime1945.DeviceClockOffset = new DateTime(2018, 12, 20, 12, 0, 0) - DateTime.Now;
        Launch();
        LaunchMenu();
        UIEventManager events = Menu.rootParentUIEvent.GetComponentInChildren<UIEventManager>(true);
        Assert.NotEqual("End", events.txtInfoBoxEventChristmas.text);
        // 1250 bells pass the 1200 target shown on reward 4.
        XmasEventManager.Instance.PlusBell(1250);
        int golden = Units.ModuleGoldenAircraft;

        events.btnBoxEventChristmas.onClick.Invoke();
        var xmas = (EventChristmas)ZUIManager.Instance.CurActivePopup;
        PlayerLoop.Frame();
        Assert.Equal("BELLS: 1250", xmas.txtCurrentNumberBell.text);
        Assert.Equal("1200", xmas.itemRewards[4].txtProgressTarget.text);
        Assert.Equal(8, xmas.sliderProgressEvents[0].value);
        Assert.Equal(0, XmasEventManager.Instance.GetRewardDatumPointClaimed());
        // Tapping claim until the received-reward popup stays closed collects each tier reached in
        // order. Here that is four tiers paying 3 golden aircraft modules, with reward 4 marked
        // claimed and reward 5 not.
        while (xmas.popupReceivedReward.gameObject.activeSelf)
            xmas.btnClaimRReward.onClick.Invoke();
        Assert.Equal(4, XmasEventManager.Instance.GetRewardDatumPointClaimed());
        Assert.Equal(golden + 3, Units.ModuleGoldenAircraft);
        Assert.True(xmas.itemRewards[4].iconClaimedReward.activeSelf);
        Assert.False(xmas.itemRewards[5].iconClaimedReward.activeSelf);

        // Reopening after the claims shows no popup and pays nothing again.
        xmas.Close();
        events.btnBoxEventChristmas.onClick.Invoke();
        Assert.False(xmas.popupReceivedReward.gameObject.activeSelf);
        Assert.Equal(golden + 3, Units.ModuleGoldenAircraft);
    }

    [Fact]
    public void InTheEventsWindowTheChestTierOnceReachedOpensItsContainersInTheContainerPopup()
    {
        DateTime1945.DeviceClockOffset = new DateTime(2018, 12, 20, 12, 0, 0) - DateTime.Now;
        Launch();
        LaunchMenu();
        // 3800 bells reach the bronze chest of reward 8, so the claim loop takes eight tiers, and
        // the chest then opens as two bronze containers.
        XmasEventManager.Instance.PlusBell(3800);
        UIEventManager events = Menu.rootParentUIEvent.GetComponentInChildren<UIEventManager>(true);
        events.btnBoxEventChristmas.onClick.Invoke();
        var xmas = (EventChristmas)ZUIManager.Instance.CurActivePopup;
        PlayerLoop.Frame();
        Assert.Same(ResourceChapter.Instance.sprIconContainer[(int)ChestKind.BronzeChest], xmas.itemRewards[8].imgIcon.sprite);
        while (xmas.popupReceivedReward.gameObject.activeSelf)
            xmas.btnClaimRReward.onClick.Invoke();
        Assert.Equal(8, XmasEventManager.Instance.GetRewardDatumPointClaimed());

        int held = OpenContainers("Bronze Container", "x2", 2);
        // The relaunch keeps what the containers paid and the eight claimed tiers.
        LaunchMenu();
        Assert.Equal(held, Holdings());
        Assert.Equal(8, XmasEventManager.Instance.GetRewardDatumPointClaimed());
    }

    [Fact]
    public void QuestPageHoldsItsRowsInItsContentAndSendsAClaimedGiftsRowLast()
    {
        Launch();
        LaunchMenu();
        Transform content = Quests.contentItemQuest;
        Assert.False(Quests.itemQuestClone.gameObject.activeSelf);
        // The content holds one child per quest row plus three more, with the daily gift row at
        // sibling index 1.
        Assert.Equal(Quests.itemQuests.Count + 3, content.childCount);
        Assert.Equal(1, Quests.itemDailyGiftQuest.transform.GetSiblingIndex());

        DailyGiftHandler gifts = Object.FindObjectOfType<DailyGiftHandler>();
        // Claiming day 0 directly through DailyGiftHandler and relaunching moves the gift row to
        // the last sibling position.
        gifts.ClaimReward(gifts.GetListDailyReward()[0]);
        LaunchMenu();
        Assert.Equal(Quests.contentItemQuest.childCount - 1, Quests.itemDailyGiftQuest.transform.GetSiblingIndex());
    }

    [Fact]
    public void TheBannerAnnouncesEachProgressedQuestInTurn()
    {
        Launch();
        // The static cache of progressed quests is emptied so that the banner announces only the
        // three quests below.
        QuestHandler.cacheDoTheQuest.Clear();
        LaunchMenu();
        QuestInfo[] progressed = QuestHandler.Instance.lstQuest.Take(3).ToArray();
        // Each quest gets one unit of progress, which queues one announcement per quest.
        foreach (QuestInfo quest in progressed)
            QuestHandler.Instance.DoTheQuest(quest.Name, 1);

        QuestNotification banner = NotificationManager.Instance.questNotificationObject;
        foreach (QuestInfo quest in progressed)
        {
            Assert.Equal(quest.Name, banner.txtDescription.text);
            // Each announcement is read, then 2.1 seconds pass before the next. Once all three
            // have been shown, the cache is empty.
            PlayerLoop.Run(2.1f);
        }
        Assert.Empty(QuestHandler.cacheDoTheQuest);
    }

    [Fact]
    public void ThePilotRisesToTheTopRankWhichTheProfileBarShows()
    {
        Launch();
        // The sheet's last index is the top rank. 500 honor past its requirement makes the pilot
        // rank 21.
        int top = PilotRankSheet.GetDictionary().Count - 1;
        UserInfoHandler.Instance.AddHonorPoint(PilotRankSheet.Get(top).requiredHonor + 500);
        Assert.Equal(21, UserInfoHandler.Instance.UserInfo.pilotRank);

        LaunchMenu();
        // At the top rank the bar shows the top rank's icon, hides the next-rank icon and reads
        // current honor over the top requirement.
        Assert.Equal(ResourceChapter.Instance.sprIconRankUnlockAircraft[top], Bar.iconCurrentRank.sprite);
        Assert.False(Bar.iconNextRank.enabled);
        Assert.Equal($"{PilotRankSheet.Get(top).requiredHonor + 500}/{PilotRankSheet.Get(top).requiredHonor}", Bar.txtValueRank.text);
        // Honor won while the home menu is hidden shows when it is back.
        ZUIManager.Instance.OpenMenu("UISlotUpgrade");
        UserInfoHandler.Instance.AddHonorPoint(100);
        ZUIManager.Instance.OpenMenu("UIMainMenu");
        Assert.Equal($"{PilotRankSheet.Get(top).requiredHonor + 600}/{PilotRankSheet.Get(top).requiredHonor}", Bar.txtValueRank.text);
        // Its rivals come from the top rank bands.
        FakeLeaderboardHandler.Instance.OpenLeaderboard();
        Assert.DoesNotContain(FakeLeaderboardHandler.Instance.ListBombardingLeaderboard, u => u.pilotRank < 6);
    }

    [Fact]
    public void FriendsOfAPlayerStillSignedInFromAnEarlierLaunchPayTheirMilestone()
    {
        Launch();
        // FB is set as logged in, with a graph answer naming twelve friends, before the menu
        // launches.
        FB.IsLoggedIn = true;
        string friends = string.Join(",", Enumerable.Repeat("{\"name\":\"Bo\"}", 12));
        FB.GraphAnswer = "{\"name\":\"Ace\",\"picture\":{\"data\":{\"url\":\"\"}},\"friends\":{\"data\":[" + friends + "]}}";
        LaunchMenu();
        Bar.OpenUIFacebook();
        var community = (UICommunityFollow)ZUIManager.Instance.CurActivePopup;
        PlayerLoop.Frame();
        int gems = Units.Gem;
        // Together the two taps pay exactly rewards[7]. The third milestone button then reads
        // Done, while the fourth still reads Claim.
        community.btnClaimFriends[2].onClick.Invoke();
        community.btnClaimFriends[3].onClick.Invoke();
        Assert.Equal(gems + community.rewards[7], Units.Gem);
        Assert.Equal("Done", community.txtClaimFriends[2].text);
        Assert.Equal("Claim", community.txtClaimFriends[3].text);
    }
}

public class QuestScreenTests : Game
{
    /// <summary>
    /// The first Launch lands on Introduce, as EquipmentTests shows, so a second one is needed to
    /// reach Menu. The quest manager is then found with inactive children included.
    /// </summary>
    UIQuestManager OpenQuests()
    {
        Launch();
        Assert.Equal("Menu", Launch());
        PlayerLoop.Run(2f);
        return UIMenuManager.Instance.rootParentUIQuest.GetComponentInChildren<UIQuestManager>(true);
    }

    [Fact]
    public void QuestScreenListsTheQuestsAndClaimingADoneOneSlidesItOutAndPays()
    {
        UIQuestManager quests = OpenQuests();
        QuestHandler handler = QuestHandler.Instance;
        Assert.Equal(handler.lstQuest.Count, quests.itemQuests.Count);
        QuestInfo quest = handler.lstQuest[0];
        // Completing the first quest's target and refreshing turns its row's action into Claim.
        handler.DoTheQuest(quest.Name, quest.TargetAmountMission);
        quests.RefreshItemQuest();
        ItemQuest row = quests.itemQuests[0];
        Assert.Equal("Claim", row.txtDesAction.text);

        int count = handler.lstQuest.Count, money = Units.Money;
        // The second tap on the same row pays nothing more: gold rises by the quest's reward only
        // once. After 2.5 seconds the row is hidden and both lists are one shorter.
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
        // With no rewarded video available, the ads quest pays nothing. Once IronSource reports a
        // video available, the tap pays 4 gems and the counter reads Left: 4.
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
