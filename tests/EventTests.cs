/*
 * Exercises the daily gift calendar, the weekly leaderboards and the bell event through the
 * inherited Launch helper. Each test launches, acts on a handler or singleton in the scene, then
 * uses Rewrite to move a saved date back so the next Launch behaves as if a day or a week had
 * passed. Every step reads what the step before saved under the same keys, so the order of
 * launches and rewrites inside a test matters. A fresh player's first Launch does not reach the
 * menu, so leaderboard tests launch once before LaunchToLeaderboard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class EventTests : Game
{
    /// <summary>
    /// Save keys that Rewrite and SaveLoadHandler.Load use to reach the gift calendar's state and
    /// each board's stored rivals and dates.
    /// </summary>
    const string KeyGift = "DailyRewardDate", KeyBombarding = "FakeLeaderboard_Bombarding", KeyProtect = "FakeLeaderboard_Protect";

    /// <summary>
    /// A property looked up on each read rather than cached, so after a relaunch it returns the
    /// handler in the scene that launch built.
    /// </summary>
    static DailyGiftHandler Gift => Object.FindObjectOfType<DailyGiftHandler>();

    /// <summary>A later launch, to the menu whose sprite store the leaderboard reads, and the leaderboard opened.</summary>
    void LaunchToLeaderboard()
    {
        Assert.Equal("Menu", Launch());
        FakeLeaderboardHandler.Instance.OpenLeaderboard();
    }

    [Fact]
    public void DailyGiftIsClaimedOnceADayAndTheCalendarIsReadBack()
    {
        Launch();
        Assert.True(Gift.IsCanClaim());
        // GetCurrentDate indexes the reward list; on a fresh save it is day 0, whose reward is
        // 2000 money.
        ItemRewardData first = Gift.GetListDailyReward()[Gift.GetCurrentDate()];
        Assert.Equal(GameUnit.Money, first.kind);
        int money = Units.Money;
        Gift.ClaimReward(first);
        Assert.Equal(money + 2000, Units.Money);
        Assert.False(Gift.IsCanClaim());

        // The same day, a relaunch still refuses the gift, while the calendar has already moved to
        // day 1.
        Launch();
        Assert.False(Gift.IsCanClaim());
        Assert.Equal(1, Gift.GetCurrentDate());

        // With the last claim dated yesterday, the relaunch treats it as a new day: claiming opens
        // again and day 1 pays aircraft modules.
        Rewrite<DailyRewardDate>(KeyGift, d => d.lastDateTime = DateTime1945.Now.Date.AddDays(-1));
        Launch();
        Assert.True(Gift.IsCanClaim());
        Assert.Equal(GameUnit.ModuleAircraft, Gift.GetListDailyReward()[Gift.GetCurrentDate()].kind);
    }

    [Fact]
    public void LastDayOfTheSheetRollsIntoTheNextMonthAndTheLastSheetRepeats()
    {
        Launch();
        Gift.GetListDailyReward();
        // Index 27 is the sheet's last day: claiming it wraps the day to 0 and moves to the next
        // month, whose day 0 pays 2200.
        Rewrite<DailyRewardDate>(KeyGift, d => d.currentDate = 27);
        Launch();
        Gift.ClaimReward(Gift.GetListDailyReward()[27]);
        Assert.Equal(0, Gift.GetCurrentDate());
        Assert.Equal(2200, Gift.GetListDailyReward()[0].amount);

        // last is the final month's index in the sheet; claiming its day 27 leaves month at last
        // rather than stepping past the end.
        int last = DailyRewardSheet.GetDictionary().Count - 1;
        Rewrite<DailyRewardDate>(KeyGift, d => { d.month = last; d.currentDate = 27; });
        Launch();
        Gift.ClaimReward(Gift.GetListDailyReward()[27]);
        Assert.Equal(last, SaveLoadHandler.Load<DailyRewardDate>(KeyGift).month);
    }

    [Fact]
    public void LeaderboardRivalsComeFromTheRankBandsAndAdvanceOnceADay()
    {
        Launch();
        LaunchToLeaderboard();
        List<FakeUserLeaderboardInfo> board = FakeLeaderboardHandler.Instance.ListBombardingLeaderboard;
        // Twenty entries, exactly one of them the player, so 19 rivals.
        Assert.Equal(20, board.Count);
        Assert.Single(board, u => u.isUser);
        // A new player (rank 0) meets band 1 (ranks 3-5) above and band 0 (ranks 0-2) level and below.
        Assert.All(board.Where(u => !u.isUser && u.typeCompare == FakeUserLeaderboardInfo.UserTypeCompareUser.Higher), u => Assert.InRange(u.pilotRank, 3, 5));
        Assert.Equal(14, board.Count(u => !u.isUser && u.pilotRank <= 2));

        // 1000 points put the player first; Item1 of the returned tuple is the rank, counted from
        // 1.
        FakeLeaderboardHandler.Instance.UpdateBombardingUserScore(1000);
        Assert.Equal(1, FakeLeaderboardHandler.Instance.GetRankOfUserInLeaderboard(LeaderboardKind.Bombarding).Item1);

        // Backdating the board's last update by one day makes the next opening advance the rivals.
        Rewrite<FakeUserLeaderboardAndDate>(KeyBombarding, b => b.lastTimeUpdate = DateTime1945.Now.Date.AddDays(-1));
        var before = SaveLoadHandler.Load<FakeUserLeaderboardAndDate>(KeyBombarding).listLeaderboard.Where(u => !u.isUser).Sum(u => u.score);
        LaunchToLeaderboard();
        var advanced = FakeLeaderboardHandler.Instance.ListBombardingLeaderboard.Where(u => !u.isUser).Sum(u => u.score);
        // The test expects each of the 19 rivals to gain at least 10, so the total rises by 190 or
        // more; the player's pending deltaScore is cleared while the 1000 points stay.
        Assert.True(advanced >= before + 19 * 10);
        Assert.Equal(0, SaveLoadHandler.Load<FakeLeaderboardHandler.UserLeaderboardScore>("KeyUserBombardingScore").deltaScore);
        Assert.Equal(1000, FakeLeaderboardHandler.Instance.ListBombardingLeaderboard.Single(u => u.isUser).score);

        // Opening again the same day leaves the rivals' total exactly as it was.
        LaunchToLeaderboard();
        Assert.Equal(advanced, FakeLeaderboardHandler.Instance.ListBombardingLeaderboard.Where(u => !u.isUser).Sum(u => u.score));

        // A later session whose first scores, before any board is shown, are a protect and then a bombarding one.
        Launch();
        FakeLeaderboardHandler.Instance.UpdateProtectUserScore(50);
        FakeLeaderboardHandler.Instance.UpdateBombardingUserScore(10);
        // The protect score landing first must not lose the bombarding one: the board shows the
        // earlier 1000 plus 10.
        Assert.Equal(1010, FakeLeaderboardHandler.Instance.ListBombardingLeaderboard.Single(u => u.isUser).score);
    }

    [Fact]
    public void WeekEndGivesTheMedalAndItsGemsAndStartsANewWeek()
    {
        Launch();
        LaunchToLeaderboard();
        // 5000 protect points are enough for the gold medal checked below.
        FakeLeaderboardHandler.Instance.UpdateProtectUserScore(5000);
        // Moving both boards' start back seven days makes the next launch close the week.
        foreach (string key in new[] { KeyBombarding, KeyProtect })
            Rewrite<FakeUserLeaderboardAndDate>(key, b => b.startLeaderboardDate = b.startLeaderboardDate.AddDays(-7));

        LaunchToLeaderboard();
        // The earned gold waits in a temporary count until claimed; the new week ends at next
        // Monday (this week's Monday plus 7 days) and the player's protect score starts again at
        // 0.
        Assert.Equal(1, FakeLeaderboardHandler.Instance.ProtectAchievement.tempNumberOfGoldAchievement);
        Assert.Equal(DateTime1945.Now.StartOfWeek(DayOfWeek.Monday).AddDays(7), FakeLeaderboardHandler.Instance.GetEndDate());
        Assert.Equal(0, FakeLeaderboardHandler.Instance.ListProtectLeaderboard.Single(u => u.isUser).score);

        List<Tuple<LeaderboardKind, LeaderboardMedal>> medals = null;
        // The handler must be subscribed before ClaimReward, which hands it the medal list; one
        // gold protect medal pays 100 gems.
        FakeLeaderboardHandler.Instance.OnHasReward += m => medals = m;
        int gems = Units.Gem;
        FakeLeaderboardHandler.Instance.ClaimReward();
        Assert.Equal(gems + 100, Units.Gem);
        Assert.Equal(Tuple.Create(LeaderboardKind.Protect, LeaderboardMedal.Gold), Assert.Single(medals));

        // After the next launch the claimed gold has moved from the temporary to the permanent
        // count.
        LaunchToLeaderboard();
        Assert.Equal(1, FakeLeaderboardHandler.Instance.ProtectAchievement.numberOfGoldAchievement);
        Assert.Equal(0, FakeLeaderboardHandler.Instance.ProtectAchievement.tempNumberOfGoldAchievement);
    }

    [Fact]
    public void BellsReachTiersThatAreClaimedOneAtATimeInOrder()
    {
        Launch();
        XmasEventManager xmas = XmasEventManager.Instance;
        int newTiers = 0;
        // 1250 bells reach tiers 0 to 4 at once, yet OnGetNewDatum fires only once.
        xmas.OnGetNewDatum += () => newTiers++;
        xmas.PlusBell(1250);
        Assert.Equal(1, newTiers);
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, xmas.GetRewardIdCanGet());

        // Tier 0 pays one item, 10 aircraft modules, and drops out of the claimable ids, which
        // stay in ascending order.
        ItemRewardData modules = Assert.Single(xmas.ClaimReward(0));
        Assert.Equal(GameUnit.ModuleAircraft, modules.kind);
        Assert.Equal(10, modules.amount);
        Assert.Equal(new[] { 1, 2, 3, 4 }, xmas.GetRewardIdCanGet());

        // The instance is fetched again after the relaunch; the bell count carries over, 1250 +
        // 100 = 1350.
        Launch();
        xmas = XmasEventManager.Instance;
        xmas.PlusBell(100);
        Assert.Equal(1350, xmas.NumberOfBell);
        // The claimed point reads as the last tier taken: 0 after tier 0, 4 once the loop has
        // claimed tiers 1 to 4.
        Assert.Equal(0, xmas.GetRewardDatumPointClaimed());
        int golden = Units.ModuleGoldenAircraft;
        // Each pass claims the lowest claimable tier until none is left; those four claims add
        // three golden modules in all.
        while (xmas.IsGetNewDatum())
            xmas.ClaimReward(xmas.GetRewardIdCanGet()[0]);
        Assert.Equal(4, xmas.GetRewardDatumPointClaimed());
        Assert.Equal(golden + 3, Units.ModuleGoldenAircraft);
        Assert.Empty(xmas.GetRewardIdCanGet());
    }

    [Fact]
    public void CampaignBellsHaveADailyCapAndTheEventHasEndedWithNoOffer()
    {
        Launch();
        // 2000 bells without the flag leave the daily cap unreached, while 1350 with the flag set
        // reaches it.
        XmasEventManager.Instance.PlusBell(2000);
        Assert.False(XmasEventManager.Instance.IsGetMaxBellPerDay());
        XmasEventManager.Instance.PlusBell(1350, true);
        Assert.True(XmasEventManager.Instance.IsGetMaxBellPerDay());

        // Moving the saved bell day back one day clears the cap on relaunch; the test also expects
        // the event closed, with no equipment offer and a null offer.
        Rewrite<XmasEventManager.XmasBellGetInfo>("XmasBellInfo", b => b.currentDate = b.currentDate.AddDays(-1));
        Launch();
        Assert.False(XmasEventManager.Instance.IsGetMaxBellPerDay());
        Assert.True(XmasEventManager.Instance.IsEventClosed());
        Assert.False(XmasEventManager.Instance.IsShowOfferEquipment());
        Assert.Null(XmasEventManager.Instance.GetOffer());
    }

    [Fact]
    public void TheLeaderboardsCountdownShowsTheTimeLeftToTheWeeksEndAndClosesOnce()
    {
        // From level 4 the menu opens on home, where the profile bar shows the week's countdown.
        Launch();
        for (int i = 0; i < 3; i++)
            Win(i, DifficultKind.Easy);
        // The device's clock on a Sunday, 1 h 2 min 5 s before the week ends.
        DateTime1945.DeviceClockOffset = new DateTime(2026, 12, 13, 22, 57, 55) - DateTime.Now;
        // LaunchMenu runs two seconds of frames, which is why the clock offset is set again
        // afterwards.
        LaunchMenu();
        ClockCountDownToTargetDay clock = UIMenuManager.Instance.rootParentUIAircraftField.GetComponentInChildren<UIBarProfiler>(true).txtTimerLeaderboard;
        // The same moment again, whatever the launch took.
        DateTime1945.DeviceClockOffset = new DateTime(2026, 12, 13, 22, 57, 55) - DateTime.Now;
        PlayerLoop.Frame();
        // The pattern allows 04 or 05 seconds since a moment can pass between setting the offset
        // and the frame drawing the text.
        Assert.Matches("^01:02:0[45]$", clock.GetComponentInChildren<TextMeshProUGUI>().text);

        // On Thursday noon, three and a half days are left.
        DateTime1945.DeviceClockOffset = new DateTime(2026, 12, 10, 12, 0, 0) - DateTime.Now;
        LaunchMenu();
        clock = UIMenuManager.Instance.rootParentUIAircraftField.GetComponentInChildren<UIBarProfiler>(true).txtTimerLeaderboard;
        PlayerLoop.Frame();
        // With more than a day left only whole days show: three and a half days reads as 3.
        Assert.Equal("3 Days left", clock.GetComponentInChildren<TextMeshProUGUI>().text);

        int closed = 0;
        clock.OnEventClosed += () => closed++;
        // A target one second in the past; over two frames OnEventClosed must fire once, not once
        // per frame.
        clock.SetTargetDate(DateTime1945.Now.AddSeconds(-1));
        PlayerLoop.Frame();
        PlayerLoop.Frame();
        Assert.Equal(1, closed);
        Assert.Empty(PlayerLoop.Exceptions);
    }
}
