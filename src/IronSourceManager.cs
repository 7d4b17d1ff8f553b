using System;
using MoreMountains.Tools;
using UnityEngine;

/// <summary>
/// The game's side of the IronSource SDK's rewarded video: shows one and pays the caller's reward
/// once the SDK reports the video watched, and passes on the SDK's availability changes.
/// </summary>
public class IronSourceManager : Singleton<IronSourceManager>
{
    public event Action<bool> OnVideoAvailableChanged = (bool avail) => { };

    private Action callBackRewarded;

    protected override void Awake()
    {
        base.Awake();
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
    }

    private void OnDestroy()
    {
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
    }

    public bool IsRewardedVideoAvailable()
    {
        return IronSource.Agent.isRewardedVideoAvailable();
    }

    /// <summary>
    /// Does nothing while no video is available; callBack runs only once the video was watched.
    /// </summary>
    public void ShowRewardedAds(Action callBack)
    {
        if (!IsRewardedVideoAvailable())
        {
            return;
        }

        callBackRewarded = callBack;
        IronSource.Agent.showRewardedVideo();
    }

    private void RewardedVideoAvailabilityChangedEvent(bool available)
    {
        OnVideoAvailableChanged(available);
    }

    private void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        // Cleared before it runs, so one video pays one reward.
        Action callBack = callBackRewarded;
        callBackRewarded = null;
        if (callBack != null)
        {
            callBack();
        }
    }
}
