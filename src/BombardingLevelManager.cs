using System;
using System.Collections.Generic;
using MoreMountains.Tools;

/// <summary>
/// The bombarding mode: five turns a day, saved with the day they belong to, and the level info
/// of the chosen difficulty. Works like ProtectionLevelManager.
/// </summary>
public class BombardingLevelManager : Singleton<BombardingLevelManager>
{
    const int TURN_PER_DAY = 5;

    private int difficult;

    private int numberOfTurn = 0;

    /// <summary>
    /// One entry: the day saved and the turns left on it.
    /// </summary>
    private Dictionary<DateTime, int> current = null;

    /// <summary>
    /// Restores the turns left, and refills them when the saved day is before today or nothing
    /// is saved yet.
    /// </summary>
    public void CheckBombarding()
    {
        if (current == null)
        {
            if (!SaveLoadHandler.Exist("BombardingTurnNumber"))
            {
                current = new Dictionary<DateTime, int>();
                ResetBombarding();
                return;
            }

            current = new Dictionary<DateTime, int>(SaveLoadHandler.Load<Dictionary<DateTime, int>>("BombardingTurnNumber"));
        }

        foreach (var item in current)
        {
            numberOfTurn = item.Value;

            if (item.Key.Date < DateTime1945.Now.Date)
            {
                ResetBombarding();
                break;
            }
        }
    }

    public BombardingLevelInfo SetDifficult(int difficult)
    {
        this.difficult = difficult;

        return BombardingLevelInfoWrapper.GetBombardingLevelInfo(difficult);
    }

    public void ResetBombarding()
    {
        numberOfTurn = TURN_PER_DAY;

        Save();
    }

    public bool CheckCanPlay()
    {
        return numberOfTurn > 0;
    }

    /// <summary>
    /// Spends a turn and sets the campaign to the difficulty's enemy chapter (1-based in the
    /// sheet) on Hard, which the bombarding level reads its enemies from.
    /// </summary>
    public void PlayBombarding()
    {
        numberOfTurn--;

        CampainLevelManager.Instance.SetChapter(BombardingLevelInfoWrapper.GetEnemyInfoChapterDifficult(difficult) - 1);
        CampainLevelManager.Instance.ChooseDifficult(DifficultKind.Hard);

        Save();
    }

    public int GetTurnRemain()
    {
        return numberOfTurn;
    }

    private void Save()
    {
        current.Clear();
        current.Add(DateTime1945.Now.Date, numberOfTurn);

        SaveLoadHandler.Save<Dictionary<DateTime, int>>("BombardingTurnNumber", current);
    }
}
