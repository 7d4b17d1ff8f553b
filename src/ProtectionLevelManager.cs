/*
 * Tracks the daily protection-mode turns and scores one protection run. The turn count lives in
 * memory and in a saved one-entry dictionary keyed by the date it was written. CheckProtection
 * loads that count and refills it to five when its date is before today, and PlayProtection spends
 * one turn and sets up a hard campaign chapter. SetDifficult must run before the HP, reward and
 * score methods, because they all read currentProtectionLevelInfo. SetRemainHp supplies the HP
 * left, which those methods turn into thresholds reached, rewards and a score.
 */
using System.Collections.Generic;
using MoreMountains.Tools;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class ProtectionLevelManager : Singleton<ProtectionLevelManager>
{
    private int difficult;

    private ProtectionLevelInfo currentProtectionLevelInfo;

    private int remainHP = 0;
    
    private int numberOfTurn = 0;

    /// <summary>
    /// Null until CheckProtection runs. Save clears and refills it, so CheckProtection must come
    /// before PlayProtection or ResetProtection.
    /// </summary>
    private Dictionary<DateTime, int> current = null;

    public void CheckProtection()
    {
        if (current == null)
        {
            if (SaveLoadHandler.Exist("ProtectionTurnNumber"))
            {
                current = new Dictionary<DateTime, int>(SaveLoadHandler.Load<Dictionary<DateTime, int>>("ProtectionTurnNumber"));
                foreach (var item in current)
                {
                    numberOfTurn = item.Value;

                    // Only a date earlier than today triggers a refill; a stored date of today
                    // keeps the saved turn count.
                    if (item.Key.Date < DateTime1945.Now.Date)
                    {
                        ResetProtection();
                        // Leave the loop at once: ResetProtection saves, and Save clears and
                        // refills current while it is being enumerated.
                        break;
                    }
                }
            }
            else
            {
                current = new Dictionary<DateTime, int>();
                ResetProtection();
            }
        }
        else
        {
            // When the data is already loaded, the in-memory entry is checked the same way, so a
            // session that crosses midnight still gets its refill.
            foreach (var item in current)
            {
                numberOfTurn = item.Value;

                if (item.Key.Date < DateTime1945.Now.Date)
                {
                    ResetProtection();
                    break;
                }
            }
        }
    }
    
    public int GetCurrentDifficult()
    {
        return difficult;
    }
    
    public ProtectionLevelInfo SetDifficult(int difficult)
    {
        this.difficult = difficult;

        currentProtectionLevelInfo = ProtectionLevelInfoWrapper.GetProtectionLevelInfo(difficult);

        return currentProtectionLevelInfo;
    }

    public void ResetProtection()
    {
        numberOfTurn = 5;
        
        Save();
    }
    
    public ProtectionLevelInfo GetProtectionLevelInfo()
    {
        return currentProtectionLevelInfo;
    }

    public bool CheckCanPlay()
    {
        return numberOfTurn > 0;
    }
    
    public void PlayProtection()
    {
        // CheckCanPlay is not consulted here, so callers test it first. The chapter passed on is
        // one less than the wrapper's value for this difficulty.
        numberOfTurn--;

        CampainLevelManager.Instance.SetChapter(ProtectionLevelInfoWrapper.GetEnemyInfoChapterDifficult(difficult) - 1);
        CampainLevelManager.Instance.ChooseDifficult(DifficultKind.Hard);
        
        Save();
    }

    public int GetTurnRemain()
    {
        return numberOfTurn;
    }
    
    public void SetRemainHp(int remain)
    {
        remainHP = remain;
    }
    
    public int GetRemainHp()
    {
        return remainHP;
    }

    public int GetDatumPoint()
    {
        // Gives the percentage of the host's HP left, truncated: 600 of 1000 gives 60. The loop
        // returns the index just before the first threshold above that percentage, so with
        // thresholds 20, 50, 80 the result is 1. A percentage under the first threshold gives -1,
        // and one at or above every threshold gives the last index.
        int ratio = (int)((float) remainHP / currentProtectionLevelInfo.hostStartHp * 100);

        for (int j = 0; j < currentProtectionLevelInfo.ratioHpRemain.Length; j++)
        {
            if (currentProtectionLevelInfo.ratioHpRemain[j] > ratio)
            {
                return j-1;
            }
        }

        return currentProtectionLevelInfo.ratioHpRemain.Length - 1;
    }

    public int GetStartHp()
    {
        return currentProtectionLevelInfo.hostStartHp;
    }

    public void ClaimReward()
    {
        // A datum point of 1 grants the first two rewards (money and golden aircraft modules); a
        // datum point of -1 grants none.
        var numberOfReward = GetDatumPoint() + 1;
        
        if (numberOfReward < 0)
        {
            return;
        }
        
        for (int i = 0; i < numberOfReward; i++)
        {
            RewardConverter.ClaimReward(currentProtectionLevelInfo.reward[i].kind, currentProtectionLevelInfo.reward[i].kindOfModule, currentProtectionLevelInfo.reward[i].amount);
        }
    }

    public int UpdateScore()
    {
        // Uses the same truncated percentage times difficult + 1, so 60% at difficulty 2 scores
        // 180.
        int scoreGained = (int)((float) remainHP / currentProtectionLevelInfo.hostStartHp * 100) * (difficult+ 1);
        FakeLeaderboardHandler.Instance.UpdateProtectUserScore(scoreGained);
        return scoreGained;
    }

    /// <summary>
    /// Clearing first keeps a single entry dated today, which CheckProtection relies on.
    /// </summary>
    private void Save()
    {
        current.Clear();
        current.Add(DateTime1945.Now.Date, numberOfTurn);
        
        SaveLoadHandler.Save<Dictionary<DateTime, int>>("ProtectionTurnNumber", current);
    }
}
