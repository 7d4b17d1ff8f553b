/*
 * Counts the ads watched today in a WatchedVideoInDay saved under one key. GetWatchedVideo loads
 * the record once and swaps in a zero count whenever its date is not today's by DateTime1945.Now.
 * WatchedVideos increments the count and saves it.
 */
using System;
using UnityEngine;

/// <summary>
/// How many ads the quest panel still pays for today: maxVideoPerDay a day, counted afresh on a
/// new day.
/// </summary>
public class WatchVideoInQuestController : MonoBehaviour
{
    const string KEY_WATCHED_VIDEO = "WatchedVideoInQuest";

    public int maxVideoPerDay = 5;

    private WatchedVideoInDay watchedVideo;

    private WatchedVideoInDay GetWatchedVideo()
    {
        if (watchedVideo == null && SaveLoadHandler.Exist(KEY_WATCHED_VIDEO))
        {
            watchedVideo = SaveLoadHandler.Load<WatchedVideoInDay>(KEY_WATCHED_VIDEO);
        }

        // Example: a saved count of 5 from yesterday is replaced by a fresh record, so GetTimeLeft
        // returns 5 again. The fresh record is not saved until WatchedVideos runs.
        if (watchedVideo == null || watchedVideo.date.Date != DateTime1945.Now.Date)
        {
            watchedVideo = new WatchedVideoInDay();
            watchedVideo.date = DateTime1945.Now;
        }

        return watchedVideo;
    }

    public bool CanWatchVideo()
    {
        return GetTimeLeft() > 0;
    }

    public int GetTimeLeft()
    {
        // Math.Max keeps the result at 0 when the count already exceeds maxVideoPerDay.
        return Math.Max(0, maxVideoPerDay - GetWatchedVideo().number);
    }

    public void WatchedVideos()
    {
        GetWatchedVideo().number++;
        // Saves the field that GetWatchedVideo set just above, which may be a fresh record for the
        // new day.
        SaveLoadHandler.Save(KEY_WATCHED_VIDEO, watchedVideo);
    }

    public class WatchedVideoInDay
    {
        public DateTime date;
        public int number;
    }
}
