/*
 * Holds the data for a generated leaderboard entry: identity, rank, score, medal counts and
 * equipped aircraft. FakeAchievementInfo fills random medal counts for each leaderboard kind. It
 * also picks distinct aircraft for as many of the four slots as the pilot rank allows and marks
 * the rest empty. pilotRank must be set before that call.
 */
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;

public class FakeUserLeaderboardInfo
{
    public string name;
    public string sex;
    public string country;

    public int fakeUserType;
    public int offset;
    public int leaderboardRank;
    public int pilotRank;
    public int avatarIndex;

    public int score;
    public int[] aircraftInSlots;
    public List<AchievementInfo> lstAchievenmentInfo;

    public RankMovementState rankState;
    /// <summary>
    /// New entries default to Higher.
    /// </summary>
    public UserTypeCompareUser typeCompare = UserTypeCompareUser.Higher;
    public bool isUser;

    public void UpdateScore(int score)
    {
        this.score = score;
    }

    public void FakeAchievementInfo()
    {
        lstAchievenmentInfo = new List<AchievementInfo>();
        int numberOfItem = System.Enum.GetNames(typeof(LeaderboardKind)).Length;
        // Starts at 1, so enum value 0 gets no achievement entry.
        for (int i = 1; i < numberOfItem; i++)
        {
            var achievement = new AchievementInfo();
            achievement.leaderboardKind = (LeaderboardKind)i;
            // Random.Range with int arguments excludes the upper bound, so each count is 0, 1 or
            // 2.
            achievement.numberOfGoldAchievement = Random.Range(0, 3);
            achievement.numberOfSilverAchievement = Random.Range(0, 3);
            achievement.numberOfBronzeAchievement = Random.Range(0, 3);
            lstAchievenmentInfo.Add(achievement);
        }

        aircraftInSlots = new int[4];
        int numberOfSlotCanUnlock = PilotRankSheet.Get(pilotRank).numberOfSlotCanUnlock;
        var list = new List<int>();
        for (int i = 0; i < 4; i++)
        {
            if (i < numberOfSlotCanUnlock)
            {
                // Re-rolls until the aircraft is not already used in an earlier slot. This needs
                // at least as many in-game aircraft as unlockable slots, or the loop never ends.
                do
                {
                    aircraftInSlots[i] = Singleton<AircraftHandler>.Instance.GetAircraftIndexThatUsingInGame()[Random.Range(0, Singleton<AircraftHandler>.Instance.GetAircraftIndexThatUsingInGame().Length)];
                } while (list.Contains(aircraftInSlots[i]));

                list.Add(aircraftInSlots[i]);
            }
            else
            {
                // -1 marks a slot the pilot rank does not unlock.
                aircraftInSlots[i] = -1;
            }
        }

    }

    public enum UserTypeCompareUser
    {
        Higher,
        Equal,
        Lower
    }
}
