/*
 * Represents one campaign chapter: its display name, its lock state, the level objects that belong
 * to it, and a supply-box counter driven by stars. Levels are attached through ResetListLevel and
 * AddLevelToChapter. All the star and box methods walk listLevelInChapter, so that list must be
 * filled before they are called. Only passed levels count toward stars. Every 10 stars in the
 * chapter makes one more box available to open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CampainChapter
{
    public string name;
    public List<CampainLevel> listLevelInChapter;
    public LevelStateData state { get; private set; }
    private bool isClaimSupplyBox = false;
    private int numberOfBoxOpened = 0;

    public void Init(int number)
    {
        // Reads the name from the chapter sheet by index. The chapter starts locked, and unlocking
        // is done separately.
        name = ChapterInitSheet.Get(number).name;
        state = LevelStateData.Locking;
        isClaimSupplyBox = false;
    }

    public void ResetListLevel()
    {
        if (listLevelInChapter != null && listLevelInChapter.Count > 0)
            listLevelInChapter.Clear();
    }

    public int GetNumberOfLevel(int number)
    {
        return ChapterInitSheet.Get(number).numberOfLevelInChapter;
    }

    public void AddLevelToChapter(CampainLevel level)
    {
        if (listLevelInChapter == null)
            listLevelInChapter = new List<CampainLevel>();

        listLevelInChapter.Add(level);
    }

    public void UnlockChapter()
    {
        state = LevelStateData.Unlocked;
    }

    public void CompleteChapter()
    {
        state = LevelStateData.Passed;
    }

    public int GetCurrentContainerBox()
    {
        // Caps the value at 2, so three or more opened boxes still map to container index 2.
        return numberOfBoxOpened < 3 ? numberOfBoxOpened : 2;
    }

    public bool IsPassedAllLevel()
    {
        for (int i = 0, length = listLevelInChapter.Count; i < length; i++)
        {
            if (listLevelInChapter[i].state != LevelStateData.Passed)
                return false;
        }

        return true;
    }

    public int NumberOfUnlockedLevel()
    {
        int numberOfUnlockedLevel = 0;
        for (int i = 0, length = listLevelInChapter.Count; i < length; i++)
        {
            if (listLevelInChapter[i].state == LevelStateData.Passed || listLevelInChapter[i].state == LevelStateData.Unlocked)
                numberOfUnlockedLevel++;
        }

        return numberOfUnlockedLevel;
    }

    public bool IsReadyOpenContainerSupply()
    {
        if (GetNumberOfBoxCanOpen() > 0 || IsClaimContainerSupply())
        {
            return true;
        }

        return false;
    }


    public bool IsClaimContainerSupply()
    {
        return numberOfBoxOpened >= 3;
    }

    public void ClaimContainerSupply()
    {
        numberOfBoxOpened++;
        isClaimSupplyBox = true;
    }

    public int GetNumberOfBoxCanOpen()
    {
        // This step has a side effect. Once a claim has been recorded but the counter is still 0,
        // the counter is bumped to 1 before the count is computed.
        if (isClaimSupplyBox && numberOfBoxOpened == 0)
            numberOfBoxOpened++;

        // Example: 25 stars with 1 box opened gives 25 / 10 - 1 = 1 box. The result can go
        // negative if more boxes were opened than the stars allow.
        int numberBoxCanOpen = (GetStarChapter() / 10) - numberOfBoxOpened;
        return numberBoxCanOpen;
    }

    public int GetStarToOpenNextContainer()
    {
        // Gives the stars collected past the threshold of the boxes already opened. Example: 25
        // stars with 2 boxes opened gives 5.
        return GetStarChapter() - (10 * numberOfBoxOpened);
    }

    public int GetStarChapter()
    {
        int numberOfStar = 0;
        for (int i = 0; i < listLevelInChapter.Count; i++)
        {
            if (listLevelInChapter[i].state == LevelStateData.Passed)
                numberOfStar += listLevelInChapter[i].numberOfStar;
        }

        return numberOfStar;
    }
}
