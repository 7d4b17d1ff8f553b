using System;
using UnityEngine;

/// <summary>
/// When the quest panel's ads reward can be had again. The time is saved once an ad was watched,
/// so the wait goes on while the game is closed.
/// </summary>
public class ClockWatchAds : MonoBehaviour
{
    const string KEY_TIME_REWARD = "TimeWatchAdsQuest";

    private DateTime timeReward;

    private void Awake()
    {
        timeReward = SaveLoadHandler.Exist(KEY_TIME_REWARD) ? SaveLoadHandler.Load<DateTime>(KEY_TIME_REWARD) : DateTime.MinValue;
    }

    public TimeSpan TimeUntilReward
    {
        get { return timeReward - DateTime1945.Now; }
    }

    /// <summary>
    /// Sets when the next reward can be had: now while videos remain, else the next midnight.
    /// </summary>
    public void SetTimeInterval(DateTime time)
    {
        timeReward = time;
    }

    public void WatchAdsComplete()
    {
        SaveLoadHandler.Save(KEY_TIME_REWARD, timeReward);
    }

    public bool CanGetRewardNow()
    {
        return DateTime1945.Now >= timeReward;
    }
}
