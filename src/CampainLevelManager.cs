/*
 * Singleton that owns the 40 campaign levels and 4 chapters. Each one is loaded from
 * SaveLoadHandler under the keys LevelInfo_i and ChapterInfo_i, or created and saved when no save
 * exists. Levels must load before chapters, because chapter loading links levels to chapters and
 * derives highestChapter from highestLevel. CompleteLevel is the main write path: it pays the
 * reward, records stars, moves currentLevel ahead, unlocks the next level and chapter, and saves
 * the levels that changed. Static events tell listeners about chapter switches, chapter unlocks,
 * difficulty choices and refused plays.
 */
using MoreMountains.Tools;
using System;
using UnityEngine;

public class CampainLevelManager : Singleton<CampainLevelManager>
{
    /// <summary>
    /// Indexed by global level number 0 to 39. A null value means nothing is loaded yet, and the
    /// getters then call InitData lazily.
    /// </summary>
    public CampainLevel[] totalNormalLevel;
    public CampainChapter[] totalChapter;
    public int totalNumberOfLevel;
    public int totalNumberOfChapter;
    int currentLevel = 0;
    int currentChapter = 0;
    int highestChapter = 0;
    /// <summary>
    /// -1 means no unlocked level has been seen yet. LoadLevelInfo raises it, and UnlockLevel
    /// advances it one step at a time.
    /// </summary>
    int highestLevel = -1;
    public static event Action<int> OnSwitchChapter = delegate { };

    public static event Action<int> OnUnlockNewChapter = delegate { };

    /// <summary>
    /// This is a plain delegate with no empty default, so it can be null. ChooseDifficult checks
    /// for that, while the events above can be invoked without a check.
    /// </summary>
    public static Action<CampainLevel, LevelRewardInfo> OnChooseDifficult;

    public static event Action<string> OnPlayGameFailed = delegate { };

    /// <summary>
    /// Set to true after a normal-level win, and to false after a special-level win or any loss.
    /// </summary>
    public static bool flagCompleteCampainLevel = false;

    public LevelRewardInfo rewardToShow;
    public DifficultKind CurrentDifficult;

    /// <summary>
    /// Loads only when no getter has already triggered InitData.
    /// </summary>
    void Start()
    {
        if (totalNormalLevel == null)
        {
            InitData();
        }
    }

    /// <summary>
    /// LoadLevelInfo has to run before LoadChapterInfo, which reads highestLevel and the level
    /// array. The player then starts at the furthest unlocked level.
    /// </summary>
    void InitData()
    {
        totalNumberOfLevel = 40;
        totalNormalLevel = new CampainLevel[totalNumberOfLevel];

        totalNumberOfChapter = 4;
        totalChapter = new CampainChapter[totalNumberOfChapter];

        LoadLevelInfo();
        LoadChapterInfo();

        currentLevel = highestLevel;
        currentChapter = highestChapter;
    }

    #region Get Set
    public int CurrentLevel
    {
        get
        {
            return currentLevel;
        }
    }

    public int CurrentChapter
    {
        get
        {
            return currentChapter;
        }
    }

    public int HighestLevel
    {
        get
        {
            return highestLevel;
        }
    }

    public int HighestChapter
    {
        get
        {
            return highestChapter;
        }
    }

    public void OpenLevel(int level, int chapter)
    {
        // level here is an index within the chapter. The chapter list turns it into the global
        // level number.
        currentLevel = totalChapter[chapter].listLevelInChapter[level].number;
        currentChapter = chapter;
        PersistentSingleton<GameStatistic>.Instance.currentlevel = currentLevel;
        // Preselects the highest difficulty the level has unlocked.
        ChooseDifficult(totalNormalLevel[currentLevel].HighestDifficult());
    }

    public void OpenLevel(int level)
    {
        currentLevel = level;
        currentChapter = totalNormalLevel[currentLevel].chapterNumber;
        PersistentSingleton<GameStatistic>.Instance.currentlevel = currentLevel;
        ChooseDifficult(totalNormalLevel[currentLevel].HighestDifficult());
    }

