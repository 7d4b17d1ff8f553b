/*
 * Holds the saved progress of one campaign level: its global number, its state, and the stars
 * earned. chapterNumber and numberInChapter are filled in by the chapter loader.
 */
using System;
using UnityEngine;

[Serializable]
public class CampainLevel
{
    public int number { get; private set; }
    public int numberOfStar { get; private set; }
    public LevelStateData state { get; private set; }

    public int chapterNumber;
    public int numberInChapter;

    public void Init(int number)
    {
        this.number = number;
        numberOfStar = 0;
        state = LevelStateData.Locking;
    }

    public void UnlockLevel()
    {
        state = LevelStateData.Unlocked;
    }

    public void CompleteLevel(DifficultKind difficult)
    {
        state = LevelStateData.Passed;
        // The star count is the difficulty index plus 1, and it never goes down. Example: passing
        // difficulty index 1 sets 2 stars, and a later pass at index 0 leaves it at 2.
        if (((int)difficult) + 1 >= numberOfStar)
        {

            numberOfStar = ((int)difficult) + 1;
        }
    }

    public DifficultKind HighestDifficult()
    {
        // Because stars equal the best index plus 1, this returns the difficulty after the best
        // one played. Example: 1 star gives index 1. The value is clamped to the last enum value.
        return (DifficultKind)Mathf.Clamp(numberOfStar, 0, Enum.GetNames(typeof(DifficultKind)).Length - 1);
    }

    public string GetNameOfLevel()
    {
        // Both numbers are stored 0-based and shown 1-based.
        string result = string.Format("Level {0} - Chapter {1}", (numberInChapter + 1), (chapterNumber + 1));
        return result;
    }
}
