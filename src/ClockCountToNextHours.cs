using System;
using TMPro;
using UnityEngine;

/// <summary>
/// The wait before the shop's next ads container: hoursToWait from the last one opened. The
/// target is saved, so the wait goes on while the game is closed. Only the current container's
/// clock is enabled, so the clocks share one saved target.
/// </summary>
public class ClockCountToNextHours : MonoBehaviour
{
    const string KEY_TARGET_TIME = "ShopAdsContainerTime";

    public int hoursToWait = 2;
    [SerializeField] TextMeshProUGUI txtTimer;

    public Action OnCompleteCountDownTime = () => { };

    private bool isPushCompleteCountDownTime = false;

    /// <summary>
    /// No saved target means no container was opened yet, so the first one is ready at once.
    /// </summary>
    private DateTime TargetTime
    {
        get { return SaveLoadHandler.Exist(KEY_TARGET_TIME) ? SaveLoadHandler.Load<DateTime>(KEY_TARGET_TIME) : DateTime.MinValue; }
    }

    public bool IsCompleteCountDownTime()
    {
        return DateTime1945.Now >= TargetTime;
    }

    /// <summary>
    /// Starts the wait from now, once a container has been opened.
    /// </summary>
    public void ResetTime()
    {
        SaveLoadHandler.Save(KEY_TARGET_TIME, DateTime1945.Now.AddHours(hoursToWait));
        isPushCompleteCountDownTime = false;
    }

    private void OnEnable()
    {
        isPushCompleteCountDownTime = false;
    }

    void Update()
    {
        TimeSpan timeToTarget = TargetTime - DateTime1945.Now;
        if (timeToTarget > TimeSpan.Zero)
        {
            txtTimer.SetText(string.Format("{0:00}:{1:00}:{2:00}", (int)timeToTarget.TotalHours, timeToTarget.Minutes, timeToTarget.Seconds));
        }
        else if (!isPushCompleteCountDownTime)
        {
            // Fires once per wait; ResetTime or a re-enable arms it again.
            isPushCompleteCountDownTime = true;
            OnCompleteCountDownTime();
        }
    }
}