    public void ChooseDifficult(DifficultKind difficult)
    {
        CurrentDifficult = difficult;
        if (OnChooseDifficult == null)
            return;
        // Sends the level object and its reward for the chosen difficulty to the listener.
        OnChooseDifficult(GetLevelInfo(currentLevel, difficult).Item1, GetLevelInfo(currentLevel, difficult).Item2);
    }

    /// <summary>
    /// The checks run in order: level locked, difficulty above HighestDifficult, then energy, which
    /// is skipped during the premium subscription. The first failing check raises OnPlayGameFailed
    /// with a reason key and returns false.
    /// </summary>
    public bool CheckCanPlayLevel(int level, DifficultKind difficult)
    {
        if (totalNormalLevel[level].state == LevelStateData.Locking)
        {
            OnPlayGameFailed("NotUnlockLevel");
            return false;
        }

        if (totalNormalLevel[level].HighestDifficult() < difficult)
        {
            OnPlayGameFailed("NotUnlockDifficult");
            return false;
        }

        if (!SubscriptionOfferWrapper.IsInSubscription("PremiumStatusSubscription") && GameUnitWrapper.Instance.Energy < EnergyWrapper.GetEnergyToPlay(level, difficult))
        {
            OnPlayGameFailed("NotEnoughEnergy");
            return false;
        }

        return true;
    }
    #endregion

    #region Level
    /// <summary>
    /// highestLevel ends up as the last level saved as Unlocked. If a passed level comes later,
    /// highestLevel becomes the level after it, capped at 39. Example: levels 0 to 4 passed with
    /// none marked Unlocked gives highestLevel 5.
    /// </summary>
    void LoadLevelInfo()
    {
        string key;
        int lastPassedLevel = 0;
        for (int i = 0; i < totalNumberOfLevel; i++)
        {
            key = string.Format("LevelInfo_{0}", i);
            // The placeholder keeps the array slot non-null while CreateNewLevel reads its state.
            totalNormalLevel[i] = new CampainLevel();
            if (SaveLoadHandler.Exist(key))
            {
                totalNormalLevel[i] = SaveLoadHandler.Load<CampainLevel>(key);
            }
            else
            {
                totalNormalLevel[i] = CreateNewLevel(i);
                SaveLoadHandler.Save<CampainLevel>(key, totalNormalLevel[i]);
            }

            if (totalNormalLevel[i].state == LevelStateData.Unlocked)
            {
                highestLevel = i;
            }
            
            if(totalNormalLevel[i].state == LevelStateData.Passed)
            {
                lastPassedLevel = i;
            }

        }

        if(highestLevel < lastPassedLevel)
        {
            if(lastPassedLevel >= 39)
            {
                highestLevel = 39;
            }
            else
            {
                highestLevel = lastPassedLevel + 1;
            }
        }


        //update for firebase
        SaveLoadHandler.Save("FirebaseMaxLevel", highestLevel + 1);
        // Both the saved value and the logger value are 1-based, which is why 1 is added.
        FalconFirebaseLogger.MaxLevel = highestLevel + 1;
    }

    /// <summary>
    /// levelNumber is 0-based, but the reward table is queried with levelNumber + 1.
    /// </summary>
    public Tuple<CampainLevel, LevelRewardInfo> GetLevelInfo(int levelNumber, DifficultKind difficult)
    {
        if (totalNormalLevel == null)
        {
            InitData();
        }
        Tuple<CampainLevel, LevelRewardInfo> result = new Tuple<CampainLevel, LevelRewardInfo>(totalNormalLevel[levelNumber], LevelRewardWrapper.GetCampainLevelReward(levelNumber + 1, difficult));

        return result;
    }

    public Tuple<CampainLevel, LevelRewardInfo> GetLevelInfo(int chapter, int levelNumberInChapter, DifficultKind difficult)
    {
        if (totalNormalLevel == null)
        {
            InitData();
        }
        // Turns the chapter-local index into the global level number before looking up the reward.
        int levelNumber = totalChapter[chapter].listLevelInChapter[levelNumberInChapter].number;
        Tuple<CampainLevel, LevelRewardInfo> result = new Tuple<CampainLevel, LevelRewardInfo>(totalNormalLevel[levelNumber], LevelRewardWrapper.GetCampainLevelReward(levelNumber + 1, difficult));

        return result;
    }

