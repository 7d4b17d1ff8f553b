/*
 * Runs two weekly simulated leaderboards, one for Bombarding and one for Protect. Each board holds
 * nineteen generated rivals and one entry for the player, and is persisted through SaveLoadHandler
 * under a per-mode key. Boards are loaded lazily by the property getters or by OpenLeaderboard;
 * InitLeaderboard then either starts a new week, paying medals through Reward first, or advances
 * rival scores for a new day with UpdateLeaderboardNextDay. The player's gains go through
 * UpdateBombardingUserScore and UpdateProtectUserScore, which keep a weekly total and a delta; the
 * delta sets how far rivals move at the next daily update. Medals won pile up in AchievementInfo
 * counters until ClaimReward turns them into gems and raises OnHasReward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using MoreMountains.Tools;
using UnityEngine;
public partial class FakeLeaderboardHandler : Singleton<FakeLeaderboardHandler>
{
    /// <summary>
    /// In-memory board for each mode, null until InitLeaderboard assigns it; the list getters and
    /// the score update methods load it on demand.
    /// </summary>
    FakeUserLeaderboardAndDate bombardingFakeLeaderboard;
    FakeUserLeaderboardAndDate protectFakeLeaderboard;

    private const string KEY_USER_BOMBARDING_SCORE = "KeyUserBombardingScore";
    private const string KEY_USER_PROTECT_SCORE = "KeyUserProtectScore";
    /// <summary>
    /// Formatted with the enum name of the mode, so each mode gets its own saved board, e.g.
    /// "FakeLeaderboard_Bombarding".
    /// </summary>
    private const string KEY_PRE_LEADERBOARD = "FakeLeaderboard_{0}";
    /// <summary>
    /// Same per-mode pattern, used for the AchievementInfo that holds the player's pending medal
    /// counts.
    /// </summary>
    private const string KEY_PRE_USER_LEADERBOARD_REWARD = "UserLeaderboardReward_{0}";
    /// <summary>
    /// Rivals per band: 5 from the band above, 9 from the player's band and 5 from the band below,
    /// plus the player, gives 20 entries. UpdateRealUserInfoToFakeLeaderboard and Reward index
    /// exactly the first 20 entries of a board.
    /// </summary>
    const int number_higher_user = 5;
    const int number_lower_user = 5;
    const int number_equal_user = 9;

    /// <summary>
    /// Gain used for rivals when the player scored nothing since the last daily update, or when the
    /// random override below fires.
    /// </summary>
    const int default_delta_bombarding_score = 20;
    const int default_delta_protect_score = 50;
    /// <summary>
    /// Compared with UnityEngine.Random.Range(0, 100), which returns 0..99; "&lt;= 20" matches 21
    /// of those 100 values, so the default replaces the player's delta about 21% of the time.
    /// </summary>
    const int percent_user_default = 20;


    /// <summary>
    /// Gems per medal; ClaimReward multiplies each of these by the matching pending medal count.
    /// </summary>
    public const int gem_reward_when_get_gold = 100;
    public const int gem_reward_when_get_silver = 75;
    public const int gem_reward_when_get_bronze = 50;

    /// <summary>
    /// The player's score for one mode: score is the weekly total and deltaScore is what was gained
    /// since the last daily update, which UpdateLeaderboardNextDay reads and resets to zero.
    /// </summary>
    public class UserLeaderboardScore
    {
        public int deltaScore;
        public int score;
        public UserLeaderboardScore()
        {
            deltaScore = 0;
            score = 0;
        }
    }

    private UserLeaderboardScore bombardingUserScore;
    private UserLeaderboardScore protectUserScore;
    /// <summary>
    /// Set whenever GetNewLeaderboard builds a board and cleared at the start of OpenLeaderboard;
    /// IsShowPopupOpenLeaderboard reports it.
    /// </summary>
    bool isCreateNewLeaderboard = false;

    /// <summary>
    /// Loading through InitLeaderboard can also replace the saved board if its week has ended or
    /// advance it if a day has passed.
    /// </summary>
    public List<FakeUserLeaderboardInfo> ListBombardingLeaderboard
    {
        get
        {
            if (bombardingFakeLeaderboard == null)
            {
                InitLeaderboard(LeaderboardKind.Bombarding);
            }
            return bombardingFakeLeaderboard.listLeaderboard;
        }
    }

    public List<FakeUserLeaderboardInfo> ListProtectLeaderboard
    {
        get
        {
            if (protectFakeLeaderboard == null)
            {
                InitLeaderboard(LeaderboardKind.Protect);
            }
            return protectFakeLeaderboard.listLeaderboard;
        }
    }

    private AchievementInfo bombardingAchievement;
    private AchievementInfo protectAchievement;

    /// <summary>
    /// Loads or creates the saved AchievementInfo on first access, so callers never see null for
    /// this mode.
    /// </summary>
    public AchievementInfo BombardingAchievement
    {
        get
        {
            if (bombardingAchievement == null)
            {
                InitDataRealUser(LeaderboardKind.Bombarding);
            }
            return bombardingAchievement;
        }
    }

    public AchievementInfo ProtectAchievement
    {
        get
        {
            if (protectAchievement == null)
            {
                InitDataRealUser(LeaderboardKind.Protect);
            }
            return protectAchievement;
        }
    }
    /// <summary>
    /// Starts as an empty handler so ClaimReward can invoke it when nothing has subscribed.
    /// </summary>
    public System.Action<List<Tuple<LeaderboardKind, LeaderboardMedal>>> OnHasReward = (a) =>
    {

    };
    #region Leaderboard func

    /// <summary>
    /// The popup flag is cleared first, so after this call it is true only if one of the
    /// InitLeaderboard calls below created a new board.
    /// </summary>
    public void OpenLeaderboard()
    {
        if (isCreateNewLeaderboard)
        {
            isCreateNewLeaderboard = false;
        }
        // Both modes are reloaded together, based only on the bombarding board's start date and
        // last update. This lets InitLeaderboard roll over or advance each board.
        if (bombardingFakeLeaderboard == null || (DateTime1945.Now.Subtract(bombardingFakeLeaderboard.startLeaderboardDate).TotalDays > 6) || DateTime1945.Now.Date.Subtract(bombardingFakeLeaderboard.lastTimeUpdate).TotalDays > 0)
        {
            InitLeaderboard(LeaderboardKind.Bombarding);
            InitLeaderboard(LeaderboardKind.Protect);
            InitDataRealUser(LeaderboardKind.Bombarding);
            InitDataRealUser(LeaderboardKind.Protect);

        }
    }

    /// <summary>
    /// Takes one of three paths: no saved board builds a new one; a board seven or more days past
    /// its start pays rewards and is replaced; a board last updated on an earlier day is advanced
    /// once. The result is sorted and stored in the field for the mode, while PvP results are
    /// dropped.
    /// </summary>
    private void InitLeaderboard(LeaderboardKind kind)
    {
        string keyPre = string.Format(KEY_PRE_LEADERBOARD, kind.ToString());
        FakeUserLeaderboardAndDate leaderboard = null;

        if (!SaveLoadHandler.Exist(keyPre))
        {
            leaderboard = GetNewLeaderboard(kind);
            SaveLoadHandler.Save(keyPre, leaderboard);
            leaderboard.SortLeaderboard();
        }
        else
        {
            leaderboard = SaveLoadHandler.Load<FakeUserLeaderboardAndDate>(keyPre);
            // Enum.GetNames(typeof(DayOfWeek)).Length is 7; with a start on a Monday, the check
            // fires on the following Monday, when the difference reaches 7.
            if (DateTime1945.Now.Date.Subtract(leaderboard.startLeaderboardDate).TotalDays >= Enum.GetNames(typeof(DayOfWeek)).Length)
            {
                // Sorting first makes Reward read final ranks rather than ranks from the last
                // save.
                leaderboard.SortLeaderboard();
                Reward(kind, leaderboard);
                // GetNewLeaderboard also resets and saves this mode's player score, so the new
                // week starts at zero.
                leaderboard = GetNewLeaderboard(kind);
                SaveLoadHandler.Save(keyPre, leaderboard);
            }

            else if (DateTime1945.Now.Date.Subtract(leaderboard.lastTimeUpdate).TotalDays > 0)
            {
                leaderboard = UpdateLeaderboardNextDay(leaderboard, kind);
                SaveLoadHandler.Save(keyPre, leaderboard);
            }
        }
        leaderboard.SortLeaderboard();
        // Both score objects are reloaded whatever kind is being initialised, so the fields match
        // what is saved.
        if (SaveLoadHandler.Exist(KEY_USER_BOMBARDING_SCORE))
        {
            bombardingUserScore = SaveLoadHandler.Load<UserLeaderboardScore>(KEY_USER_BOMBARDING_SCORE);
        }
        if (SaveLoadHandler.Exist(KEY_USER_PROTECT_SCORE))
        {
            protectUserScore = SaveLoadHandler.Load<UserLeaderboardScore>(KEY_USER_PROTECT_SCORE);
        }
        switch (kind)
        {
            case LeaderboardKind.PvP:
                break;
            case LeaderboardKind.Bombarding:
                bombardingFakeLeaderboard = leaderboard;
                break;
            case LeaderboardKind.Protect:
                protectFakeLeaderboard = leaderboard;
                break;
        }
    }

    /// <summary>
    /// Loads the player's AchievementInfo for the mode or creates, tags and saves an empty one;
    /// only Bombarding and Protect results are stored in a field.
    /// </summary>
    private void InitDataRealUser(LeaderboardKind kind)
    {
        string keyPre = string.Format(KEY_PRE_USER_LEADERBOARD_REWARD, kind.ToString());
        AchievementInfo data = null;
        if (!SaveLoadHandler.Exist(keyPre))
        {
            data = new AchievementInfo();
            data.leaderboardKind = kind;
            SaveLoadHandler.Save(keyPre, data);
        }
        else
        {
            data = SaveLoadHandler.Load<AchievementInfo>(keyPre);
        }

        switch (kind)
        {
            case LeaderboardKind.Bombarding:
                bombardingAchievement = data;
                break;
            case LeaderboardKind.Protect:
                protectAchievement = data;
                break;
        }
    }


    /// <summary>
    /// Builds a fresh weekly board starting on the Monday from StartOfWeek, with today as its last
    /// update. It resets the player's score for the mode, then fills the board with rivals from
    /// bands around the player's pilot rank and appends the player's own entry.
    /// </summary>
    public FakeUserLeaderboardAndDate GetNewLeaderboard(LeaderboardKind kind)
    {
        FakeUserLeaderboardAndDate ret = new FakeUserLeaderboardAndDate();
        ret.startLeaderboardDate = DateTime1945.Now.StartOfWeek(DayOfWeek.Monday);
        ret.lastTimeUpdate = DateTime1945.Now.Date;
        switch (kind)
        {
            case LeaderboardKind.Bombarding:
                bombardingUserScore = new UserLeaderboardScore();
                SaveLoadHandler.Save(KEY_USER_BOMBARDING_SCORE, bombardingUserScore);
                break;
            case LeaderboardKind.Protect:
                protectUserScore = new UserLeaderboardScore();
                SaveLoadHandler.Save(KEY_USER_PROTECT_SCORE, protectUserScore);
                break;
        }
        // Sheet rows are read by index 0..Count-1, each giving an inclusive pilot-rank range.
        int numberOfPilotRank = LeaderboardFakeDataSheet.GetDictionary().Count;
        int userPilotRank = UserInfoHandler.Instance.UserInfo.pilotRank;

        int currentPilotRank = 0;
        // The last row whose range contains the player's pilot rank wins; if none does, band 0 is
        // used.
        for (int i = 0; i < numberOfPilotRank; i++)
        {
            if (userPilotRank >= LeaderboardFakeDataSheet.Get(i).rankPilotMin &&
                userPilotRank <= LeaderboardFakeDataSheet.Get(i).rankPilotMax)
            {
                currentPilotRank = i;
            }
        }
        // Neighbouring bands are clamped to the sheet: with 4 rows and the player in row 3, higher
        // stays 3 and lower is 2; in row 0, lower stays 0.
        int higherRank = currentPilotRank >= (numberOfPilotRank - 1) ? currentPilotRank : currentPilotRank + 1;
        int lowerRank = currentPilotRank == 0 ? currentPilotRank : currentPilotRank - 1;
        for (int i = 0; i < number_higher_user; i++)
        {
            FakeUserLeaderboardInfo user = FakeLeaderboardWrapper.GetFakeUserLeaderboard(higherRank);
            user.typeCompare = FakeUserLeaderboardInfo.UserTypeCompareUser.Higher;
            ret.listLeaderboard.Add(user);
        }

        for (int i = 0; i < number_equal_user; i++)
        {
            FakeUserLeaderboardInfo user = FakeLeaderboardWrapper.GetFakeUserLeaderboard(currentPilotRank);
            user.typeCompare = FakeUserLeaderboardInfo.UserTypeCompareUser.Equal;
            ret.listLeaderboard.Add(user);
        }

        for (int i = 0; i < number_lower_user; i++)
        {
            FakeUserLeaderboardInfo user = FakeLeaderboardWrapper.GetFakeUserLeaderboard(lowerRank);
            user.typeCompare = FakeUserLeaderboardInfo.UserTypeCompareUser.Lower;
            ret.listLeaderboard.Add(user);
        }

        FakeUserLeaderboardInfo realUser = CreateFakeUserForRealUser();
        ret.listLeaderboard.Add(realUser);

        // Signals a new board for IsShowPopupOpenLeaderboard.
        isCreateNewLeaderboard = true;
        return ret;
    }

    /// <summary>
    /// True only once the campaign's highest level is at least 6 and a board has been created since
    /// the last OpenLeaderboard cleared the flag.
    /// </summary>
    public bool IsShowPopupOpenLeaderboard()
    {
        if (CampainLevelManager.Instance.HighestLevel < 6)
        {
            return false;
        }
        return isCreateNewLeaderboard;
    }

    /// <summary>
    /// Builds the player's entry; its achievement list holds the same AchievementInfo objects the
    /// properties return, not copies.
    /// </summary>
    public FakeUserLeaderboardInfo CreateFakeUserForRealUser()
    {
        FakeUserLeaderboardInfo ret = new FakeUserLeaderboardInfo();
        ret.name = UserInfoHandler.Instance.UserInfo.name;
        ret.pilotRank = UserInfoHandler.Instance.UserInfo.pilotRank;
        ret.isUser = true;
        ret.lstAchievenmentInfo = new List<AchievementInfo>();
        ret.lstAchievenmentInfo.Add(BombardingAchievement);
        ret.lstAchievenmentInfo.Add(ProtectAchievement);
        return ret;
    }

    /// <summary>
    /// Copies the player's current name, pilot rank, avatar, achievements and slot loadout into the
    /// player's entry among the first 20 of the chosen board.
    /// </summary>
    public void UpdateRealUserInfoToFakeLeaderboard(LeaderboardKind kind)
    {
        switch (kind)
        {
            case LeaderboardKind.Bombarding:
                for (int i = 0; i < 20; i++)
                {
                    if (ListBombardingLeaderboard[i].isUser)
                    {
                        ListBombardingLeaderboard[i].name = UserInfoHandler.Instance.UserInfo.name;
                        ListBombardingLeaderboard[i].pilotRank = UserInfoHandler.Instance.UserInfo.pilotRank;
                        ListBombardingLeaderboard[i].avatarIndex = UserInfoHandler.Instance.UserInfo.idAvatar;
                        ListBombardingLeaderboard[i].lstAchievenmentInfo = new List<AchievementInfo>();
                        ListBombardingLeaderboard[i].lstAchievenmentInfo.Add(BombardingAchievement);
                        ListBombardingLeaderboard[i].lstAchievenmentInfo.Add(ProtectAchievement);
                        // Four slots are always written; a slot that is locked or holds no
                        // aircraft is stored as -1.
                        ListBombardingLeaderboard[i].aircraftInSlots = new int[4];
                        for (int j = 0; j < 4; j++)
                        {
                            if (j < SlotHandler.Instance.GetNumberOfUnlockedSlot())
                            {
                                if (SlotHandler.Instance.GetSlot(j).aircraftHolding.HasValue)
                                {
                                    ListBombardingLeaderboard[i].aircraftInSlots[j] = (int) SlotHandler.Instance.GetSlot(j).aircraftHolding.Value;
                                }
                                else
                                {
                                    ListBombardingLeaderboard[i].aircraftInSlots[j] = -1;
                                }

                            }
                            else
                            {
                                ListBombardingLeaderboard[i].aircraftInSlots[j] = -1;
                            }
                        }
                    }
                }
                break;
            case LeaderboardKind.Protect:
                for (int i = 0; i < 20; i++)
                {
                    if (ListProtectLeaderboard[i].isUser)
                    {
                        ListProtectLeaderboard[i].name = UserInfoHandler.Instance.UserInfo.name;
                        ListProtectLeaderboard[i].pilotRank = UserInfoHandler.Instance.UserInfo.pilotRank;
                        ListProtectLeaderboard[i].avatarIndex = UserInfoHandler.Instance.UserInfo.idAvatar;
                        ListProtectLeaderboard[i].lstAchievenmentInfo = new List<AchievementInfo>();
                        ListProtectLeaderboard[i].lstAchievenmentInfo.Add(BombardingAchievement);
                        ListProtectLeaderboard[i].lstAchievenmentInfo.Add(ProtectAchievement);
                        ListProtectLeaderboard[i].aircraftInSlots = new int[4];
                        for (int j = 0; j < 4; j++)
                        {
                            if (j < SlotHandler.Instance.GetNumberOfUnlockedSlot())
                            {
                                if (SlotHandler.Instance.GetSlot(j).aircraftHolding.HasValue)
                                {
                                    ListProtectLeaderboard[i].aircraftInSlots[j] = (int)SlotHandler.Instance.GetSlot(j).aircraftHolding.Value;
                                }
                                else
                                {
                                    ListProtectLeaderboard[i].aircraftInSlots[j] = -1;
                                }
                            }
                            else
                            {
                                ListProtectLeaderboard[i].aircraftInSlots[j] = -1;
                            }
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Builds the next day's board: the saved player delta is taken and reset to zero, a single
    /// gain value is chosen for the whole board, and every rival's score rises by that gain times a
    /// random bonus. The player's entry is carried over unchanged, and the start date is kept.
    /// </summary>
    public FakeUserLeaderboardAndDate UpdateLeaderboardNextDay(FakeUserLeaderboardAndDate oldLeaderboard, LeaderboardKind kind)
    {
        int deltaScore = 0;
        UserLeaderboardScore userScore = null;
        switch (kind)
        {
            case LeaderboardKind.Bombarding:
                // The delta is cleared and saved right away, so gains made after this point count
                // toward the next daily update.
                userScore = SaveLoadHandler.Load<UserLeaderboardScore>(KEY_USER_BOMBARDING_SCORE);
                deltaScore = userScore.deltaScore;
                userScore.deltaScore = 0;
                SaveLoadHandler.Save(KEY_USER_BOMBARDING_SCORE, userScore);
                break;
            case LeaderboardKind.Protect:
                userScore = SaveLoadHandler.Load<UserLeaderboardScore>(KEY_USER_PROTECT_SCORE);
                deltaScore = userScore.deltaScore;
                userScore.deltaScore = 0;
                SaveLoadHandler.Save(KEY_USER_PROTECT_SCORE, userScore);
                break;
        }

        FakeUserLeaderboardAndDate ret = new FakeUserLeaderboardAndDate();
        ret.startLeaderboardDate = oldLeaderboard.startLeaderboardDate;
        ret.lastTimeUpdate = DateTime1945.Now.Date;
        switch (kind)
        {
            case LeaderboardKind.Bombarding:
                // Example: a player who scored 300 since the last update gives rivals a base of
                // 300, except in about 21% of updates where the base drops to 20; a player who
                // scored 0 always gives 20.
                if (deltaScore == 0)
                {
                    deltaScore = default_delta_bombarding_score;
                }
                else
                {
                    if (UnityEngine.Random.Range(0, 100) <= percent_user_default)
                    {
                        deltaScore = default_delta_bombarding_score;
                    }
                }
                break;
            case LeaderboardKind.Protect:
                if (deltaScore == 0)
                {
                    deltaScore = default_delta_protect_score;
                }
                else
                {
                    if (UnityEngine.Random.Range(0, 100) <= percent_user_default)
                    {
                        deltaScore = default_delta_protect_score;
                    }
                }
                break;
        }

        // Turns DayOfWeek, where Sunday is 0, into a Monday-first index: Monday 1 becomes 0, and
        // Sunday 0 becomes -1 and is mapped to 6.
        int dayOfWeek = (int) DateTime1945.Now.DayOfWeek - 1 < 0 ? 6 : (int) DateTime1945.Now.DayOfWeek - 1;
        int numberOfUser = oldLeaderboard.listLeaderboard.Count;
        for (int i = 0; i < numberOfUser; i++)
        {
            if (oldLeaderboard.listLeaderboard[i].isUser == false)
            {
                oldLeaderboard.listLeaderboard[i].score = GetNewScore(oldLeaderboard.listLeaderboard[i], dayOfWeek, deltaScore);
            }
            // The entry objects themselves move to the new board; only the container is new.
            ret.listLeaderboard.Add(oldLeaderboard.listLeaderboard[i]);
        }
        return ret;
    }

    /// <summary>
    /// Picks a bonus multiplier by roulette over the sheet's probability column for the rival's
    /// band and weekday. It adds deltaScore times that bonus to the rival's score and returns the
    /// new total.
    /// </summary>
    private int GetNewScore(FakeUserLeaderboardInfo userInfo, int dayOfWeek, int deltaScore)
    {
        float bonusScore = 0;
        // Values from 0 to 0.9999 are compared with the running sum, so the rows' probabilities
        // for a day are expected to add up to about 1; if the sum never reaches the value, the
        // bonus stays 0.
        float randomNumber = UnityEngine.Random.Range(0f, 0.9999f);
        int itemNumber = LeaderboardFakeSystemSheet.GetDictionary().Count;
        float accum = 0;
        switch (userInfo.typeCompare)
        {
            case FakeUserLeaderboardInfo.UserTypeCompareUser.Higher:
                for (int i = 0; i < itemNumber; i++)
                {
                    // Example: a column of 0.5, 0.3 and 0.2 with a random value of 0.65 skips row
                    // 0 (sum 0.5) and takes row 1 (sum 0.8).
                    accum += LeaderboardFakeSystemSheet.Get(i).typeHigher[dayOfWeek];
                    if (accum >= randomNumber)
                    {
                        bonusScore = LeaderboardFakeSystemSheet.Get(i).bonusScore;
                        break;
                    }
                }
                break;
            case FakeUserLeaderboardInfo.UserTypeCompareUser.Equal:

                for (int i = 0; i < itemNumber; i++)
                {
                    accum += LeaderboardFakeSystemSheet.Get(i).typeEqual[dayOfWeek];
                    if (accum >= randomNumber)
                    {
                        bonusScore = LeaderboardFakeSystemSheet.Get(i).bonusScore;
                        break;
                    }
                }
                break;
            case FakeUserLeaderboardInfo.UserTypeCompareUser.Lower:
                for (int i = 0; i < itemNumber; i++)
                {
                    accum += LeaderboardFakeSystemSheet.Get(i).typeEqual[dayOfWeek];
                    if (accum >= randomNumber)
                    {
                        bonusScore = LeaderboardFakeSystemSheet.Get(i).bonusScore;
                        break;
                    }
                }
                break;
        }
        // Updates the entry in place as well as returning it, and truncates the gain: 20 × 0.33 =
        // 6.6 adds 6.
        return userInfo.score += (int)(deltaScore * bonusScore);
    }

    /// <summary>
    /// Loads the board if needed and rolls it over if its week has ended, so the gain lands in the
    /// current week. It then adds the amount to both the total and the daily delta, mirrors the
    /// total into the player's entry, re-sorts, and saves both the board and the score.
    /// </summary>
    public void UpdateBombardingUserScore(int amount)
    {
        if (bombardingFakeLeaderboard == null)
        {
            InitLeaderboard(LeaderboardKind.Bombarding);
            InitDataRealUser(LeaderboardKind.Bombarding);
        }
        CheckNewLeaderboardStart(LeaderboardKind.Bombarding);
        bombardingUserScore.score += amount;
        bombardingUserScore.deltaScore += amount;

        for (int i = 0; i < ListBombardingLeaderboard.Count; i++)
        {
            if (ListBombardingLeaderboard[i].isUser)
            {
                ListBombardingLeaderboard[i].UpdateScore(bombardingUserScore.score);
                break;
            }
        }
        bombardingFakeLeaderboard.SortLeaderboard();
        SaveLeaderboard(LeaderboardKind.Bombarding);
        SaveLoadHandler.Save(KEY_USER_BOMBARDING_SCORE, bombardingUserScore);
    }

    /// <summary>
    /// Same sequence as the Bombarding version, applied to the Protect board and score.
    /// </summary>
    public void UpdateProtectUserScore(int amount)
    {
        if (protectFakeLeaderboard == null)
        {
            InitLeaderboard(LeaderboardKind.Protect);
            InitDataRealUser(LeaderboardKind.Protect);
        }
        CheckNewLeaderboardStart(LeaderboardKind.Protect);
        protectUserScore.score += amount;
        protectUserScore.deltaScore += amount;

        for (int i = 0; i < ListProtectLeaderboard.Count; i++)
        {
            if (ListProtectLeaderboard[i].isUser)
            {
                ListProtectLeaderboard[i].UpdateScore(protectUserScore.score);
                break;
            }
        }
        protectFakeLeaderboard.SortLeaderboard();
        SaveLeaderboard(LeaderboardKind.Protect);
        SaveLoadHandler.Save(KEY_USER_PROTECT_SCORE, protectUserScore);
    }
    /// <summary>
    /// Replaces a board whose week has ended after rewarding the player's final rank. Unlike
    /// InitLeaderboard it compares the current time, not the date, and leaves saving to the caller,
    /// which calls SaveLeaderboard right after.
    /// </summary>
    private void CheckNewLeaderboardStart(LeaderboardKind kind)
    {
        switch (kind)
        {
            case LeaderboardKind.Bombarding:
                if (DateTime1945.Now.Subtract(bombardingFakeLeaderboard.startLeaderboardDate).TotalDays >= Enum.GetNames(typeof(DayOfWeek)).Length)
                {
                    bombardingFakeLeaderboard.SortLeaderboard();
                    Reward(kind, bombardingFakeLeaderboard);
                    bombardingFakeLeaderboard = GetNewLeaderboard(kind);
                }
                break;
            case LeaderboardKind.Protect:
                if (DateTime1945.Now.Subtract(protectFakeLeaderboard.startLeaderboardDate).TotalDays >= Enum.GetNames(typeof(DayOfWeek)).Length)
                {
                    protectFakeLeaderboard.SortLeaderboard();
                    Reward(kind, protectFakeLeaderboard);
                    protectFakeLeaderboard = GetNewLeaderboard(kind);
                }
                break;
        }
    }

    /// <summary>
    /// Writes the in-memory board for the mode under its per-mode key.
    /// </summary>
    private void SaveLeaderboard(LeaderboardKind kind)
    {
        string keyPre = string.Format(KEY_PRE_LEADERBOARD, kind.ToString());
        switch (kind)
        {
            case LeaderboardKind.Bombarding:
                SaveLoadHandler.Save(keyPre, bombardingFakeLeaderboard);
                break;
            case LeaderboardKind.Protect:
                SaveLoadHandler.Save(keyPre, protectFakeLeaderboard);
                break;
        }
    }

    /// <summary>
    /// Counts a pending medal when the player's entry in the first 20 has a rank no greater than
    /// the number of LeaderboardMedal names. The rank is matched against UserRankSTT values to pick
    /// gold, silver or bronze, and the updated counts are saved.
    /// </summary>
    private void Reward(LeaderboardKind kind, FakeUserLeaderboardAndDate fakeLeaderboard)
    {
        string keyPre = string.Format(KEY_PRE_USER_LEADERBOARD_REWARD, kind.ToString());
        int achievementNumber = Enum.GetNames(typeof(LeaderboardMedal)).Length;
        switch (kind)
        {
            case LeaderboardKind.Bombarding:
                for (int i = 0; i < 20; i++)
                {
                    if (fakeLeaderboard.listLeaderboard[i].isUser && fakeLeaderboard.listLeaderboard[i].leaderboardRank <= achievementNumber)
                    {
                        switch (fakeLeaderboard.listLeaderboard[i].leaderboardRank)
                        {
                            case (int) UserRankSTT.First:
                                BombardingAchievement.tempNumberOfGoldAchievement++;
                                break;
                            case (int) UserRankSTT.Second:
                                BombardingAchievement.tempNumberOfSilverAchievement++;
                                break;
                            case (int) UserRankSTT.Third:
                                BombardingAchievement.tempNumberOfBronzeAchievement++;
                                break;
                        }
                    }
                }
                SaveLoadHandler.Save(keyPre, BombardingAchievement);
                break;
            case LeaderboardKind.Protect:
                for (int i = 0; i < 20; i++)
                {
                    if (fakeLeaderboard.listLeaderboard[i].isUser && fakeLeaderboard.listLeaderboard[i].leaderboardRank <= achievementNumber)
                    {
                        switch (fakeLeaderboard.listLeaderboard[i].leaderboardRank)
                        {
                            case (int) UserRankSTT.First:
                                ProtectAchievement.tempNumberOfGoldAchievement++;
                                break;
                            case (int) UserRankSTT.Second:
                                ProtectAchievement.tempNumberOfSilverAchievement++;
                                break;
                            case (int) UserRankSTT.Third:
                                ProtectAchievement.tempNumberOfBronzeAchievement++;
                                break;
                        }
                    }
                }
                SaveLoadHandler.Save(keyPre, ProtectAchievement);
                break;
        }
    }

    /// <summary>
    /// Returns the player's rank and movement state, or null if the board has no entry flagged as
    /// the player.
    /// </summary>
    public Tuple<int, RankMovementState> GetRankOfUserInLeaderboard(LeaderboardKind kind)
    {
        Tuple<int, RankMovementState> rank = null;
        switch (kind)
        {
            case LeaderboardKind.Bombarding:
                for (int i = 0; i < ListBombardingLeaderboard.Count; i++)
                {
                    if (ListBombardingLeaderboard[i].isUser)
                    {
                        rank = new Tuple<int, RankMovementState>(ListBombardingLeaderboard[i].leaderboardRank, ListBombardingLeaderboard[i].rankState);
                    }
                }
                break;
            case LeaderboardKind.Protect:
                for (int i = 0; i < ListProtectLeaderboard.Count; i++)
                {
                    if (ListProtectLeaderboard[i].isUser)
                    {
                        rank = new Tuple<int, RankMovementState>(ListProtectLeaderboard[i].leaderboardRank, ListProtectLeaderboard[i].rankState);
                    }
                }
                break;
        }
        return rank;
    }

    /// <summary>
    /// Reads the Bombarding field directly rather than the property, so that board must already be
    /// loaded; the week ends seven days after its Monday start.
    /// </summary>
    public DateTime GetEndDate()
    {
        return bombardingFakeLeaderboard.startLeaderboardDate.AddDays(7);
    }

    /// <summary>
    /// Pays gems for every pending medal in both modes; e.g. one gold and two bronze give 100 + 2 ×
    /// 50 = 200. Only the best medal of each mode goes into the list sent to OnHasReward, and both
    /// achievement records are saved before the event fires.
    /// </summary>
    public void ClaimReward()
    {
        List<Tuple<LeaderboardKind, LeaderboardMedal>> achievementList = new List<Tuple<LeaderboardKind, LeaderboardMedal>>();
        GameUnitWrapper.Instance.AddGem(gem_reward_when_get_gold * BombardingAchievement.tempNumberOfGoldAchievement);
        GameUnitWrapper.Instance.AddGem(gem_reward_when_get_silver * BombardingAchievement.tempNumberOfSilverAchievement);
        GameUnitWrapper.Instance.AddGem(gem_reward_when_get_bronze * BombardingAchievement.tempNumberOfBronzeAchievement);
        if (BombardingAchievement.tempNumberOfGoldAchievement > 0)
        {
            achievementList.Add(new Tuple<LeaderboardKind, LeaderboardMedal>(LeaderboardKind.Bombarding, LeaderboardMedal.Gold));
        } else if (BombardingAchievement.tempNumberOfSilverAchievement > 0)
        {
            achievementList.Add(new Tuple<LeaderboardKind, LeaderboardMedal>(LeaderboardKind.Bombarding, LeaderboardMedal.Silver));
        }
        else if (BombardingAchievement.tempNumberOfBronzeAchievement > 0)
        {
            achievementList.Add(new Tuple<LeaderboardKind, LeaderboardMedal>(LeaderboardKind.Bombarding, LeaderboardMedal.Bronze));
        }
        // The gem amounts and medal list above are read before AchievementInfo.ClaimReward runs
        // for this mode.
        BombardingAchievement.ClaimReward();

        GameUnitWrapper.Instance.AddGem(gem_reward_when_get_gold * ProtectAchievement.tempNumberOfGoldAchievement);
        GameUnitWrapper.Instance.AddGem(gem_reward_when_get_silver * ProtectAchievement.tempNumberOfSilverAchievement);
        GameUnitWrapper.Instance.AddGem(gem_reward_when_get_bronze * ProtectAchievement.tempNumberOfBronzeAchievement);
        if (ProtectAchievement.tempNumberOfGoldAchievement > 0)
        {
            achievementList.Add(new Tuple<LeaderboardKind, LeaderboardMedal>(LeaderboardKind.Protect, LeaderboardMedal.Gold));
        }
        else if (ProtectAchievement.tempNumberOfSilverAchievement > 0)
        {
            achievementList.Add(new Tuple<LeaderboardKind, LeaderboardMedal>(LeaderboardKind.Protect, LeaderboardMedal.Silver));
        }
        else if (ProtectAchievement.tempNumberOfBronzeAchievement > 0)
        {
            achievementList.Add(new Tuple<LeaderboardKind, LeaderboardMedal>(LeaderboardKind.Protect, LeaderboardMedal.Bronze));
        }
        ProtectAchievement.ClaimReward();


        SaveUserLeaderboardAchievement();
        OnHasReward(achievementList);
    }
    private void SaveUserLeaderboardAchievement()
    {
        string keyPreReward = string.Format(KEY_PRE_USER_LEADERBOARD_REWARD, LeaderboardKind.Bombarding.ToString());
        SaveLoadHandler.Save(keyPreReward, BombardingAchievement);

        string keyPreReward2 = string.Format(KEY_PRE_USER_LEADERBOARD_REWARD, LeaderboardKind.Protect.ToString());
        SaveLoadHandler.Save(keyPreReward2, ProtectAchievement);
    }
    #endregion
}
/// <summary>
/// Creates one rival from a random row of the fake-user sheet, with a random avatar index and a
/// pilot rank drawn from the given band.
/// </summary>
public class FakeLeaderboardWrapper
{
    public static FakeUserLeaderboardInfo GetFakeUserLeaderboard(int type)
    {
        FakeUserLeaderboardInfo userInfo = new FakeUserLeaderboardInfo();


        int indexSheet = UnityEngine.Random.Range(0, LeaderboardFakeUserDataSheet.GetDictionary().Count);
        userInfo.name = LeaderboardFakeUserDataSheet.Get(indexSheet).name;
        userInfo.sex = LeaderboardFakeUserDataSheet.Get(indexSheet).sex;
        userInfo.country = LeaderboardFakeUserDataSheet.Get(indexSheet).country;
        userInfo.avatarIndex =
            UnityEngine.Random.Range(0, ResourceChapter.Instance.spriteAvatarPilots.Length);

        // Integer Random.Range excludes its upper bound, so the +1 keeps rankPilotMax possible.
        userInfo.pilotRank = UnityEngine.Random.Range(LeaderboardFakeDataSheet.Get(type).rankPilotMin, LeaderboardFakeDataSheet.Get(type).rankPilotMax + 1);
        // Rivals start the week between 0 and 49 points.
        userInfo.score = UnityEngine.Random.Range(0, 50);
        userInfo.isUser = false;
        userInfo.FakeAchievementInfo();
        return userInfo;
    }
}
/// <summary>
/// The saved form of one board: the Monday its week began, the date of its last daily advance, and
/// its entries.
/// </summary>
public class FakeUserLeaderboardAndDate
{
    public DateTime startLeaderboardDate;
    public DateTime lastTimeUpdate;
    public List<FakeUserLeaderboardInfo> listLeaderboard;

    public FakeUserLeaderboardAndDate()
    {
        listLeaderboard = new List<FakeUserLeaderboardInfo>();
    }

    /// <summary>
    /// Re-sorts entries by score from highest to lowest, then assigns ranks, with tied scores
    /// sharing the rank of the entry above. Each entry also gets a movement state and offset by
    /// comparing its new rank with the one it held before this sort.
    /// </summary>
    public void SortLeaderboard()
    {
        int numberOfUser = listLeaderboard.Count;
        // A stable ascending sort is reversed, so entries with equal scores end up in the reverse
        // of their earlier relative order.
        listLeaderboard = listLeaderboard.OrderBy(x => x.score).Reverse().ToList();
        int previousRank = -1;
        for (int i = 0; i < numberOfUser; i++)
        {
            if (listLeaderboard[i].leaderboardRank == 0)
            {
                // An entry that has never been ranked gets a random earlier rank from 1 to 20, so
                // new entries show movement.
                listLeaderboard[i].leaderboardRank = UnityEngine.Random.Range(1, 21);
            }

            previousRank = listLeaderboard[i].leaderboardRank;

            // Example: scores 90, 90 and 70 give ranks 1, 1 and 3.
            if (i > 0 && listLeaderboard[i].score == listLeaderboard[i - 1].score)
            {
                listLeaderboard[i].leaderboardRank = listLeaderboard[i - 1].leaderboardRank;
            }
            else
            {
                listLeaderboard[i].leaderboardRank = i + 1;
            }
            // Example: an entry that was 5th and is now 2nd gets offset 3 and state Up; a larger
            // rank number means Down.
            listLeaderboard[i].offset = Mathf.Abs(listLeaderboard[i].leaderboardRank - previousRank);
            if (previousRank < listLeaderboard[i].leaderboardRank)
            {
                listLeaderboard[i].rankState = RankMovementState.Down;
            }
            else if (previousRank > listLeaderboard[i].leaderboardRank)
            {
                listLeaderboard[i].rankState = RankMovementState.Up;
            }
            else
            {
                listLeaderboard[i].rankState = RankMovementState.Unchanged;
            }
        }
    }
}
