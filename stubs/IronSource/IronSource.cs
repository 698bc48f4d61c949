// Stand-in for the ironSource ads SDK (not available here; no ad network is contacted). Ads are
// "shown" at once and always complete: after init a rewarded video becomes available on the next
// frame; showing it raises opened, rewarded and closed at once and a new availability on the next
// frame; loadInterstitial makes an interstitial ready on the next frame; showing it raises opened,
// show-succeeded and closed. Next-frame events run on one hidden "IronSourceEvents" object.
// Demand-only ads are never available.
using System;
using System.Collections;
using UnityEngine;

public class IronSource
{
    private static readonly IronSource agent = new IronSource();
    private bool initialized;
    private bool rewardedAvailable;
    private bool interstitialReady;

    public static IronSource Agent
    {
        get { return agent; }
    }

    public void reportAppStarted()
    {
    }

    /// <summary>
    /// Returns one fixed value for every device; the SDK returns the device's advertising
    /// identifier.
    /// </summary>
    public string getAdvertiserId()
    {
        return "00000000-0000-0000-0000-000000000000";
    }

    /// <summary>
    /// Does nothing here; the SDK checks the installed adapters and writes the result to the log.
    /// </summary>
    public void validateIntegration()
    {
    }

    public void setUserId(string id)
    {
    }

    public void setAdaptersDebug(bool enabled)
    {
    }

    public void onApplicationPause(bool isPaused)
    {
    }

    /// <summary>
    /// The app key is ignored and no session starts; availability comes on the next frame whatever
    /// key is given.
    /// </summary>
    public void init(string appKey)
    {
        if (initialized)
        {
            return;
        }
        initialized = true;
        IronSourceEvents.NextFrame(() =>
        {
            rewardedAvailable = true;
            IronSourceEvents.RaiseRewardedVideoAvailable(true);
        });
    }

    public bool isRewardedVideoAvailable()
    {
        return rewardedAvailable;
    }

    public void showRewardedVideo()
    {
        if (!rewardedAvailable)
        {
            IronSourceEvents.RaiseRewardedVideoShowFailed(new IronSourceError(509, "No ads to show"));
            return;
        }
        rewardedAvailable = false;
        Debug.Log("IronSource: rewarded video shown");
        IronSourceEvents.RaiseRewardedVideoShown(new IronSourcePlacement());
        IronSourceEvents.NextFrame(() =>
        {
            rewardedAvailable = true;
            IronSourceEvents.RaiseRewardedVideoAvailable(true);
        });
    }

    /// <summary>
    /// Every call here ends in readiness; onInterstitialAdLoadFailedEvent is never raised by this
    /// stub, while the SDK raises it when a load fails.
    /// </summary>
    public void loadInterstitial()
    {
        IronSourceEvents.NextFrame(() =>
        {
            interstitialReady = true;
            IronSourceEvents.RaiseInterstitialReady();
        });
    }

    public bool isInterstitialReady()
    {
        return interstitialReady;
    }

    public void showInterstitial()
    {
        if (!interstitialReady)
        {
            IronSourceEvents.RaiseInterstitialShowFailed(new IronSourceError(509, "No ads to show"));
            return;
        }
        interstitialReady = false;
        Debug.Log("IronSource: interstitial shown");
        IronSourceEvents.RaiseInterstitialShown();
    }

    public bool isISDemandOnlyRewardedVideoAvailable(string instanceId)
    {
        return false;
    }

    /// <summary>
    /// Does nothing and raises no event here, where the SDK would report a show failure or show an
    /// ad.
    /// </summary>
    public void showISDemandOnlyRewardedVideo(string instanceId)
    {
    }

    public void loadISDemandOnlyInterstitial(string instanceId)
    {
    }

    public bool isISDemandOnlyInterstitialReady(string instanceId)
    {
        return false;
    }

    public void showISDemandOnlyInterstitial(string instanceId)
    {
    }
}

public class IronSourceConfig
{
    private static readonly IronSourceConfig instance = new IronSourceConfig();

    public static IronSourceConfig Instance
    {
        get { return instance; }
    }

    public void setClientSideCallbacks(bool status)
    {
    }
}

public class IronSourceError
{
    private readonly int code;
    private readonly string description;

    public IronSourceError(int errorCode, string errorDescription)
    {
        code = errorCode;
        description = errorDescription;
    }

    public override string ToString()
    {
        return code + " : " + description;
    }
}

// Nothing reads a placement; the class is there for the event signatures.
public class IronSourcePlacement
{
}

// As in the SDK, the events live on a component of a hidden "IronSourceEvents" object; here that
// object also runs the next-frame callbacks of the agent above.
public class IronSourceEvents : MonoBehaviour
{
    private static IronSourceEvents runner;

    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdClickedEvent;

    public static event Action<string> onRewardedVideoAdOpenedDemandOnlyEvent;
    public static event Action<string> onRewardedVideoAdClosedDemandOnlyEvent;
    public static event Action<string, bool> onRewardedVideoAvailabilityChangedDemandOnlyEvent;
    public static event Action<string, IronSourcePlacement> onRewardedVideoAdRewardedDemandOnlyEvent;
    public static event Action<string, IronSourceError> onRewardedVideoAdShowFailedDemandOnlyEvent;
    public static event Action<string, IronSourcePlacement> onRewardedVideoAdClickedDemandOnlyEvent;

    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdClickedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;
    public static event Action onInterstitialAdRewardedEvent;

    public static event Action<string> onInterstitialAdReadyDemandOnlyEvent;
    public static event Action<string, IronSourceError> onInterstitialAdLoadFailedDemandOnlyEvent;
    public static event Action<string> onInterstitialAdShowSucceededDemandOnlyEvent;
    public static event Action<string, IronSourceError> onInterstitialAdShowFailedDemandOnlyEvent;
    public static event Action<string> onInterstitialAdClickedDemandOnlyEvent;
    public static event Action<string> onInterstitialAdOpenedDemandOnlyEvent;
    public static event Action<string> onInterstitialAdClosedDemandOnlyEvent;

    internal static void RaiseRewardedVideoAvailable(bool available)
    {
        onRewardedVideoAvailabilityChangedEvent?.Invoke(available);
    }

    internal static void RaiseRewardedVideoShown(IronSourcePlacement placement)
    {
        onRewardedVideoAdOpenedEvent?.Invoke();
        onRewardedVideoAdRewardedEvent?.Invoke(placement);
        onRewardedVideoAdClosedEvent?.Invoke();
    }

    internal static void RaiseRewardedVideoShowFailed(IronSourceError error)
    {
        onRewardedVideoAdShowFailedEvent?.Invoke(error);
    }

    internal static void RaiseInterstitialReady()
    {
        onInterstitialAdReadyEvent?.Invoke();
    }

    internal static void RaiseInterstitialShown()
    {
        onInterstitialAdOpenedEvent?.Invoke();
        onInterstitialAdShowSucceededEvent?.Invoke();
        onInterstitialAdClosedEvent?.Invoke();
    }

    internal static void RaiseInterstitialShowFailed(IronSourceError error)
    {
        onInterstitialAdShowFailedEvent?.Invoke(error);
    }

    internal static void NextFrame(Action action)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("IronSourceEvents");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<IronSourceEvents>();
        }
        runner.StartCoroutine(RunNextFrame(action));
    }

    private static IEnumerator RunNextFrame(Action action)
    {
        yield return null;
        action();
    }
}
