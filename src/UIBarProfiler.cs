/*
 * Shows the player's avatar, name, rank icons and honor progress, and opens the related popups. On
 * enable, the bar draws the rank and avatar and subscribes to honor and rank changes. One frame
 * later it points the static listenRefreshUIBarProfiler at its avatar refresh, and OnDisable drops
 * the two subscriptions. The red-dot flag is static, so all bars share it.
 */
using System;
using System.Collections;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class UIBarProfiler : MonoBehaviour
{
    public Image iconAvatarPilot;
    public TextMeshProUGUI txtName;
    public TextMeshProUGUI txtValueRank;
    public Image sliderProgressRank;
    public Image iconCurrentRank;
    public Image iconNextRank;

    public GameObject redDotNotify;
    
    public ClockCountDownToTargetDay txtTimerLeaderboard;
    /// <summary>
    /// Holds the refresh of the latest bar to be enabled; null until one has been enabled for a
    /// frame.
    /// </summary>
    public static Action listenRefreshUIBarProfiler;
    
    private UserInfo userProfiler;
    private static bool isShowNotify = true;


    private void OnEnable()
    {
        // User info is cached on the first enable only, and later enables reuse it. The rank is
        // drawn on every enable, as honor may have changed while the bar was hidden.
        if (userProfiler == null)
        {
            userProfiler = UserInfoHandler.Instance.UserInfo;
            UserInfoHandler.Instance.CheckUserData();
        }
        GetRank();

        UserInfoHandler.Instance.OnHonorPointChanged += OnHornorPointChanged;
        UserInfoHandler.Instance.OnPilotRankChanged += OnPromoted;

        StartCoroutine(ListenRefreshUIBarProfiler());

        RefeshAvatarAndNamePilot();
        
        redDotNotify.SetActive(isShowNotify);
        
        // Targets seven days after the Monday that starts the current week.
        txtTimerLeaderboard.SetTargetDate(DateTime1945.Now.StartOfWeek(DayOfWeek.Monday).AddDays(7));
    }

    IEnumerator ListenRefreshUIBarProfiler()
    {
        yield return null;
        
        listenRefreshUIBarProfiler = ()=>
        {
            RefeshAvatarAndNamePilot();
        };
    }

    private void OnDisable()
    {
        UserInfoHandler.Instance.OnHonorPointChanged -= OnHornorPointChanged;
        UserInfoHandler.Instance.OnPilotRankChanged -= OnPromoted;
    }

    private void OnHornorPointChanged()
    {
        GetRank();
    }

    /// <summary>
    /// The mini popup is forced open before its singleton is asked to show the new rank.
    /// </summary>
    private void OnPromoted(int pilotRank)
    {
        UIPopupInfoMini.ForceOpen();
        Singleton<UIPopupInfoMini>.Instance.ShowPopupUpRankPilot(pilotRank);
    }

    public void GetRank()
    {
        // For example, 30 honor of 120 gives a fill of 0.25 and the text 30/120.
        sliderProgressRank.fillAmount = userProfiler.honorPoint / (float)userProfiler.TargetHonor();
        txtValueRank.SetText("{0}/{1}", userProfiler.honorPoint, userProfiler.TargetHonor());

        var indexCurrentRank = userProfiler.pilotRank;
        var indexNextRank = indexCurrentRank+1;
        
        // From rank index 21 up, only the current rank icon is drawn and the next icon is hidden.
        if (indexNextRank >= 22)
        {
            iconCurrentRank.sprite = ResourceChapter.Instance.sprIconRankUnlockAircraft[indexCurrentRank];
            iconCurrentRank.SetNativeSize();
            iconNextRank.enabled = false;
        }
        else
        {
            iconCurrentRank.sprite = ResourceChapter.Instance.sprIconRankUnlockAircraft[indexCurrentRank];
            iconNextRank.sprite = ResourceChapter.Instance.sprIconRankUnlockAircraft[indexNextRank];
            
            iconCurrentRank.SetNativeSize();
            iconNextRank.SetNativeSize();
        }
    }

    public void RefeshAvatarAndNamePilot()
    {
        iconAvatarPilot.sprite = ResourceChapter.Instance.spriteAvatarPilots[userProfiler.idAvatar];
        iconAvatarPilot.SetNativeSize();
        // SetNativeSize resets the size on each call, so the growth does not compound: 100x100
        // always ends at 130x130.
        iconAvatarPilot.rectTransform.sizeDelta *= 1.3f;

        txtName.SetText(userProfiler.name);
    }


    #region Handle components UI

    public void OpenUILeaderboard()
    {
        // Clearing the static flag also keeps the dot hidden on bars enabled later.
        isShowNotify = false;
        redDotNotify.SetActive(isShowNotify);
        ZUIManager.Instance.OpenPopup("UI-Leaderboard");
    }

    public void OpenUISetting()
    {
        ZUIManager.Instance.OpenPopup("UI_Setting_Custom");
    }

    public void OpenUIFacebook()
    {
        ZUIManager.Instance.OpenPopup("UI-CommunityFollow");
    }

    public void OpenUIProfiler()
    {
        ZUIManager.Instance.OpenPopup("UI-Profiler");
        // CurActivePopup is read just after OpenPopup, and the flag is set before UpdateUIProfiler
        // runs.
        ZUIManager.Instance.CurActivePopup.GetComponent<UIProfiler>().isProfilePlayer = true;
        ZUIManager.Instance.CurActivePopup.GetComponent<UIProfiler>().UpdateUIProfiler();
    }

    public void ClosePopup()
    {
        ZUIManager.Instance.Back();
    }

    #endregion
}
