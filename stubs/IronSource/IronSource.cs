// Stand-in for the ironSource SDK (global IronSource* classes): no rewarded ad is available unless a
// test or the player's GAME_AD_READY setting sets IronSource.RewardedVideoAvailable; a shown ad raises its events on later frames,
// the reward before the close unless a test's own call sets IronSource.RewardedAfterClose.
using System;
using UnityEngine;

/// <summary>
/// Each rewarded-video event is posted through EngineLoop and runs on its own later frame, and each
/// step posts the next only after it has run. Unlike the SDK, init loads nothing and availability
/// comes only from the static flag. onRewardedVideoAvailabilityChangedEvent is never raised here.
/// </summary>
public class IronSource
{
	public static bool RewardedVideoAvailable, RewardedAfterClose;
	public static string UserId;

	static readonly IronSource agent = new IronSource();
	public static IronSource Agent { get { return agent; } }

	public void reportAppStarted() { }
	public void setUserId(string id) { UserId = id; }
	public void init(string appKey, params string[] adUnits) { }
	public void onApplicationPause(bool isPaused) { }
	public bool isRewardedVideoAvailable() { return RewardedVideoAvailable; }

	public void showRewardedVideo()
	{
		if (!RewardedVideoAvailable)
		{
			EngineLoop.Post(() => IronSourceEvents.RaiseShowFailed(new IronSourceError(509, "Show Fail - No ads to show")));
			return;
		}
		Action rewarded = () => IronSourceEvents.RaiseRewarded(new IronSourcePlacement("DefaultRewardedVideo", "Virtual Item", 1));
		if (RewardedAfterClose)
			Raise(0, IronSourceEvents.RaiseOpened, IronSourceEvents.RaiseStarted, IronSourceEvents.RaiseEnded, IronSourceEvents.RaiseClosed, rewarded);
		else
			Raise(0, IronSourceEvents.RaiseOpened, IronSourceEvents.RaiseStarted, rewarded, IronSourceEvents.RaiseEnded, IronSourceEvents.RaiseClosed);
	}

	// One event a frame.
	static void Raise(int i, params Action[] steps)
	{
		if (i < steps.Length) EngineLoop.Post(() => { steps[i](); Raise(i + 1, steps); });
	}
}

public class IronSourceEvents : MonoBehaviour
{
	public static event Action onRewardedVideoAdOpenedEvent;
	public static event Action onRewardedVideoAdClosedEvent;
	public static event Action onRewardedVideoAdStartedEvent;
	public static event Action onRewardedVideoAdEndedEvent;
	public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
	public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
	public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

	internal static void RaiseOpened() { if (onRewardedVideoAdOpenedEvent != null) onRewardedVideoAdOpenedEvent(); }
	internal static void RaiseClosed() { if (onRewardedVideoAdClosedEvent != null) onRewardedVideoAdClosedEvent(); }
	internal static void RaiseStarted() { if (onRewardedVideoAdStartedEvent != null) onRewardedVideoAdStartedEvent(); }
	internal static void RaiseEnded() { if (onRewardedVideoAdEndedEvent != null) onRewardedVideoAdEndedEvent(); }
	internal static void RaiseRewarded(IronSourcePlacement p) { if (onRewardedVideoAdRewardedEvent != null) onRewardedVideoAdRewardedEvent(p); }
	internal static void RaiseShowFailed(IronSourceError e) { if (onRewardedVideoAdShowFailedEvent != null) onRewardedVideoAdShowFailedEvent(e); }
}

public class IronSourceConfig
{
	static readonly IronSourceConfig instance = new IronSourceConfig();
	public static IronSourceConfig Instance { get { return instance; } }
	public void setClientSideCallbacks(bool status) { }
}

public class IronSourceAdUnits
{
	public static string REWARDED_VIDEO { get { return "rewardedvideo"; } }
}

public class IronSourcePlacement
{
	readonly string rewardName;
	readonly int rewardAmount;

	public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
	{
		this.rewardName = rewardName;
		this.rewardAmount = rewardAmount;
	}

	public string getRewardName() { return rewardName; }
	public int getRewardAmount() { return rewardAmount; }
}

public class IronSourceError
{
	readonly int code;
	readonly string description;

	public IronSourceError(int errorCode, string errorDescription) { code = errorCode; description = errorDescription; }
	public int getCode() { return code; }
	public string getDescription() { return description; }
}
