/*
 * Exercises the daily quest list end to end. Slot 0 is rerolled with ResetQuest until the wanted
 * quest appears, and the in-game action that advances it is performed. The quest is then claimed,
 * and a relaunch shows that progress, claims and the daily refresh come from the save. A new day
 * is simulated by rewriting the saved "TheNextDay" moment into the past.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class QuestTests : Game
{
    [Fact]
    public void UpgradeAdvancesTheDailyQuestItsRewardIsClaimedAndANewDayBringsANewList()
    {
        Launch();
        QuestHandler quests = QuestHandler.Instance;
        Assert.Equal(8, quests.lstQuest.Count);
        // ResetQuest(0) rerolls only the first slot, so the test expects the quest the loop finds
        // at index 0.
        while (!quests.lstQuest.Any(q => q.Name == "UpgradeAircraft"))
        {
            quests.ResetQuest(0);
        }

        Units.AddMoney(500);
        Assert.True(AircraftHandler.Instance.Upgrade(AircraftKind.BoeingP26Peashooter));
        QuestInfo done = quests.lstQuest[0];
        Assert.Equal("UpgradeAircraft", done.Name);
        Assert.True(done.IsCompleteQuest());
        Assert.False(quests.lstQuest[1].IsCompleteQuest());

        // After the claim, money equals the sheet's gold reward exactly, which shows the upgrade
        // spent all 500 gold added before it; honor likewise equals the reward.
        int energy = Units.Energy;
        quests.Claim(0);
        Assert.Equal(QuestSheet.Get(1).gold[0], Units.Money);
        Assert.Equal(energy + QuestSheet.Get(1).energy[0], Units.Energy);
        Assert.Equal(QuestSheet.Get(1).honor[0], UserInfoHandler.Instance.UserInfo.honorPoint);
        // A claimed quest leaves the list, taking it from 8 to 7, and it stays gone after a
        // relaunch.
        Assert.Equal(7, quests.lstQuest.Count);

        Launch();
        Assert.Equal(7, QuestHandler.Instance.lstQuest.Count);
        Assert.DoesNotContain(QuestHandler.Instance.lstQuest, q => q.Name == "UpgradeAircraft");

        // Moving the saved refresh moment to yesterday makes the next launch deal a full list of 8
        // and save a new moment in the future.
        SaveLoadHandler.Save<DateTime>("TheNextDay", DateTime.Now.AddDays(-1));
        Launch();
        Assert.Equal(8, QuestHandler.Instance.lstQuest.Count);
        Assert.True(SaveLoadHandler.Load<DateTime>("TheNextDay") > DateTime.Now);
    }

    [Fact]
    public void QuestModuleRewardGoesToThatItemAndProgressIsReadBack()
    {
        Launch();
        QuestHandler quests = QuestHandler.Instance;
        while (!quests.lstQuest.Any(q => q.Name == "UpgradeWingman"))
        {
            quests.ResetQuest(0);
        }

        QuestInfo quest = quests.lstQuest.First(q => q.Name == "UpgradeWingman");
        var module = quest.ModuleAircraftReward.Single();
        Units.AddMoney(400);
        Assert.True(WingmanHandler.Instance.Upgrade(WingmanKind.P47Thunderbolt));

        Launch();
        Assert.True(QuestHandler.Instance.lstQuest[0].IsCompleteQuest());
        // The module reward is saved with the quest, so the same aircraft kind and count come back
        // after the relaunch.
        Assert.Equal(module, QuestHandler.Instance.lstQuest[0].ModuleAircraftReward.Single());
        QuestHandler.Instance.Claim(0);
        // Claiming puts the reward onto the rewarded aircraft; equality with the reward value
        // alone means that aircraft held no modules before.
        Assert.Equal(module.Value, AircraftHandler.Instance.GetAircraftInfo(module.Key).moduleNumber);
    }

    [Fact]
    public void QuestPageShowsItsRowsAndRewardsOnTheLaunchAfterProgress()
    {
        Launch();
        for (int i = 0; i < 3; i++)
            Win(i, DifficultKind.Easy);
        Assert.Equal("Menu", Launch());
        // Two simulated seconds of frames run before the quests are touched, and again after the
        // second launch before the page is read.
        PlayerLoop.Run(2f);
        QuestHandler quests = QuestHandler.Instance;
        while (!quests.lstQuest.Any(q => q.Name == "UpgradeAircraft"))
        {
            quests.ResetQuest(0);
        }
        Units.AddMoney(500);
        Assert.True(AircraftHandler.Instance.Upgrade(AircraftKind.BoeingP26Peashooter));

        Assert.Equal("Menu", Launch());
        PlayerLoop.Run(2f);
        Assert.Empty(PlayerLoop.Exceptions);
        UIQuestManager page = UnityEngine.Object.FindObjectOfType<UIQuestManager>();
        // The page has one row per quest, and the first row's first reward text is that quest's
        // gold reward as written by ToString.
        Assert.Equal(8, page.itemQuests.Count);
        Assert.Equal(QuestHandler.Instance.lstQuest[0].MoneyReward.ToString(), page.itemQuests[0].txtValueRewards[0].text);
    }
}
