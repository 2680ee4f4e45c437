/*
 * Wraps the IronSource rewarded-video SDK in a singleton that is found or created on first use,
 * and turns the SDK's callbacks into one success or failure callback for each shown ad. Initialize
 * runs the SDK setup once and subscribes this object's handlers to the static IronSourceEvents
 * events. OnDestroy removes those handlers again. ShowRewardAd clears the per-ad flags and stores
 * the caller's callbacks. The rewarded, closed and show-failed events all pass into HandleResult,
 * which reads and updates those shared flags to decide which callback runs. The other SDK events
 * are only logged.
 */
using UnityEngine;

public enum AdNetworkState
{
    Rewarded = 0,
    Closed = 1,
    Failed = 2,
}

public class AdNetworkManager : MonoBehaviour
{   
    public static string appKey = "YOUR_IRONSOURCE_APP_KEY";
    /// <summary>
    /// Set by a rewarded event that arrives while the ad is still open; the close event reads it
    /// and then clears it.
    /// </summary>
    private bool IsReadyToGetRewards = false;
    private bool IsInit = false;
    private static AdNetworkManager _instance;
    /// <summary>
    /// Looks for an existing component first; if there is none, it creates one under the scene
    /// object named "DontDestroy". That object must exist, or GameObject.Find returns null and
    /// reading its transform throws.
    /// </summary>
    public static AdNetworkManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AdNetworkManager>();

                if (_instance == null)
                {
                    GameObject go = new GameObject("AdNetworkManager");
                    Transform dontDestroy = GameObject.Find("DontDestroy").transform;
                    go.transform.SetParent(dontDestroy);
                    _instance = go.AddComponent<AdNetworkManager>();
                }
            }

            return _instance;
        }
    }

    public void Initialize()
    {
        // Only the first call does any setup, so the seven handlers are subscribed just once
        // however often this is called.
        if (!IsInit)
        {
            ActivateIronSource();
            IsInit = true;
        }
    }

    private void ActivateIronSource()
    {
        // The IronSourceEvents component on this unnamed object receives the SDK's callbacks and
        // raises the static events subscribed below.
        GameObject IronSourceObject = new GameObject();
        IronSourceObject.AddComponent<IronSourceEvents>();
        IronSourceConfig.Instance.setClientSideCallbacks(true);
        IronSource.Agent.reportAppStarted();
        // The user id is handed to the SDK before init, so it is already set when the ad unit
        // starts.
        IronSource.Agent.setUserId(DorteRia.Global.GlobalVariable.c_gv.sUnique_id);
        // Only the rewarded video ad unit is initialized.
        IronSource.Agent.init(appKey, IronSourceAdUnits.REWARDED_VIDEO);

        // Static events keep these delegates, and with them this component, reachable until
        // OnDestroy removes each one.
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
        Debug.Log("IronSource Activated");
    }
    void OnDestroy()
    {
        IronSourceEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent -= RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent -= RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent -= RewardedVideoAdShowFailedEvent;
    }

    void OnApplicationPause(bool isPaused)
    {
        // Forwards pause and resume to the SDK.
        IronSource.Agent.onApplicationPause(isPaused);
    }

    public bool ShowRewardAd(System.Action _rewardCallBack = null, System.Action _failedCallBack = null)
    {
        // Both flags are cleared whether or not an ad is loaded, so a reward or a close from the
        // previous ad does not carry over. When no ad is available, the method returns false and
        // leaves the stored callbacks unchanged.
        IsReadyToGetRewards = false;
        IsAdClosed = false;
        if (IsAdLoaded())
        {
            IronSource.Agent.showRewardedVideo();
            rewardCallBack = _rewardCallBack;
            failedCallBack = _failedCallBack;
            return true;
        }
        else
            return false;

    }

    private System.Action rewardCallBack = null;
    private System.Action failedCallBack = null;
    /// <summary>
    /// Set by the close event and kept until the next ShowRewardAd, so a rewarded event after the
    /// close pays out directly.
    /// </summary>
    private bool IsAdClosed = false;

    /// <summary>
    /// The rewarded and closed events can come in either order; the reward goes out at the close, or
    /// at a rewarded event that comes after the close. A close without an earlier reward event counts as a failure.
    /// </summary>
    private void HandleResult(AdNetworkState result)
    {
        switch (result)
        {
            // Example in the other order: a rewarded event comes first, finds the ad still open
            // and only sets IsReadyToGetRewards; the later close then runs rewardCallBack.
            case AdNetworkState.Rewarded:
                Debug.Log("The ad was successfully shown.");
                if (IsAdClosed)
                {
                    if (rewardCallBack != null)
                    {
                        rewardCallBack();
                    }
                }
                else
                {
                    IsReadyToGetRewards = true;
                }
                break;
            case AdNetworkState.Closed:
                Debug.Log("The ad was closed.");
                IsAdClosed = true;
                if (IsReadyToGetRewards)
                {
                    if (rewardCallBack != null)
                    {
                        rewardCallBack();
                    }
                }
                else
                {
                    if (failedCallBack != null)
                    {
                        failedCallBack();
                    }
                }
                // Reset after close; a rewarded event that comes later than the close
                // pays the reward on its own.
                IsReadyToGetRewards = false;
                break;
            // A show failure runs the failed callback straight away, whatever the flags hold.
            case AdNetworkState.Failed:
                Debug.Log("The ad failed to be shown.");
                if (failedCallBack != null)
                {
                    failedCallBack();
                }
                break;
        }
    }

    public bool IsAdLoaded()
    {
        // Asks the SDK on every call and keeps no cached value; ShowRewardAd and AdRewardManager's
        // availability check both rely on this.
        bool IsLoaded = IronSource.Agent.isRewardedVideoAvailable();
        return IsLoaded;
    }

    void RewardedVideoAvailabilityChangedEvent(bool canShowAd)
    {
        // Availability changes are only logged; readiness is polled through IsAdLoaded instead.
        Debug.Log("I got RewardedVideoAvailabilityChangedEvent, value = " + canShowAd);

    }
    /************* RewardedVideo AdInfo Delegates *************/
    void RewardedVideoAdOpenedEvent()
    {
        Debug.Log("I got RewardedVideoAdOpenedEvent");
    }
  
    void RewardedVideoAdRewardedEvent(IronSourcePlacement ssp)
    {
        // The placement's reward amount and name are only logged; the caller's callback takes no
        // arguments.
        Debug.Log("I got RewardedVideoAdRewardedEvent, amount = " + ssp.getRewardAmount() + " name = " + ssp.getRewardName());
        HandleResult(AdNetworkState.Rewarded);        
    }

    void RewardedVideoAdClosedEvent()
    {
        Debug.Log("I got RewardedVideoAdClosedEvent");
        HandleResult(AdNetworkState.Closed);        
    }
    void RewardedVideoAdStartedEvent()
    {
        Debug.Log("I got RewardedVideoAdStartedEvent");
    }
    void RewardedVideoAdEndedEvent()
    {
        Debug.Log("I got RewardedVideoAdEndedEvent");
    }
    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
        Debug.Log("I got RewardedVideoAdShowFailedEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
        HandleResult(AdNetworkState.Failed);        
    }
}
