/*
 * Works like the local countdown label, but measures against DateTime1945.UTCNow, so the target
 * fields are read as a UTC time. It shows days while more than maxDayToShowHour whole days remain
 * and hh:mm:ss otherwise, then fires OnEventClosed once when the target passes. Each SetTargetDate
 * overload clears the fired flag so a new target can fire again.
 */
using System;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;

public class ClockCountDownToTargetDayUseUTC : MonoBehaviour
{
    public int targetYear;
    public int targetMonth;
    public int targetDay;
    public int targetHour;
    public int targetMinute;
    public int targetSecond;
    [SerializeField] int maxDayToShowHour;
    [SerializeField] TextMeshProUGUI txtTimer;

    private DateTime targetDate;
    private TimeSpan TimeToTarget => targetDate - DateTime1945.UTCNow;
    private bool isPushCloseEventNotification = false;

    public Action OnEventClosed = () => { };

    private void Awake()
    {
        SetTargetDate();
    }

    public void SetTargetDate()
    {
        // A zero year leaves targetDate at its default, which makes the countdown read as already
        // over.
        if (targetYear == 0)
            return;

        targetDate = new DateTime(targetYear, targetMonth, targetDay, targetHour, targetMinute, targetSecond);
        isPushCloseEventNotification = false;
    }

    public void SetTargetDate(int year, int month, int day, int hour, int minute, int second)
    {
        targetYear = year;
        targetMonth = month;
        targetDay = day;
        targetHour = hour;
        targetMinute = minute;
        targetSecond = second;

        targetDate = new DateTime(targetYear, targetMonth, targetDay, targetHour, targetMinute, targetSecond);
        isPushCloseEventNotification = false;
    }

    public void SetTargetDate(DateTime date)
    {
        targetYear = date.Year;
        targetMonth = date.Month;
        targetDay = date.Day;
        targetHour = date.Hour;
        targetMinute = date.Minute;
        targetSecond = date.Second;

        targetDate = new DateTime(targetYear, targetMonth, targetDay, targetHour, targetMinute, targetSecond);
        isPushCloseEventNotification = false;
    }

    void Update()
    {
        if (TimeToTarget > TimeSpan.Zero)
        {
            // Days counts whole days only, so the day format shows only while the remaining days
            // exceed maxDayToShowHour.
            if (TimeToTarget.Days > maxDayToShowHour)
                txtTimer.SetText(string.Format("{0} Days left", TimeToTarget.Days));
            else
            {
                // TotalHours is truncated, so hours go past 24. Example: 1 day 5 h 3 min 7 s shows
                // "29:03:07".
                txtTimer.SetText(string.Format("{0:00}:{1:00}:{2:00}", (int)TimeToTarget.TotalHours, TimeToTarget.Minutes, TimeToTarget.Seconds));
            }
        }
        else if (!isPushCloseEventNotification)
        {
            OnEventClosed();
            isPushCloseEventNotification = true;
        }
    }
}