    /// <summary>
    /// Only level 0 starts unlocked. It also becomes the current level, which is saved under
    /// CurrentLevel. Any other new level is unlocked only if its placeholder slot already reads
    /// Passed.
    /// </summary>
    CampainLevel CreateNewLevel(int levelNumber)
    {
        CampainLevel result = new CampainLevel();
        result.Init(levelNumber);
        if (levelNumber == 0)
        {
            result.UnlockLevel();

            currentLevel = result.number;
            SaveLoadHandler.Save<int>("CurrentLevel", currentLevel);
        }
        else if (totalNormalLevel[levelNumber].state == LevelStateData.Passed)
        {
            result.UnlockLevel();
        }
        return result;
    }
    #endregion

    #region Chapter
    public CampainChapter GetCampainChapter(int numberOfChapter)
    {
        if (totalChapter == null)
        {
            InitData();
        }
        return totalChapter[numberOfChapter];
    }

    #region Sort Level
    /// <summary>
    /// For a normal level, the reward is computed before the level records the win, so
    /// IsRewardClaimed sees the stars from before this play. Special levels only clear the
    /// completion flag.
    /// </summary>
    public void CompleteLevel(LevelKind kind, DifficultKind difficult, int numberOfLevel)
    {
        switch (kind)
        {
            case LevelKind.CampainNormal:
                {
                    rewardToShow = SetRewardWhenLevelEnd(difficult, numberOfLevel);
                    ClaimReward(rewardToShow);

                    totalNormalLevel[numberOfLevel].CompleteLevel(difficult);
                    // At the last level (39), currentLevel is left unchanged, so UnlockLevel finds
                    // no new level.
                    if (numberOfLevel < 39)
                    {
                        currentLevel = numberOfLevel + 1;
                    }
                    UnlockLevel();
                    CheckOpenNewChapter();
                    SaveLevel(kind, numberOfLevel);
                    // The next level is saved as well, because UnlockLevel may have just changed
                    // its state.
                    if ((numberOfLevel + 1) <= 39)
                    {
                        SaveLevel(kind, (numberOfLevel + 1));
                    }
                    flagCompleteCampainLevel = true;
                    break;
                }
            case LevelKind.CampainSpecial:
                {
                    flagCompleteCampainLevel = false;

                    break;
                }
        }
    }

    public void Lose(LevelKind kind, DifficultKind difficult, int numberOfLevel)
    {
        // A loss pays only the money collected during the run.
        rewardToShow = GetExtraLevelReward();
        ClaimReward(rewardToShow);

        flagCompleteCampainLevel = false;
    }

    void UnlockLevel()
    {
        // This guard is reached only if currentLevel is 40 or more. In that case no unlock or
        // equipment grant happens.
        if (currentLevel >= 40)
            return;

        // highestLevel grows by exactly one. Example: highest 4 and a win on level 4 sets current
        // to 5, so level 5 is unlocked and becomes the highest.
        if (currentLevel > highestLevel)
        {
            highestLevel++;
            totalNormalLevel[highestLevel].UnlockLevel();
            CheckUnlockNewChapter();

            //update for firebase
            SaveLoadHandler.Save("FirebaseMaxLevel", highestLevel + 1);
            FalconFirebaseLogger.MaxLevel = highestLevel + 1;
        }
        // Once the second level is unlocked (highestLevel 1 or more), the P47Thunderbolt wingman
        // and GrummanF3F aircraft are marked as bought if they are not already.
        if (highestLevel+1 > 1)
        {
            if (Singleton<WingmanHandler>.Instance.GetWingmanInfo(WingmanKind.P47Thunderbolt).state != EquipmentState.Bought)
                Singleton<WingmanHandler>.Instance.GetWingmanInfo(WingmanKind.P47Thunderbolt).SetState(EquipmentState.Bought);
               

            if (Singleton<AircraftHandler>.Instance.GetAircraftInfo(AircraftKind.GrummanF3F).state != EquipmentState.Bought)
                Singleton<AircraftHandler>.Instance.GetAircraftInfo(AircraftKind.GrummanF3F).SetState(EquipmentState.Bought);
        }

        // Once highestLevel is 2 or more, the Missile device is marked as bought as well.
        if (highestLevel+1 > 2)
        {
            if (Singleton<DeviceHandler>.Instance.GetDeviceInfo(DeviceKind.Missile).state != EquipmentState.Bought)
                Singleton<DeviceHandler>.Instance.GetDeviceInfo(DeviceKind.Missile).SetState(EquipmentState.Bought);
        }
    }

