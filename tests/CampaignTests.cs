/*
 * Checks the campaign's rules through its managers and handlers directly, with no taps: Win drives
 * a level's outcome, and asserts after a second Launch confirm what was saved. Static events such
 * as OnUnlockNewChapter and OnPlayGameFailed are subscribed inside try and removed in finally,
 * because a static event would otherwise keep the handler for every later test. Money, energy,
 * stars and turns are traced as sums of the amounts each step adds or spends.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class CampaignTests : Game
{
    /// <summary>
    /// Id of the subscription offer passed to BuySubscriptionOffer.
    /// </summary>
    const string Premium = "PremiumStatusSubscription";

    static CampainLevelManager Campaign => CampainLevelManager.Instance;

    [Fact]
    public void CompletingALevelRecordsItPaysAndUnlocksTheNextReadBackOnRelaunch()
    {
        Launch();
        Assert.Equal(0, Campaign.HighestLevel);
        Campaign.OpenLevel(0, 0);
        Assert.Equal(DifficultKind.Easy, Campaign.CurrentDifficult);
        Assert.True(Campaign.CheckCanPlayLevel(0, DifficultKind.Easy));

        // A first Easy clear of level 1 pays 550 money, saves 11 under TempHonorPoint, gives one
        // P26 aircraft module and moves both the highest and current level to 1.
        Win(0, DifficultKind.Easy);
        Assert.Equal(550, Units.Money);
        Assert.Equal(11, SaveLoadHandler.Load<int>("TempHonorPoint"));
        Assert.Equal(1, AircraftHandler.Instance.GetAircraftInfo(AircraftKind.BoeingP26Peashooter).moduleNumber);
        Assert.Equal(1, Campaign.HighestLevel);
        Assert.Equal(1, Campaign.CurrentLevel);

        Launch();
        // Item1 of the returned tuple is the level; after the Easy clear it reads Passed with one
        // star, with Medium as its highest difficulty.
        CampainLevel first = Campaign.GetLevelInfo(0, DifficultKind.Medium).Item1;
        Assert.Equal(LevelStateData.Passed, first.state);
        Assert.Equal(1, first.numberOfStar);
        Assert.Equal(DifficultKind.Medium, first.HighestDifficult());
        Assert.Equal(LevelStateData.Unlocked, Campaign.GetLevelInfo(1, DifficultKind.Easy).Item1.state);
        Assert.Equal(1, Campaign.HighestLevel);
    }

    [Fact]
    public void TheLastLevelOfAChapterUnlocksTheNextChapterAndPaysItsEnergy()
    {
        Launch();
        var unlocked = new List<int>();
        Action<int> onUnlock = c => unlocked.Add(c);
        CampainLevelManager.OnUnlockNewChapter += onUnlock;
        try
        {
            // Levels 0 to 8 leave chapter 0 the highest; index 9, the tenth, finishes the chapter:
            // the event fires once with 1, chapter 1 becomes highest and current, and energy rises
            // from 30 to 35.
            for (int i = 0; i < 9; i++) Win(i, DifficultKind.Easy);
            Assert.Equal(0, Campaign.HighestChapter);
            Win(9, DifficultKind.Easy);
        }
        finally
        {
            CampainLevelManager.OnUnlockNewChapter -= onUnlock;
        }

        Assert.Equal(new[] { 1 }, unlocked);
        Assert.Equal(1, Campaign.HighestChapter);
        Assert.Equal(1, Campaign.CurrentChapter);
        Assert.Equal(10, Campaign.HighestLevel);
        Assert.Equal(LevelStateData.Passed, Campaign.GetCampainChapter(0).state);
        Assert.True(Campaign.GetCampainChapter(0).IsPassedAllLevel());
        Assert.Equal(1, Campaign.GetCampainChapter(1).NumberOfUnlockedLevel());
        Assert.Equal(30 + 5, Units.Energy);

        Launch();
        Assert.Equal(1, Campaign.HighestChapter);
        Assert.Equal(10, Campaign.HighestLevel);
        Assert.Equal(35, Units.Energy);
    }

    [Fact]
    public void PlayingSpendsTheEnergyTheSheetAsksAndAFailedPlayReportsWhy()
    {
        Launch();
        // Level 0 on Easy costs 5 energy and level 39 on Hard 11.
        Assert.Equal(5, EnergyWrapper.GetEnergyToPlay(0, DifficultKind.Easy));
        Assert.Equal(11, EnergyWrapper.GetEnergyToPlay(39, DifficultKind.Hard));
        var reasons = new List<string>();
        Action<string> onFail = r => reasons.Add(r);
        CampainLevelManager.OnPlayGameFailed += onFail;
        try
        {
            // Each failing check raises OnPlayGameFailed with its reason: first the locked level,
            // then the locked difficulty.
            Assert.False(Campaign.CheckCanPlayLevel(1, DifficultKind.Easy));
            Assert.False(Campaign.CheckCanPlayLevel(0, DifficultKind.Medium));
            // The level popup's play spends what the check asked.
            while (Campaign.CheckCanPlayLevel(0, DifficultKind.Easy))
                Units.AddEnergy(-EnergyWrapper.GetEnergyToPlay(0, DifficultKind.Easy));
        }
        finally
        {
            CampainLevelManager.OnPlayGameFailed -= onFail;
        }

        // The loop spends 5 a pass, so 30 / 5 = 6 passes reach 0 and the seventh check adds
        // NotEnoughEnergy.
        Assert.Equal(new[] { "NotUnlockLevel", "NotUnlockDifficult", "NotEnoughEnergy" }, reasons);
        Assert.Equal(0, Units.Energy);
        Launch();
        Assert.Equal(0, Units.Energy);
    }

    [Fact]
    public void UnderThePremiumSubscriptionEnergyIsUnlimitedAndMoneyPaysThirtyPercentMore()
    {
        Launch();
        // AddEnergy with minus the current energy drains it to 0.
        Units.AddEnergy(-Units.Energy);
        Assert.False(Campaign.CheckCanPlayLevel(0, DifficultKind.Easy));

        SubscriptionOfferWrapper.BuySubscriptionOffer(Premium);
        Assert.True(Campaign.CheckCanPlayLevel(0, DifficultKind.Easy));
        Win(0, DifficultKind.Easy);
        // 165 is 30 percent of the 550 reward, 715 in all.
        Assert.Equal(550 + 165, Units.Money);
    }

    [Fact]
    public void RewardsFollowTheDifficultyAndRepayOnlyAHigherFirstClear()
    {
        Launch();
        // Money collected in the level; it stays 40 for every Win and the Lose below.
        GameStatistic.Instance.moneyCollectNumber = 40;
        Win(0, DifficultKind.Easy);
        Assert.Equal(550 + 40, Units.Money);
        Assert.Empty(Campaign.rewardToShow.moduleWingman);

        // A first Medium clear pays Medium's 880 plus 40, one P47 wingman module, one missile
        // device module and one fuel boost, with Money first in the reward list.
        Win(0, DifficultKind.Medium);
        LevelRewardInfo medium = Campaign.rewardToShow;
        Assert.Equal(880 + 40, medium.money);
        Assert.Equal(1, medium.moduleWingman[WingmanKind.P47Thunderbolt]);
        Assert.Equal(1, medium.moduleDevice[DeviceKind.Missile]);
        Assert.Equal(1, BoostHandler.Instance.GetBoost(BoosterKind.BackUpFuel).numberOfBoost);
        Assert.Equal(GameUnit.Money, medium.GetListReward()[0].Item1);

        // Easy again, after a higher clear, pays only the 40 collected; level 1 now shows 2 stars
        // at Easy.
        Win(0, DifficultKind.Easy);
        Assert.Equal(40, Campaign.rewardToShow.money);
        Assert.Equal(2, Campaign.GetLevelInfo(0, DifficultKind.Easy).Item1.numberOfStar);

        Campaign.Lose(LevelKind.CampainNormal, DifficultKind.Hard, 0);
        // 550 and 880 from the two first clears, plus 40 from each of the four plays, the loss
        // included.
        Assert.Equal(550 + 880 + 4 * 40, Units.Money);
    }

    [Fact]
    public void TenStarsOfAChapterOpenOneContainer()
    {
        Launch();
        // Three Hard clears give 9 stars, too few for a container.
        for (int i = 0; i < 3; i++) Win(i, DifficultKind.Hard);
        CampainChapter chapter = Campaign.GetCampainChapter(0);
        Assert.Equal(9, chapter.GetStarChapter());
        Assert.False(chapter.IsReadyOpenContainerSupply());

        // The fourth Hard clear makes one box openable.
        Win(3, DifficultKind.Hard);
        Assert.Equal(1, chapter.GetNumberOfBoxCanOpen());
        chapter.ClaimContainerSupply();
        // Saving the chapter is what lets the relaunch read the claimed box back as 0.
        Campaign.SaveCampainChapter(0);
        Assert.Equal(0, chapter.GetNumberOfBoxCanOpen());
        Assert.Equal(2, chapter.GetStarToOpenNextContainer());

        Launch();
        Assert.Equal(0, Campaign.GetCampainChapter(0).GetNumberOfBoxCanOpen());
    }

    [Fact]
    public void ABoostPreparedBeforeALevelIsUsedWhenItStarts()
    {
        Launch();
        BoostInfo fuel = BoostHandler.Instance.GetBoost(BoosterKind.BackUpFuel);
        // Choosing fails while none are owned.
        Assert.False(BoostHandler.Instance.ChooseBoost(BoosterKind.BackUpFuel));
        fuel.AddBoostNumber(fuel.numberOfBoostCanBuy[0]);

        Assert.True(BoostHandler.Instance.ChooseBoost(BoosterKind.BackUpFuel));
        Assert.Equal(BoostInfo.BoostState.Prepared, fuel.state);
        // The level's start uses it.
        Assert.True(fuel.CheckUse());
        Assert.False(fuel.CheckUse());

        Launch();
        fuel = BoostHandler.Instance.GetBoost(BoosterKind.BackUpFuel);
        // After relaunch none are owned; the description comes from the boost's data.
        Assert.Equal(0, fuel.numberOfBoost);
        Assert.Equal("Revive with 50% HP", fuel.Description);
    }

    [Fact]
    public void AProtectionTurnIsSpentOnPlayAndRewardsFollowTheHpKeptAndTheDifficulty()
    {
        Launch();
        ProtectionLevelManager protection = ProtectionLevelManager.Instance;
        protection.CheckProtection();
        Assert.Equal(5, protection.GetTurnRemain());
        // SetDifficult returns that difficulty's settings; difficulty 1 starts the host at 8000
        // HP.
        Assert.Equal(8000, protection.SetDifficult(1).hostStartHp);
        // Playing spends a turn and sets the campaign to chapter 1 on Hard, which the enemy and
        // wave lookups below use.
        protection.PlayProtection();
        Assert.Equal(4, protection.GetTurnRemain());
        Assert.Equal(1, Campaign.CurrentChapter);
        Assert.Equal(DifficultKind.Hard, Campaign.CurrentDifficult);
        Assert.Equal(720, EnemyInfoWrapper.GetEnemyHP("E3", Campaign.CurrentChapter + 1, 0, DifficultKind.Hard));
        Assert.Equal(150f, WaveInfoWrapper.GetWaveInfo("W1", 2).power);

        // 6000 HP kept at difficulty 1 gives datum point 1; claiming pays 4000 money and two
        // golden aircraft modules, no wingman.
        protection.SetRemainHp(6000);
        Assert.Equal(1, protection.GetDatumPoint());
        protection.ClaimReward();
        Assert.Equal(4000, Units.Money);
        Assert.Equal(2, Units.ModuleGoldenAircraft);
        Assert.Equal(0, Units.ModuleGoldenWingman);

        protection.SetDifficult(0);
        // 4600 HP kept at difficulty 0 pays 2000 more and one golden wingman module.
        protection.SetRemainHp(4600);
        protection.ClaimReward();
        Assert.Equal(4000 + 2000, Units.Money);
        Assert.Equal(1, Units.ModuleGoldenWingman);

        Launch();
        ProtectionLevelManager.Instance.CheckProtection();
        // The spent turn is kept across relaunch.
        Assert.Equal(4, ProtectionLevelManager.Instance.GetTurnRemain());
    }

    [Fact]
    public void BombardingTurnsRunOutAndBothModesRefillOnANewDay()
    {
        Launch();
        BombardingLevelManager bombarding = BombardingLevelManager.Instance;
        bombarding.CheckBombarding();
        // The first reward's amount is 2000 at difficulty 0 and 7000 at difficulty 2.
        Assert.Equal(2000, bombarding.SetDifficult(0).reward[0].amount);
        Assert.Equal(7000, bombarding.SetDifficult(2).reward[0].amount);
        while (bombarding.CheckCanPlay()) bombarding.PlayBombarding();
        Assert.Equal(0, bombarding.GetTurnRemain());
        Assert.Equal(2, Campaign.CurrentChapter);

        Launch();
        BombardingLevelManager.Instance.CheckBombarding();
        Assert.False(BombardingLevelManager.Instance.CheckCanPlay());

        // Turns are saved as a date with its count; writing a date one day before DateTime1945.Now
        // under both keys makes the next checks give each mode 5 turns again.
        var yesterday = new Dictionary<DateTime, int> { { DateTime1945.Now.Date.AddDays(-1), 0 } };
        SaveLoadHandler.Save("BombardingTurnNumber", yesterday);
        SaveLoadHandler.Save("ProtectionTurnNumber", yesterday);
        Launch();
        BombardingLevelManager.Instance.CheckBombarding();
        ProtectionLevelManager.Instance.CheckProtection();
        Assert.Equal(5, BombardingLevelManager.Instance.GetTurnRemain());
        Assert.Equal(5, ProtectionLevelManager.Instance.GetTurnRemain());
    }

    [Fact]
    public void ChaptersStepBackToTheFirstAndNoFurtherThanTheLast()
    {
        Launch();
        // Five steps forward stop at chapter 3 and five back stop at 0: the chapter is clamped,
        // not wrapped.
        for (int i = 0; i < 5; i++) Campaign.NextChapter();
        Assert.Equal(3, Campaign.CurrentChapter);
        for (int i = 0; i < 5; i++) Campaign.PreChapter();
        Assert.Equal(0, Campaign.CurrentChapter);
    }

    [Fact]
    public void ABoostKindPastTheLastIsRefused()
    {
        Launch();
        // The count of BoosterKind's names, cast to BoosterKind; GetBoost returns null for it.
        Assert.Null(BoostHandler.Instance.GetBoost((BoosterKind)Enum.GetNames(typeof(BoosterKind)).Length));
    }
}
