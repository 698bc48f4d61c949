/*
 * Fills a native ad panel. Whenever the panel is enabled, it first shows a bundled fallback ad,
 * then requests a live Audience Network ad whose title, text and button label replace the fallback
 * once loaded. OnGUI copies in the ad images as their downloads finish. A failed request puts the
 * fallback back, and success or failure is reported through GA_Ctrl. Show and Hide toggle the
 * object, so each Show starts a new request and each Hide disposes the current ad.
 */
using UnityEngine;
using UnityEngine.UI;
using AudienceNetwork;

[RequireComponent(typeof(CanvasRenderer), typeof(RectTransform))]
public class FB_NativeAd : MonoBehaviour
{

    private string DebugLogStr = "NativeAd";
    private NativeAd nativeAd;

    [Header("Text:")]
    public Text title;
    public Text socialContext;

    [Header("Images:")]
    public Image coverImage;
    public Image iconImage;

    [Header("Buttons:")]
    public Text callToAction;
    public Button callToActionButton;

    #region Unity methods
    void OnGUI()
    {
        // Images download in coroutines, so they are checked on every GUI pass and copied as soon
        // as each one exists.
        if (nativeAd != null)
        {
            if (nativeAd.CoverImage != null)
            {
                coverImage.sprite = nativeAd.CoverImage;
            }

            if (nativeAd.IconImage != null)
            {
                iconImage.sprite = nativeAd.IconImage;
            }
        }
    }

    void OnEnable()
    {
        // The fallback content goes in first so the panel is never empty while the request is
        // pending.
        LoadLocalAd();
        LoadAd();
    }

    void OnDestroy()
    {
        if (nativeAd)
        {
            nativeAd.Dispose();
        }
        Debug.Log(DebugLogStr + " was destroyed!");
    }
    #endregion

    /// <summary>
    /// 加载广告
    /// </summary>
    private void LoadAd()
    {
        // Create a native ad request with a unique placement ID (generate your own on the Facebook app settings).
        // Use different ID for each ad placement in your game.
        NativeAd nativeAd = new NativeAd("YOUR_PLACEMENT_ID");
        // Kept in the field so that OnGUI, Hide and OnDestroy act on the latest request.
        this.nativeAd = nativeAd;

        // Set a registered Game Object with UI Buttons 
        nativeAd.RegisterGameObjectForImpression(gameObject, new Button[] { callToActionButton });

        // Ad Callbacks:
        nativeAd.NativeAdDidLoad = () =>
        {
            Debug.Log(DebugLogStr + " Loaded");
            // The live ad's button replaces the fallback's store link.
            callToActionButton.onClick.RemoveListener(OpenLocalAd);
           

            Debug.Log (DebugLogStr + "Loading images...");
            StartCoroutine(nativeAd.LoadIconImage(nativeAd.IconImageURL));
            StartCoroutine(nativeAd.LoadCoverImage(nativeAd.CoverImageURL));
            Debug.Log (DebugLogStr + "Images loaded");

            title.text = nativeAd.Title;
            socialContext.text = nativeAd.SocialContext;
            callToAction.text = nativeAd.CallToAction;

            GA_Ctrl.SettlementInterludeAdShow(true);
        };

        nativeAd.NativeAdDidFailWithError = (string error) =>
        {
            Debug.Log(DebugLogStr + " Load Failed");
            // Restores the bundled icon, cover, texts and button action.
            LoadLocalAd();

            GA_Ctrl.SettlementInterludeAdShow(false);
        };

        nativeAd.NativeAdWillLogImpression = () =>
        {
        };

        nativeAd.NativeAdDidClick = () =>
        {
        };

        // Initiate a request to load an ad.
        nativeAd.LoadAd();

        Debug.Log(DebugLogStr + " Loading");
    }

    public void Show()
    {
        // Enabling the object runs OnEnable, which starts a fresh request.
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        if (nativeAd)
        {
            nativeAd.Dispose();
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 加载失败后显示的本地广告
    /// </summary>
    public void LoadLocalAd()
    {
        Sprite icon = Resources.Load("HLWD/FB_Icon", typeof(Sprite)) as Sprite;
        iconImage.sprite = icon;

        Sprite cover = Resources.Load("HLWD/FB_Cover", typeof(Sprite)) as Sprite;
        coverImage.sprite = cover;

        title.text="Tankr.io";
        socialContext.text = "FREE · Realtime tank battle. ";
        callToAction.text = "Install Now";

        // Removing the listener before adding it keeps a single listener, however often the
        // fallback is applied.
        callToActionButton.onClick.RemoveListener(OpenLocalAd);
        callToActionButton.onClick.AddListener(OpenLocalAd);
    }

    private void OpenLocalAd()
    {
        Application.OpenURL("market://details?id=io.tankr");
    }

}
