/*
 * Tracks gold, silver and bronze achievement counts for one leaderboard kind. New counts wait in
 * the temp fields until ClaimReward adds them to the totals.
 */
using MoreMountains.Tools;
using UnityEngine;

public class AchievementInfo
{
    public LeaderboardKind leaderboardKind;
    public int numberOfGoldAchievement;
    public int numberOfSilverAchievement;
    public int numberOfBronzeAchievement;

    /// <summary>
    /// These are pending counts. The totals do not include them until ClaimReward adds them and
    /// sets these back to zero.
    /// </summary>
    public int tempNumberOfGoldAchievement;
    public int tempNumberOfSilverAchievement;
    public int tempNumberOfBronzeAchievement;

    public AchievementInfo()
    {
        numberOfGoldAchievement = 0;
        numberOfSilverAchievement = 0;
        numberOfBronzeAchievement = 0;
        tempNumberOfGoldAchievement = 0;
        tempNumberOfSilverAchievement = 0;
        tempNumberOfBronzeAchievement = 0;
    }

    public void ClaimReward()
    {
        numberOfGoldAchievement += tempNumberOfGoldAchievement;
        numberOfSilverAchievement += tempNumberOfSilverAchievement;
        numberOfBronzeAchievement += tempNumberOfBronzeAchievement;

        tempNumberOfGoldAchievement = 0;
        tempNumberOfSilverAchievement = 0;
        tempNumberOfBronzeAchievement = 0;
    }
}
