/*
 * Wraps IronSource interstitial ads. Init attaches handlers to the static IronSourceEvents, and
 * LoadInterstitial requests an ad behind two flags. The ready, load-failed, show and closed
 * callbacks reset those flags so a later load can start. ShowInterstitial shows an ad only when
 * the SDK reports one ready; otherwise it starts a load. In both cases it reports the result
 * through GA_Ctrl.InterludeAdLoaded. Init has to run before loading, or no callback ever clears
 * isLoading and every later load is skipped.
 */
using UnityEngine;

public class IS_Interstitial
{
    /// <summary>
    /// Instance id passed to each demand-only SDK call; being static, it is shared by every
    /// instance of this class.
    /// </summary>
    public static string INTERSTITIAL_INSTANCE_ID = "0";
    /// <summary>
    /// True from a load request until a ready or load-failed callback arrives, so requests already
    /// in flight are not repeated.
    /// </summary>
    bool isLoading = false;
    /// <summary>
    /// Set by the ready callback and cleared when an ad is shown, fails to show or closes.
    /// </summary>
    bool isLoaded = false;
    string DebugStr = "Interstitial";
    /// <summary>
    /// Handlers are added with +=, so calling this twice would run each handler twice per event.
    /// </summary>
    public void Init()
    {
        Debug.Log(DebugStr + " Init");
        // Add Interstitial Events
        //插页式广告准备安装事件。
        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
        //插页式广告加载失败事件。
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
        //插页式广告显示成功事件
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
        //插页式广告未能展示。
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
        //	每次调用插页式广告时都会调用onInterstitialAdClickedEvent
        IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
        // 每次调用插页式广告时，都会调用InterstitialAdOpenedEvent.展示时调用
        IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
        //例如，当插页式广告关闭时，每次我们返回游戏时都会调用InterstitialAdClosedEvent。
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;

        //插页式需求只准备安装事件
        IronSourceEvents.onInterstitialAdReadyDemandOnlyEvent += InterstitialAdReadyDemandOnlyEvent;
        //插页式广告只加载请求失败
        IronSourceEvents.onInterstitialAdLoadFailedDemandOnlyEvent += InterstitialAdLoadFailedDemandOnlyEvent;
        //插页式需求仅显示插页式广告成功事件
        IronSourceEvents.onInterstitialAdShowSucceededDemandOnlyEvent += InterstitialAdShowSucceededDemandOnlyEvent;
        //插页式需求仅显示请求失败事件
        IronSourceEvents.onInterstitialAdShowFailedDemandOnlyEvent += InterstitialAdShowFailedDemandOnlyEvent;
        //只有在需要单击插页式广告时才会发生这种情况。
        IronSourceEvents.onInterstitialAdClickedDemandOnlyEvent += InterstitialAdClickedDemandOnlyEvent;
        //每次调用插页式仅请求时，都会调用onInterstitialAdOpenedDemandOnlyEvent。
        IronSourceEvents.onInterstitialAdOpenedDemandOnlyEvent += InterstitialAdOpenedDemandOnlyEvent;
        //例如，当插页式仅请求关闭时，每次我们返回游戏时都会调用OnInterstitialAdOpenEvent。
        IronSourceEvents.onInterstitialAdClosedDemandOnlyEvent += InterstitialAdClosedDemandOnlyEvent;
        IronSourceEvents.onInterstitialAdRewardedEvent += InterstitialAdRewardedEvent;
    }

    public void LoadInterstitial()
    {
        // Example: after a ready callback isLoaded is true, so this returns before asking the SDK
        // for another ad.
        if (isLoaded)
            return;
        if (isLoading)
            return;
        // Set before the SDK call so that a second call made before any callback arrives is
        // already skipped.
        isLoading = true;
        Debug.Log(DebugStr + " Loading");
        IronSource.Agent.loadInterstitial();
    }

    public void ShowInterstitial()
    {
        // Readiness comes from the SDK itself, not from the isLoaded flag.
        if (IronSource.Agent.isInterstitialReady())
        {
            IronSource.Agent.showInterstitial();
            // The analytics event reports true here because an ad was ready and shown.
            Debug.Log(DebugStr + " Show");
            //插屏广告是否加载成功
            GA_Ctrl.InterludeAdLoaded(true);
        }
        else
        {
            Debug.Log(DebugStr + " Show Failed");
            // Requests an ad so that a later show can succeed; the request is still skipped while
            // a load is in flight.
            LoadInterstitial();
            //插屏广告是否加载成功
            GA_Ctrl.InterludeAdLoaded(false);
        }
    }

    private void LoadDemandOnlyInterstitial()
    {
        IronSource.Agent.loadISDemandOnlyInterstitial(INTERSTITIAL_INSTANCE_ID);
    }


    private void ShowDemandOnlyInterstitial()
    {
        // When the ad is not ready, nothing is shown and, unlike ShowInterstitial, no load is
        // started.
        if (IronSource.Agent.isISDemandOnlyInterstitialReady(INTERSTITIAL_INSTANCE_ID))
        {
            IronSource.Agent.showISDemandOnlyInterstitial(INTERSTITIAL_INSTANCE_ID);
        }
        else
        {
        }
    }

    void InterstitialAdReadyEvent()
    {
        Debug.Log(DebugStr + " Loaded");
        // Clearing isLoading together with setting isLoaded keeps LoadInterstitial skipping until
        // the ad is used.
        isLoaded = true;
        isLoading = false;
    }

    void InterstitialAdLoadFailedEvent(IronSourceError error)
    {
        Debug.Log(DebugStr + " Load Failed" + error);
        // Clearing both flags lets the next LoadInterstitial call send a fresh request.
        isLoaded = false;
        isLoading = false;
    }

    void InterstitialAdShowSucceededEvent()
    {
        Debug.Log(DebugStr + " ShowSucceed");
        // A shown ad is used up, so both flags reset and the next load can fetch another.
        isLoaded = false;
        isLoading = false;
    }

    void InterstitialAdShowFailedEvent(IronSourceError error)
    {
        Debug.Log(DebugStr + " ShowFailed" + error);
        isLoaded = false;
        isLoading = false;
    }

    void InterstitialAdClickedEvent()
    {

    }

    void InterstitialAdOpenedEvent()
    {

    }

    void InterstitialAdClosedEvent()
    {
        Debug.Log(DebugStr + " Closed");
        // Closing also resets the flags, which covers closes that arrive without a show-succeeded
        // event.
        isLoaded = false;
        isLoading = false;
    }

    void InterstitialAdRewardedEvent()
    {

    }


    /// <summary>
    /// The demand-only handlers below are attached but have empty bodies, so these events change no
    /// state.
    /// </summary>
    void InterstitialAdReadyDemandOnlyEvent(string instanceId)
    {
    }

    void InterstitialAdLoadFailedDemandOnlyEvent(string instanceId, IronSourceError error)
    {

    }

    void InterstitialAdShowSucceededDemandOnlyEvent(string instanceId)
    {

    }

    void InterstitialAdShowFailedDemandOnlyEvent(string instanceId, IronSourceError error)
    {

    }

    void InterstitialAdClickedDemandOnlyEvent(string instanceId)
    {

    }

    void InterstitialAdOpenedDemandOnlyEvent(string instanceId)
    {

    }

    void InterstitialAdClosedDemandOnlyEvent(string instanceId)
    {

    }

    void InterstitialAdRewardedDemandOnlyEvent(string instanceId)
    {
    }
}
