/*
 * MonoBehaviour that shows a countdown to a local target time in a TextMeshPro label, measured
 * against DateTime1945.Now. While more than maxDayToShowHour whole days remain it shows only days,
 * and otherwise it shows hh:mm:ss. Once the target passes, OnEventClosed fires a single time. Each
 * SetTargetDate overload stores the parts and clears the fired flag, so a new target can fire the
 * event again.
 */
using System;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ClockCountDownToTargetDay : MonoBehaviour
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
    private TimeSpan TimeToTarget => targetDate.Subtract(DateTime1945.Now);
    private bool isPushCloseEventNotification = false;


    public Action OnEventClosed = () => { };

    int hours;
    int minutes;
    int seconds;

    private void Awake()
    {
        SetTargetDate();
    }

    public void SetTargetDate()
    {
        // targetYear 0 means no target is set. targetDate then stays at DateTime's default,
        // TimeToTarget is negative, and OnEventClosed fires on the first Update unless another
        // SetTargetDate call comes first.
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

    /// <summary>
    /// Rebuilding from the parts drops any fraction of a second in the date passed in.
    /// </summary>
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
            // Days counts whole days only. With maxDayToShowHour 1, a remaining time of 2 days 5
            // hours shows "2 Days left", while 1 day 5 hours falls through to the clock format.
            if (TimeToTarget.Days > maxDayToShowHour)
                txtTimer.SetText(string.Format("{0} Days left", TimeToTarget.Days));
            else
            {
                // Hours are not capped at 24. Example: 1 day 5 h 3 min 7 s is 104587 seconds,
                // giving 29, 3 and 7, shown as "29:03:07".
                hours = (int)TimeToTarget.TotalSeconds / 3600;
                minutes = ((int)TimeToTarget.TotalSeconds - hours * 3600) / 60;
                seconds = (int)TimeToTarget.TotalSeconds - hours * 3600 - minutes * 60;

                txtTimer.SetText(string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds));
            }
        }
        else if (!isPushCloseEventNotification)
        {
            OnEventClosed();
            isPushCloseEventNotification = true;
        }
    }
}
