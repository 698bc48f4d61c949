/*
 * Main-menu controller for the gem count, player name, current skin, music toggle, ad-removal
 * button and a timed video gift. Awake subscribes to global events so the hall hides on arena
 * entry, refreshes gems on GemChange, redraws the skin on ChangeSkin and re-shows itself on
 * HallInit. Claiming the gift reads a PackAgeData row, sets User's next claim time and plays an
 * animation whose callback finishes the award. It then restarts a once-per-second countdown that
 * drives the timer text and the gift button. Gift state is shared with User through getGiftId,
 * ShowGiftvideo and nextGetGiftTime.
 */
using UnityEngine;
using System.Collections;
using System;

public class HallUIManage:MonoBehaviour
{
    /// <summary>
    /// 钻石购买面板
    /// </summary>
    [SerializeField, Tooltip("钻石购买面板")] CurrencyUI currencyUI;
    /// <summary>
    /// 礼包动画
    /// </summary>
    [SerializeField, Tooltip("礼包动画")] HallGiftUI giftUI;

    [Space(20)]
    /// <summary>
    /// 钻石
    /// </summary>
    [SerializeField, Tooltip("钻石")] UnityEngine.UI.Text gemNum;
    /// <summary>
    /// 玩家昵称
    /// </summary>
    [SerializeField, Tooltip("玩家名字")]UnityEngine.UI.InputField nameText;

    /// <summary>
    /// 使用中的皮肤
    /// </summary>
    [SerializeField, Tooltip("使用中的皮肤")]
    UnityEngine.UI.RawImage skinIcon;

    [Space(20)]
    /// <summary>
    /// 音乐按钮
    /// </summary>
    [SerializeField, Tooltip("音乐按钮 开")]
    GameObject bgmOn;
    /// <summary>
    /// 音乐按钮
    /// </summary>
    [SerializeField, Tooltip("音乐按钮 关")]
    GameObject bgmOff;
    /// <summary>
    /// 钻石
    /// </summary>
    [SerializeField, Tooltip("钻石飞入动画")]
    GameObject gems;
    /// <summary>
    ///  视频礼包
    /// </summary>
    [SerializeField, Tooltip("领取钻石")] GameObject giftvideo;
    /// <summary>
    ///  礼包图
    /// </summary>
    [SerializeField, Tooltip("是否能够领取")] UnityEngine.UI.Image giftCtrl;
    /// <summary>
    /// 倒计时
    /// </summary>
    [SerializeField, Tooltip("礼包倒计时")] UnityEngine.UI.Text giftTime;
    /// <summary>
    /// 礼包动画
    /// </summary>
    [SerializeField, Tooltip("礼包动画播放器")]UnityEngine.Animator animator;
    /// <summary>
    /// 礼包常态
    /// </summary>
    [SerializeField, Tooltip("礼包常态")] Sprite giftNormalcy;
    [SerializeField, Tooltip("去广告")]GameObject adFree;
    /// <summary>
    /// PlayerPrefs key holding 1 after a successful ad-removal purchase; that value keeps the
    /// purchase button hidden across launches.
    /// </summary>
    string adStats = "AdvertisingStats";

