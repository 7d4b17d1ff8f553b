// Stand-in for the IronSource SDK's rewarded video: no video is ever available, unless a test's
// own call (SetRewardedVideoAvailableForTest) makes one available; a shown video is then watched
// to the end and rewarded at once.
using System;

public partial class IronSource
{
	bool rewardedVideoAvailable;

	public bool isRewardedVideoAvailable() { return rewardedVideoAvailable; }

	public void showRewardedVideo()
	{
		if (rewardedVideoAvailable) IronSourceEvents.RaiseRewarded(new IronSourcePlacement());
	}

	/// <summary>Only a test calls this: a video becomes (un)available, as the SDK would report.</summary>
	public void SetRewardedVideoAvailableForTest(bool available)
	{
		rewardedVideoAvailable = available;
		IronSourceEvents.RaiseAvailabilityChanged(available);
	}
}

public class IronSourcePlacement { }

public static class IronSourceEvents
{
	public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
	public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;

	internal static void RaiseAvailabilityChanged(bool available) { onRewardedVideoAvailabilityChangedEvent?.Invoke(available); }
	internal static void RaiseRewarded(IronSourcePlacement placement) { onRewardedVideoAdRewardedEvent?.Invoke(placement); }
}