    public bool IsRewardClaimed(DifficultKind difficult, int numberOfLevel)      // check if this level is first play in this difficulty
    {
        DifficultKind playedDifficult = totalNormalLevel[numberOfLevel].HighestDifficult();
        int scoreHighestOfLevel = totalNormalLevel[numberOfLevel].numberOfStar;

        // Returns false, meaning the table reward is still due, when the level has no stars, or
        // when the difficulty played is at least the next unplayed one and stars are below 3.
        // Example: 1 star means HighestDifficult is index 1. Playing index 1 returns false, but
        // playing index 0 returns true.
        if (scoreHighestOfLevel == 0 || (playedDifficult <= difficult && scoreHighestOfLevel < 3))
        {
            return false;
        }
        return true;
    }

    public LevelRewardInfo GetExtraLevelReward()        //reward give when lose is base on money player collect
    {
        LevelRewardInfo info = new LevelRewardInfo();
        info.money = PersistentSingleton<GameStatistic>.Instance.MoneyCollect();
        return info;
    }

    public LevelRewardInfo SetRewardWhenLevelEnd(DifficultKind difficult, int numberOfLevel)       //calculate reward when win
    {
        LevelRewardInfo info = new LevelRewardInfo();
        if (!IsRewardClaimed(difficult, numberOfLevel))
        {
            // The table reward is paid only when it is still due. The collected money below is
            // always added on top.
            info = LevelRewardWrapper.GetCampainLevelReward(numberOfLevel + 1, difficult);
        }
        LevelRewardInfo extraInfo = GetExtraLevelReward();
        info.money += extraInfo.money;
        return info;
    }

    void ClaimReward(LevelRewardInfo levelReward)
    {
        int moneyBonus = 0;

        if (SubscriptionOfferWrapper.GetSubscriptionOfferInfo("PremiumStatusSubscription") != null &&
                            SubscriptionOfferWrapper.GetSubscriptionOfferInfo("PremiumStatusSubscription").IsOutOfDateSubscription() == false)
        {
            // Adds a 30% money bonus, using integer math, while the premium subscription is
            // active. Example: 150 money gives a bonus of 45, for a total of 195.
            moneyBonus = levelReward.money * 30 / 100;
        }

        Singleton<GameUnitWrapper>.Instance.AddEnergy(levelReward.energy);
        Singleton<GameUnitWrapper>.Instance.AddGem(levelReward.gem);
        Singleton<GameUnitWrapper>.Instance.AddMoney(levelReward.money + moneyBonus);
        // Honor points go to a temporary pool, not straight to the total.
        Singleton<UserInfoHandler>.Instance.AddTempHonorPoint(levelReward.honorPoint);

        // All four reward dictionaries are iterated directly, so they must not be null.
        foreach (AircraftKind aircraft in levelReward.moduleAircraft.Keys)
        {
            Singleton<AircraftHandler>.Instance.PlusModuleAircraft(aircraft, levelReward.moduleAircraft[aircraft]);
        }

        foreach (WingmanKind wingman in levelReward.moduleWingman.Keys)
        {
            Singleton<WingmanHandler>.Instance.PlusModuleWingman(wingman, levelReward.moduleWingman[wingman]);
        }

        foreach (DeviceKind device in levelReward.moduleDevice.Keys)
        {
            Singleton<DeviceHandler>.Instance.PlusModule(device, levelReward.moduleDevice[device]);
        }

        foreach (BoosterKind booster in levelReward.boost.Keys)
        {
            Singleton<BoostHandler>.Instance.GetBoost(booster).AddBoostNumber(levelReward.boost[booster]);
        }
    }
    #endregion

    #region Sort Chapter
    void CheckUnlockNewChapter()    //need unlock level in this chapter to unlock new chapter
    {
        // Runs right after highestLevel advances by one. When the new highest level sits in a
        // later chapter, the previous chapter becomes Passed and the next one Unlocked, moving one
        // chapter per call.
        if (totalNormalLevel[highestLevel].chapterNumber > highestChapter)
        {
            highestChapter++;
            totalChapter[highestChapter - 1].CompleteChapter();     // change privious chapter to complete state
            totalChapter[highestChapter].UnlockChapter();           // change currently chapter to unlock state
            OnUnlockNewChapter(highestChapter);
        }
    }