    private void Awake()
    {
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.GameEnterArena, hideHall);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.GemChange, upDateHall);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.ChangeSkin, changeSkin);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.HallInit, init);
        // Exactly one of the two music icons is active; SavePlayState 1 shows the "on" icon.
        bgmOn.SetActive(SoundManager.Manage.SavePlayState == 1);
        bgmOff.SetActive(!(SoundManager.Manage.SavePlayState == 1));
        upDateHall(null);
        nameText.text = User.Manage.Name;
        // Reads the flag written by onResulit_adFree.
        if (PlayerPrefs.GetInt(adStats, 0).Equals(1))
        {
            adFree.SetActive(false);
        }
    }

    private void init(object obj)
    {
        // Reactivates the panel that hideHall turned off when an arena was entered.
        gameObject.SetActive(true);
        changeSkin(null);
        upCdGift(); //更新礼包按钮
    }

    public void arenaBtnCallBack(int arenaId)
    {
        // GameManage.ArenaInit casts this payload to int as the arena id.
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameEnterArena, arenaId);
    }

    private void hideHall(object obj)
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 设置名字
    /// </summary>
    public void setPlayerName()
    {
        // The Name setter saves the profile immediately.
        User.Manage.Name = nameText.text;
        GA_Ctrl.click_EditName();
    }

    private void upDateHall(object obj)
    {
        gemNum.text = User.Manage.Gem + string.Empty;
    }

    /// <summary>
    /// 改变皮肤
    /// </summary>
    /// <param name="obj"></param>
    private void changeSkin(object obj)
    {
        ItemData skin = DataManage.Manage.getTable<ItemData>().getData(User.Manage.UseSkin);
        //更新
        skinIcon.texture = Resources.Load<Texture>(string.Format("Role/Skin/Round_{0:D}", skin.resource));
    }

    private void upCdGift()
    {
        animator.enabled = false;
        gems.SetActive(false);
        giftCtrl.sprite = giftNormalcy;
        giftvideo.SetActive(false);
        // The gift only appears when ShowGiftvideo is 1. A getGiftId of 0 means the first gift is
        // free right away; otherwise the countdown runs, and only while the panel is active,
        // because Unity cannot start coroutines on an inactive object.
        if (User.Manage.ShowGiftvideo.Equals(1))
        {
            if (User.Manage.getGiftId.Equals(0))
            {
                giftTime.text = "free";
                giftvideo.SetActive(true);
                giftCtrl.raycastTarget = true;
            }
            else if (gameObject.activeSelf)
            {
                StopAllCoroutines();
                StartCoroutine(upGiftTime());
            }
        }
    }

    public void btnCallBack_Rank()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        BaseManage<OnlineLeaderboards>.Manage.showLeaderboard();
    }

    public void click_Set(int state)
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        SoundManager.Manage.SavePlayState = state;
        GA_Ctrl.click_Set();
    }

    public void btnCallBack_addDiamond()
    {
        GA_Ctrl.click_addDiamond();
        currencyUI.show();
    }

    public void btnCallBack_giftvideo()
    {
        GA_Ctrl.click_giftvideoclick();
        // Advances the gift step, capped at 2: 0 goes to 1, 1 to 2, 2 stays 2.
        User.Manage.getGiftId = Mathf.Min(User.Manage.getGiftId + 1, 2);
        PackAgeData data = DataManage.Manage.getTable<PackAgeData>().getData(User.Manage.getGiftId);
        // Starts the cooldown at data.waitTime seconds from now.
        User.Manage.setNextGetGiftTime(data.waitTime);
        // An awardData[0] of 1 means a gem reward; any other value is treated as a skin id.
        if (data.awardData[0].Equals(1))
        {
            // The max is raised by 1 because integer Range excludes it: awardData {1, 10, 20}
            // gives 10 to 20 gems.
            int gem = UnityEngine.Random.Range(data.awardData[1], data.awardData[2] + 1);
            User.Manage.Gem += gem;
            // Gems are credited at once; the animation callback only shows the fly-in effect.
            giftUI.setEventCallBack(() => { gems.SetActive(true); });

        }else
        {
            giftUI.setEventCallBack(()=>
            {
                // For skins, the award and the GetAward event wait until the animation fires its
                // callback.
                User.Manage.setNextGetGiftTime(data.waitTime);
                SingleClass<GameManage>.Instance.isGetAwardForGift = true;
                User.Manage.addSkin(data.awardData[0]);
                BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GetAward, data.awardData[0]);
            });

        }
        // Enabling the animator plays the gift animation that ends in the callback set above.
        animator.enabled = true;
        StopAllCoroutines();
        StartCoroutine(upGiftTime());
    }

    /// <summary>
    /// 更新礼品
    /// </summary>
    /// <returns></returns>
    private IEnumerator upGiftTime()
    {
        DateTime nextGiftTime = Convert.ToDateTime(User.Manage.nextGetGiftTime);
        DateTime now = System.DateTime.Now;
        TimeSpan ts1 = new TimeSpan(nextGiftTime.Ticks);
        TimeSpan ts2 = new TimeSpan(now.Ticks);
        TimeSpan tsSub = ts1.Subtract(ts2);
        // Remaining seconds until the stored claim time; zero or negative skips the loop and shows
        // "free" straight away.
        int seconds = (int)tsSub.TotalSeconds;
        giftCtrl.raycastTarget = false;
        while (seconds > 0)
        {
            // Decrements before displaying, so the first value shown is one second below the
            // computed remainder.
            seconds--;
            TimeSpan ts = new TimeSpan(0, 0, seconds);
            // The timer and gift button show only when hours are at least 7 with minutes at least
            // 30, or under an hour with minutes at most 30: 7:45:00 and 0:20:00 show, while
            // 3:10:00 and 0:40:00 hide them.
            if ((ts.Hours >= 7 && ts.Minutes >= 30) || (ts.Hours == 0 && ts.Minutes <= 30))
            {
                giftTime.text = string.Format("{0:D}:{1:D}:{2:D}", ts.Hours, ts.Minutes, ts.Seconds);
                giftvideo.SetActive(true);
            }
            else
            {
                giftvideo.SetActive(false);
            }
            yield return new WaitForSeconds(1);
        }
        giftTime.text = "free";
        // Clickable again once the countdown ends.
        giftCtrl.raycastTarget = true;
    }

    public void btnCallBack_adFree()
    {
        // Purchases product "1000"; the result arrives in onResulit_adFree.
        ZALNERIO.IAPCtrl.BuyProduct("1000", onResulit_adFree);
    }

    private void onResulit_adFree(bool resulit)
    {
        if (resulit)
        {
            adFree.SetActive(false);
            PlayerPrefs.SetInt(adStats, 1);
        }
    }
}
