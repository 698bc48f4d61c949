/*
 * Connects IronSource rewarded video callbacks to two events for the rest of the game. isLoaded
 * mirrors the SDK's availability reports, and PlayStatusChanged fires whenever that state changes.
 * AdPlayResult answers one ad play: true when a reward is granted, false when showing fails. Init
 * must run before these callbacks reach this object. AdPlayResult is cleared after each answer, so
 * a caller subscribes again before every ShowRewardedVideo.
 */
using System;
public class IS_RewardedVideo
{
	//激励视频广告激励视频 instanceId.默认为"0"
	public static string REWARDED_INSTANCE_ID = "0";
	private string DebugStr = "RewardedVideo";
	private bool isLoaded = false;
	public event System.Action<bool> AdPlayResult;
	public event System.Action PlayStatusChanged;

	//初始化激励视频事件.
	public void Init()
	{
        UnityEngine.Debug.Log(DebugStr + " Init");
        // These subscriptions are to static IronSource events and are added on every Init call, so
        // calling Init twice makes each handler run twice.
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
        IronSourceEvents.onRewardedVideoAdClickedEvent += RewardedVideoAdClickedEvent;

        // DemandOnlyRV events
        IronSourceEvents.onRewardedVideoAdOpenedDemandOnlyEvent += RewardedVideoAdOpenedDemandOnlyEvent;
        IronSourceEvents.onRewardedVideoAdClosedDemandOnlyEvent += RewardedVideoAdClosedDemandOnlyEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedDemandOnlyEvent += RewardedVideoAvailabilityChangedDemandOnlyEvent;
        IronSourceEvents.onRewardedVideoAdRewardedDemandOnlyEvent += RewardedVideoAdRewardedDemandOnlyEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedDemandOnlyEvent += RewardedVideoAdShowFailedDemandOnlyEvent;
        IronSourceEvents.onRewardedVideoAdClickedDemandOnlyEvent += RewardedVideoAdClickedDemandOnlyEvent;
    }

    //是否获取到视频
	public bool IsRewardVideoAdLoaded()
	{
		return isLoaded;
	}

	//播放视频广告.
	public void ShowRewardedVideo()
	{
		// Availability is asked from the SDK at show time rather than read from isLoaded.
		if (IronSource.Agent.isRewardedVideoAvailable())
		{
			IronSource.Agent.showRewardedVideo();
            UnityEngine.Debug.Log(DebugStr + " Show");
        }
        else
        {
            UnityEngine.Debug.Log(DebugStr + " Show Failed ad false");
            // No video is shown, so the caller is answered now and not by a later ad.
            if (AdPlayResult != null)
            {
                AdPlayResult.Invoke(false);
                AdPlayResult = null;
            }
        }
	}

    private void ShowDemandOnlyRewardedVideo()
    {
        // Plays only when the SDK reports the REWARDED_INSTANCE_ID video ready; otherwise nothing
        // happens and no event is raised.
        if (IronSource.Agent.isISDemandOnlyRewardedVideoAvailable(REWARDED_INSTANCE_ID))
        {
            IronSource.Agent.showISDemandOnlyRewardedVideo(REWARDED_INSTANCE_ID);
        }
    }

    //广告可用状态改变时回调.
    //@canShowAd 是否可用.
    private void RewardedVideoAvailabilityChangedEvent(bool canShowAd)
	{
		// Both branches notify PlayStatusChanged, so listeners can refresh from
		// IsRewardVideoAdLoaded.
		if (canShowAd)
		{
			UnityEngine.Debug.Log(DebugStr + " Loaded");
			isLoaded = true;
			if (PlayStatusChanged != null)
			{
				PlayStatusChanged.Invoke();
			}
		}
		else
		{
			UnityEngine.Debug.Log(DebugStr + " Load Failed");
            isLoaded = false;
			if (PlayStatusChanged != null)
			{
				PlayStatusChanged.Invoke();
			}
        }
    }

    //视频广告打开时调用
    private void RewardedVideoAdOpenedEvent()
    {

    }

    //当广告被关闭时回调
    private void RewardedVideoAdClosedEvent()
	{
		UnityEngine.Debug.Log(DebugStr + " Closed");
		// Closing spends the loaded video, so isLoaded stays false until the SDK reports
		// availability again; the close itself does not answer AdPlayResult.
		isLoaded = false;
		if (PlayStatusChanged != null)
		{
			PlayStatusChanged.Invoke();
		}
    }

	//视频播放失败事件
	private void RewardedVideoAdShowFailedEvent(IronSourceError error)
	{
        UnityEngine.Debug.Log(DebugStr + " Show Failed");
        isLoaded = false;
		// A failed show answers the waiting caller with false and clears the subscription.
		if (AdPlayResult != null)
		{
			AdPlayResult.Invoke(false);
			AdPlayResult = null;
		}

		if (PlayStatusChanged != null)
		{
			PlayStatusChanged.Invoke();
		}
	}

    //当获得广告奖励时触发
    private void RewardedVideoAdRewardedEvent(IronSourcePlacement ssp)
    {
        UnityEngine.Debug.Log(DebugStr + " Succeed");
        // The reward callback is the only place AdPlayResult gets true. It is cleared before
        // PlayStatusChanged fires, so listeners of that event see no pending result.
        isLoaded = false;
        if (AdPlayResult != null)
        {
            AdPlayResult.Invoke(true);
            AdPlayResult = null;
        }
        
        if (PlayStatusChanged != null)
        {
            PlayStatusChanged.Invoke();
        }
    }

    private void RewardedVideoAdStartedEvent()
    {

    }

    private void RewardedVideoAdEndedEvent()
    {

    }

    private void RewardedVideoAdClickedEvent(IronSourcePlacement ssp)
    {

    }

    #region DemandOnlyRV events implementation

    void RewardedVideoAvailabilityChangedDemandOnlyEvent(String instanceId, bool canShowAd)
    {

    }

    void RewardedVideoAdOpenedDemandOnlyEvent(String instanceId)
    {

    }

    void RewardedVideoAdRewardedDemandOnlyEvent(String instanceId, IronSourcePlacement ssp)
    {

    }
    void RewardedVideoAdClosedDemandOnlyEvent(String instanceId)
    {

    }

    void RewardedVideoAdStartedDemandOnlyEvent(String instanceId)
    {
        
    }
    void RewardedVideoAdEndedDemandOnlyEvent(String instanceId)
    {

    }
    void RewardedVideoAdShowFailedDemandOnlyEvent(String instanceId, IronSourceError error)
    {

    }
    void RewardedVideoAdClickedDemandOnlyEvent(String instanceId, IronSourcePlacement ssp)
    {

    }
    #endregion
  
}
