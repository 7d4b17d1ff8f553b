/*
 * Provides a hidden in-game cheat menu and seeds test progress at startup. Start initializes
 * SRDebug, completes the first five campaign levels on every difficulty, grants gems, buys three
 * items, then posts leaderboard scores after ten seconds. Update records taps that land in the
 * top-right corner into a ring buffer of timestamps. Once every slot holds a tap from the last
 * WaitTime seconds, the menu turns on, and OnGUI draws its buttons until Close is pressed.
 */
using System;
using UnityEngine;

public class Cheat : MonoBehaviour
{
    public float ActivateAreaSize = 1.0f;
    public int ClicksCount = 3;
    public float WaitTime = 1.0f;

    /// <summary>
    /// Ring buffer of the last ClicksCount tap times, written at _clickTimesIndex, which wraps
    /// modulo ClicksCount.
    /// </summary>
    private float[] _clickTimes;
    private int _clickTimesIndex;

    private bool _active = false;

    private void Start()
    {
        SRDebug.Init();

        _clickTimes = new float[ClicksCount];
        // Filling with Single.MinValue marks every slot as too old, so the menu cannot open until
        // ClicksCount fresh taps are recorded.
        ResetClicks();

        for (int i = 0; i < 5; i++)
        {
            CampainLevelManager.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Easy, i);
            CampainLevelManager.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Medium, i);
            CampainLevelManager.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Hard, i);
        }

        GameUnitWrapper.Instance.AddGem(10000);
        AircraftHandler.Instance.GetAircraftInfo(AircraftKind.BeechcraftModel17Staggerwing).Buy();
        WingmanHandler.Instance.GetWingmanInfo(WingmanKind.RyanST).Buy();
        DeviceHandler.Instance.GetDeviceInfo(DeviceKind.Snowball).Buy();

        StartCoroutine(CoroutineUpdateNewScore());
    }

    private System.Collections.IEnumerator CoroutineUpdateNewScore()
    {
        yield return new WaitForSeconds(10f);
        FakeLeaderboardHandler.Instance.UpdateBombardingUserScore(1000);
        FakeLeaderboardHandler.Instance.UpdateProtectUserScore(1000);
    }

    private void ResetClicks()
    {
        for (var i = 0; i < ClicksCount; i++)
        {
            _clickTimes[i] = Single.MinValue;
        }
    }

    void Update()
    {
        if (CheckClickOrTouch())
        {
            _clickTimes[_clickTimesIndex] = Time.timeSinceLevelLoad;
            _clickTimesIndex = (_clickTimesIndex + 1) % ClicksCount;
        }

        if (ShouldActivate())
        {
            _active = true;
            // Clearing the buffer stops the same taps from reopening the menu on later frames, for
            // example right after Close is pressed.
            ResetClicks();
        }
    }

    private bool ShouldActivate()
    {
        foreach (var clickTime in _clickTimes)
        {
            // One stale slot blocks activation. With ClicksCount 3, WaitTime 1 and the time at
            // 6.0, taps at 5.2, 5.6 and 6.0 are all at least 5.0, so it returns true; a tap at 4.9
            // makes it false.
            if (clickTime < Time.timeSinceLevelLoad - WaitTime)
                return false;
        }

        return true;
    }

    private bool CheckClickOrTouch()
    {
        // The hot zone is a square whose side is a fraction of screen width: 0.1 on a 1080-wide
        // screen gives 108 px. Screen y grows upward, so Screen.height - y measures distance from
        // the top edge.
        var enableAreaSize = ActivateAreaSize * Screen.width;
        var point = ClickOrTouchPoint();

        if (point != null)
        {
            if (point.Value.x >= Screen.width - enableAreaSize)
            {
                if (Screen.height - point.Value.y <= enableAreaSize)
                {
                    return true;
                }
            }
        }

        return false;
    }

    private Vector2? ClickOrTouchPoint()
    {
        // The mouse is checked first. Only the first touch is read, and only in its Began phase,
        // so a held finger counts as one tap.
        if (Input.GetMouseButtonDown(0))
            return Input.mousePosition;

        if (Input.touchCount > 0)
        {
            Touch myTouch = Input.touches[0];
            if (myTouch.phase == TouchPhase.Began)
                return myTouch.position;
        }

        return null;
    }

    private void OnGUI()
    {
        if (_active)
        {
            // GUILayout stacks these buttons vertically in the order they are drawn on each OnGUI
            // pass. Each callback runs on the frame its button is clicked.
            DisplayCheat("Close Cheat Menu", () =>
            {
                _active = false;
            });

            DisplayCheat("Open 40 Level", () =>
             {
                 for (int i = 0; i < 40; i++)
                 {
                     CampainLevelManager.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Easy, i);
                     CampainLevelManager.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Medium, i);
                     CampainLevelManager.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Hard, i);
                 }

                 AircraftHandler.Instance.GetAircraftInfo(AircraftKind.GrummanF6FHellcat).SetState(EquipmentState.Bought);
             });

            DisplayCheat("Promote user rank", () =>
             {
                 UserInfoHandler.Instance.UserInfo.AddRank();
             });

            DisplayCheat("Plus 100 craft su 34", () =>
             {
                 AircraftHandler.Instance.GetAircraftInfo(AircraftKind.Su34Fullback).AddCraft(100);
             });

            DisplayCheat("Plus 100 Gem", () =>
             {
                 GameUnitWrapper.Instance.AddGem(100);
             });
        }
    }

    private void DisplayCheat(string cheatName, Action clickedCallback)
    {
        if (GUILayout.Button("Cheat: " + cheatName, GUILayout.Height(50), GUILayout.Width(200)))
        {
            clickedCallback.Invoke();
        }
    }

    public void ShowSRDebugger()
    {
        SRDebug.Instance.ShowDebugPanel(true);
    }
}
