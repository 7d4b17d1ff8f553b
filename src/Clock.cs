/*
 * Singleton that tracks the next daily quest reset, which is the coming midnight by
 * DateTime1945.Now, saved under TheNextDay. On Start, it loads the saved time. If none is saved or
 * the time has passed, it resets by computing the next midnight, raising OnStartNewDay, and then
 * saving. A coroutine rechecks once per real-time second and resets whenever the target has
 * passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;

public class Clock : Singleton<Clock>
{
    public DateTime targetQuestTime;
    const string FMT = "O";

    public static Action<DateTime> OnStartNewDay = delegate { };

    private void Start()
    {
        targetQuestTime = GetTargetTime();
        StartCoroutine(CoroutineCountDownToTargetQuestTime());
    }

    public DateTime GetTargetTime()
    {
        DateTime result;
        if (SaveLoadHandler.Exist("TheNextDay"))
        {
            result = SaveLoadHandler.Load<DateTime>("TheNextDay");
        }
        else
        {
            result = DateTime1945.Now;
        }

        // A reset replaces the loaded time with a new next-midnight target.
        if (CheckResetQuest()) result = ResetTimeQuest();
        return result;
    }

    /// <summary>
    /// This is static, so other code can ask without an instance. It returns true when nothing is
    /// saved or when now is at or past the saved time.
    /// </summary>
    public static bool CheckResetQuest()
    {
        if (!SaveLoadHandler.Exist("TheNextDay"))
            return true;

        DateTime savingTime = SaveLoadHandler.Load<DateTime>("TheNextDay");
        if (DateTime.Compare(DateTime1945.Now, savingTime) >= 0) return true;
        return false;
    }

    void SaveTheCurrentQuestDate(DateTime targetDate)
    {
        SaveLoadHandler.Save<DateTime>("TheNextDay", targetDate);
    }

    private DateTime ResetTimeQuest()
    {
        DateTime result = GetTheNextDay();
        targetQuestTime = result;

        // Listeners receive the new target before it is written to storage.
        OnStartNewDay(result);

        //save sau ham On start new day de save hoan thanh meo
        SaveTheCurrentQuestDate(result);

        return result;
    }

    public static DateTime GetTheNextDay()
    {
        DateTime now = DateTime1945.Now;
        DateTime nextDay = now.AddDays(1);
        // Rebuilding from the date parts drops the time of day. Example: 15:30 on one day gives
        // 00:00 on the following day.
        return new DateTime(nextDay.Year, nextDay.Month, nextDay.Day, 0, 0, 0);
    }

    IEnumerator CoroutineCountDownToTargetQuestTime()
    {
        while (true)
        {
            // Since ResetTimeQuest moves targetQuestTime forward, the reset fires once per passed
            // target and not on every tick.
            TimeSpan dayleft = targetQuestTime - DateTime1945.Now;
            if (dayleft.TotalSeconds < 0)
            {
                ResetTimeQuest();
            }

            // The real-time wait keeps counting when Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(1);
        }
    }
}
