/*
 * Fills the end-of-round results panel from the main role's hit count and score, then offers three
 * exits: back to the hall, a plain restart of the arena, or a restart after a rewarded video that
 * sets IsBigger. Whether a gem gift bag appears depends on a per-showing roll, the stored GiftShow
 * flag and the ad-loaded state. The ad-status listener, kept for the component's lifetime, and
 * show both route through one handler that toggles the ad-gated buttons.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///     End of round results screen.
/// </summary>
public class AccountUI : MonoBehaviour
{
    [SerializeField] [Tooltip("碰撞")] private Text hitText;
    [SerializeField] [Tooltip("奖励")] private Text awordText;
    [SerializeField] [Tooltip("礼包")] private GameObject giftBag;
    [SerializeField] [Tooltip("超级重新开始")] private GameObject biggerGo;
    private bool isCanShowBag;

    private void Awake()
    {
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.RewardVideoAdStatusChange, onRewardVideoAdStatusChange);
    }

    private void OnDestroy()
    {
        BaseManage<EventManage>.Manage.RemoveEventListener(EventKey.RewardVideoAdStatusChange, onRewardVideoAdStatusChange);
    }

    public void show()
    {
        hitText.text = "+" + SingleClass<GameManage>.Instance.MainRole.getHit();
        awordText.text = "+" + SingleClass<GameManage>.Instance.MainRole.getScore();
        // With ints, Random.Range excludes the upper bound, so this draws 1..10 and only 1, 2 or 3
        // pass: a 30% chance. It must be rolled before the handler call below, which reads it.
        isCanShowBag = Random.Range(1, 11) < 4;
        GA_Ctrl.SettlementScreenReviveloaded(SingleClass<GameManage>.Instance.IsRewardVideoAdLoaded);
        onRewardVideoAdStatusChange(SingleClass<GameManage>.Instance.IsRewardVideoAdLoaded);
        ZALNERIO.AdCtrl.Instance.ShowNativeAd();
        gameObject.SetActive(true);
    }

    public void returnToHall()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        GA_Ctrl.click_SettlementGoHome();
        ZALNERIO.AdCtrl.Instance.HideNativeAd();
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameReturnHall, null);
        gameObject.SetActive(false);
    }

    public void restartGame()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        GA_Ctrl.click_SettlementRestart();
        ZALNERIO.AdCtrl.Instance.HideNativeAd();
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameEnterArena, SingleClass<GameManage>.Instance.ArenaId);
        gameObject.SetActive(false);
    }

    public void restartGame_1()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        GA_Ctrl.click_SettlementExperienceGift();
        // The screen stays open here; it closes only if the ad callback reports success.
        ZALNERIO.AdCtrl.Instance.ShowRewardVideoAd(onResult_restart);
    }

    private void onResult_restart(bool result)
    {
        if (result)
        {
            ZALNERIO.AdCtrl.Instance.HideNativeAd();
            SingleClass<GameManage>.Instance.IsBigger = true;
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameEnterArena, SingleClass<GameManage>.Instance.ArenaId);
            gameObject.SetActive(false);
        }
    }

    public void btnCallBack_GetGift()
    {
        GA_Ctrl.click_SettlementCoinGift();
        ZALNERIO.AdCtrl.Instance.ShowRewardVideoAd(onResult_giftBag);
    }

    private void onResult_giftBag(bool result)
    {
        if (result)
        {
            // This only blocks later showings; the bag stays visible until the next ad status
            // change runs the handler.
            isCanShowBag = false;
            // The int overload excludes 81, so the reward is 50 to 80 gems.
            User.Manage.Gem += Random.Range(50, 81);
        }
    }

    private void onRewardVideoAdStatusChange(object obj)
    {
        // obj must be a boxed bool, which both the event and show pass. The bag shows only when
        // the ad is loaded, the stored GiftShow equals 1 and the roll succeeded.
        var loaded = (bool) obj;
        biggerGo.SetActive(loaded);
        if (PlayerPrefs.GetInt("GiftShow").Equals(1))
            giftBag.SetActive(loaded);
        else
            giftBag.SetActive(false);
        if (!isCanShowBag)
            giftBag.SetActive(false);
    }
}
