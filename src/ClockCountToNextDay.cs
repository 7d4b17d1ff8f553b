using System;
using TMPro;
using UnityEngine;

/// <summary>
/// Counts down to the next midnight, when the day's quests and shop modules are drawn again.
/// </summary>
public class ClockCountToNextDay : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI txtTimer;

    private DateTime targetDate;

    private void Awake()
    {
        ResetTime();
    }

    /// <summary>
    /// Called once the day has been reset, so the countdown runs to the following midnight.
    /// </summary>
    public void ResetTime()
    {
        targetDate = Clock.GetTheNextDay();
    }

    void Update()
    {
        TimeSpan timeToTarget = targetDate - DateTime1945.Now;
        if (timeToTarget < TimeSpan.Zero)
        {
            timeToTarget = TimeSpan.Zero;
        }

        // Example: 3725 s left shows 01:02:05.
        txtTimer.SetText(string.Format("{0:00}:{1:00}:{2:00}", (int)timeToTarget.TotalHours, timeToTarget.Minutes, timeToTarget.Seconds));
    }
}