    void CheckOpenNewChapter()      //need chose a level in this chapter to change chapter
    {
        // Moves the viewed chapter forward when the new current level lies past it.
        if (totalNormalLevel[currentLevel].chapterNumber > currentChapter)
        {
            currentChapter++;
            OnSwitchChapter(currentChapter);
        }
    }
    #endregion
    #endregion

    #region Save
    public void SaveLevel(LevelKind kind, int numberOfLevel)
    {
        string key = string.Format("LevelInfo_{0}", numberOfLevel);
        switch (kind)
        {
            case LevelKind.CampainNormal:
                {
                    SaveLoadHandler.Save<CampainLevel>(key, totalNormalLevel[numberOfLevel]);
                    break;
                }
            // Special levels are not saved.
            case LevelKind.CampainSpecial:
                {
                    break;
                }
        }
    }

    public void SaveCampainChapter(int numberOfChapter)
    {
        string key = string.Format("ChapterInfo_{0}", numberOfChapter);
        SaveLoadHandler.Save<CampainChapter>(key, totalChapter[numberOfChapter]);
    }
    #endregion

    #region Chapter
    /// <summary>
    /// Each chapter takes the next consecutive block of global levels, sized by the chapter sheet.
    /// Example: if chapter 0 has 10 levels, chapter 1 starts at level 10, and its levels get
    /// numberInChapter values counting from 0. The sheet sizes must add up to no more than 40.
    /// </summary>
    void LoadChapterInfo()
    {
        string key;
        int firstLevelOfChapter = 0;
        for (int i = 0; i < totalNumberOfChapter; i++)
        {
            key = string.Format("ChapterInfo_{0}", i);
            totalChapter[i] = new CampainChapter();
            if (SaveLoadHandler.Exist(key))
            {
                totalChapter[i] = SaveLoadHandler.Load<CampainChapter>(key);
            }
            else
            {
                totalChapter[i] = CreateNewChapter(i);
                SaveLoadHandler.Save<CampainChapter>(key, totalChapter[i]);
            }

            int numberOfLevel = totalChapter[i].GetNumberOfLevel(i) + firstLevelOfChapter;
            // The saved level list is dropped and rebuilt from the loaded level objects. Because
            // of this, the chapter and the level array share the same instances.
            totalChapter[i].ResetListLevel();
            for (int j = firstLevelOfChapter; j < numberOfLevel; j++)
            {
                totalChapter[i].AddLevelToChapter(totalNormalLevel[j]);
                totalNormalLevel[j].chapterNumber = i;
                totalNormalLevel[j].numberInChapter = j - firstLevelOfChapter;
            }

            firstLevelOfChapter = numberOfLevel;
        }

        // Relies on highestLevel being at least 0 by the time LoadLevelInfo finishes.
        highestChapter = totalNormalLevel[highestLevel].chapterNumber;
    }

    /// <summary>
    /// Only chapter 0 starts unlocked.
    /// </summary>
    CampainChapter CreateNewChapter(int numberOfChapter)
    {
        CampainChapter result = new CampainChapter();
        result.Init(numberOfChapter);
        if (numberOfChapter == 0)
        {
            result.UnlockChapter();
        }
        return result;
    }
    #endregion

    #region Button
    public void NextChapter()
    {
        // Stops at the last chapter, so the index never goes past totalNumberOfChapter - 1.
        if (currentChapter == totalNumberOfChapter - 1)
            return;

        currentChapter++;
        OnSwitchChapter(this.currentChapter);
    }

    public void PreChapter()
    {
        if (currentChapter == 0)
            return;

        currentChapter--;
        OnSwitchChapter(this.currentChapter);
    }

    /// <summary>
    /// Unlike NextChapter and PreChapter, this does no bounds check and raises no OnSwitchChapter.
    /// </summary>
    public void SetChapter(int chapter)
    {
        currentChapter = chapter;
    }
    #endregion
}
