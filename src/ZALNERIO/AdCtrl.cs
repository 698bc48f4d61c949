/*
 * Starts the ad and attribution services once, in Awake, and then serves as the single entry point
 * for showing ads. Facebook is initialized or reactivated, and AppsFlyer is configured. ironSource
 * receives its user id and key before the interstitial and rewarded-video wrappers are created,
 * and a coroutine keeps requesting interstitials. The native ad component is found in Start, so
 * ShowNativeAd and HideNativeAd work only after that. Application pauses and the Facebook overlay
 * are forwarded so that the SDK and the game clock follow the app's focus.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

namespace ZALNERIO
{
    public class AdCtrl : MonoBehaviour
    {
        public static AdCtrl Instance;

        //IronSource广告id
        public static string uniqueUserId = "Hw";
        public static string appKey = "YOUR_IRONSOURCE_APP_KEY";

        public FB_NativeAd _NativeAd;
        private IS_Interstitial _Interstitial;
        private IS_RewardedVideo _RewardedVideo;

        public event System.Action OnRewardVideoAdStatusChange;

        private void Awake()
        {
            if (Instance == null)
            {
                // The first instance becomes Instance; a later one does not replace it, although
                // its Awake still runs the setup below.
                Instance = this;
            }

            //Face book 初始化
            if (!FB.IsInitialized)
            {
                FB.Init(InitCallback, OnHideUnity);
            }
            else
            {
                FB.ActivateApp();
            }

            //AppsFlyer初始化
            AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
            AppsFlyer.setAppID("YOUR_APPSFLYER_APP_ID");
            AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY");            

            //IronSource初始化
            IronSource.Agent.reportAppStarted();
            IronSourceConfig.Instance.setClientSideCallbacks(true);

            string id = IronSource.Agent.getAdvertiserId();
            Debug.Log("unity-script: IronSource.Agent.getAdvertiserId : " + id);
            Debug.Log("unity-script: IronSource.Agent.validateIntegration");
            IronSource.Agent.validateIntegration();
            Debug.Log("IronSource Init");

            IronSource.Agent.setUserId(uniqueUserId);
            // The agent is initialized before the wrappers below are created, so their Init calls
            // run after it.
            IronSource.Agent.init(appKey);

            _Interstitial = new IS_Interstitial();
            _Interstitial.Init();

            _RewardedVideo = new IS_RewardedVideo();
            _RewardedVideo.PlayStatusChanged += OnRewardAdStatusChange;
            _RewardedVideo.Init();

            // Requests an interstitial now and again every 30 seconds while this object stays
            // active; the loop never ends on its own.
            StartCoroutine(LoadInter());

            IronSource.Agent.setAdaptersDebug(true);
        }

        private void Start()
        {
            // GameObject.Find only returns active objects, so this path must exist and be active
            // when Start runs, or this line throws.
            _NativeAd = GameObject.Find("MainCanvas/Content/Battle/AccountUI/Bg/Advertising").transform.GetComponent<FB_NativeAd>();
        }

        void OnApplicationPause(bool isPaused)
        {
            Debug.Log("unity-script: OnApplicationPause = " + isPaused);
            // Passes every pause and resume on to ironSource.
            IronSource.Agent.onApplicationPause(isPaused);
        }

        IEnumerator LoadInter()
        {
            while (true)
            {
                _Interstitial.LoadInterstitial();
                yield return new WaitForSeconds(30);
            }
        }

        /// <summary>
        /// 结算展示插屏广告
        /// </summary>
        public void ShowInterAd()
        {
            _Interstitial.ShowInterstitial();
        }

        private void LoadRewardVideoAd()
        {            
        }

        public void ShowRewardVideoAd(System.Action<bool> playResult)
        {
            // The callback is subscribed to AdPlayResult before the show call, so it is already
            // attached when the wrapper reports the result.
            _RewardedVideo.AdPlayResult += playResult;
            _RewardedVideo.ShowRewardedVideo();
        }

        public bool IsRewardVideoAdLoaded
        {
            get
            {
                // Reports false until Awake has created the wrapper.
                if (_RewardedVideo != null)
                    return _RewardedVideo.IsRewardVideoAdLoaded();
                else
                    return false;
            }
        }

        private void OnRewardAdStatusChange()
        {
            if (null != OnRewardVideoAdStatusChange)
            {
                OnRewardVideoAdStatusChange();
            }
        }

        private void LoadNativeAd()
        {
            
        }

        public void ShowNativeAd()
        {
            _NativeAd.Show();
        }

        public void HideNativeAd()
        {
            _NativeAd.Hide();
        }

        #region Facebook

        private void InitCallback()
        {
            // Sends the activation event only when Init actually succeeded.
            if (FB.IsInitialized)
            {
                // Signal an app activation App Event
                FB.ActivateApp();
            }
            else
            {
                Debug.Log("Failed to Initialize the Facebook SDK");
            }
        }

        private void OnHideUnity(bool isGameShown)
        {
            // Runs when the Facebook overlay appears or hides: the game clock stops while the game
            // is hidden and returns to normal speed when it is shown again, whatever timeScale was
            // before.
            if (!isGameShown)
            {
                // Pause the game - we will need to hide
                Time.timeScale = 0;
            }
            else
            {
                // Resume the game - we're getting focus again
                Time.timeScale = 1;
            }
        }

        #endregion
    }
}
