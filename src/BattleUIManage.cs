/*
 * Drives the in-match HUD from events published through EventManage. BattleInit resets the panels
 * and starts the optional countdown, role events refresh the score, weight, kill and leaderboard
 * text, and a player death either offers one revive or raises GameOver. GameOver may come from the
 * countdown, a refused revive or elsewhere; its handler decides on an interstitial ad and a
 * one-time gift, then opens either the plain results panel or the ranking reward panel. Per-match
 * state is the revive flag and the last-ten-seconds flag, both reset in init.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using ZALNERIO;
public class BattleUIManage : MonoBehaviour 
{
    [SerializeField]
    [Tooltip("摇杆")]
    JoyStick joyStick;
    [SerializeField]
    [Tooltip("生化模式遮罩")]
    GameObject shMask;
    [SerializeField]
    [Tooltip("普通模式遮罩")]
    GameObject puMask;
    [SerializeField]
    [Tooltip("加速技能")]
    Skill_SpeedUp skill_SpeedUp;
    [SerializeField]
    [Tooltip("分身技能")]
    Skill_Clone skill_Clone;
    [SerializeField]
    [Tooltip("结算面板")]
    AccountUI accountUI;
    [SerializeField]
    [Tooltip("复活面板")]
    RiseAgainUI riseAgainUI;
    [SerializeField]
    [Tooltip("排行榜")]
    RankingUI rankingUI;
    [SerializeField]
    [Tooltip("击杀广播")]
    KillRadioUI killRadioUI;
    [SerializeField]
    [Tooltip("结算礼包")]
    GiftUI giftUI;

    [Space(20)]
    [SerializeField]
    [Tooltip("积分")]
    Text scoreText;
    [SerializeField]
    [Tooltip("体重")]
    Text weightText;
    [SerializeField]
    [Tooltip("击杀数")]
    Text killText;

    [Space(20)]
    [SerializeField]
    [Tooltip("排行板")]
    GameObject[] rankingGoArray;
    /// <summary>
    /// One RankingItem per leaderboard slot, attached in Awake; index i shows the role in place
    /// i+1.
    /// </summary>
    RankingItem[] rankingItemArray;
    [SerializeField]
    [Tooltip("玩家排名")]
    GameObject player;
    /// <summary>
    /// Separate row that shows the main role together with its place, even when that role is below
    /// the visible slots.
    /// </summary>
    RankingItem playerRanking;
    [SerializeField]
    [Tooltip("倒计时")]
    Text timer;

    /// <summary>
    /// PlayerPrefs key; once it is set to 1, the end-of-match gift never shows again on this
    /// device.
    /// </summary>
    string isShowedCdGift = "GiftShow";
    /// <summary>
    /// True until the single revive of a match has been offered; init sets it back.
    /// </summary>
    bool isCanRecur;
    /// <summary>
    /// Set by the countdown while fewer than 10 seconds remain, which blocks the revive offer.
    /// </summary>
    bool isCountdown;


    /// <summary>
    /// Subscriptions are made once for the life of this component, and the ranking rows are
    /// attached here so that init and the handlers can use them.
    /// </summary>
    private void Awake()
    {
        EventManage.Manage.AddEventListener(EventKey.PlayRoleChange, setMainPlayer);
        EventManage.Manage.AddEventListener(EventKey.PlayRoleDataChange, upRoleData);
        EventManage.Manage.AddEventListener(EventKey.PlayRoleWeight, upRoleWeight);      
        EventManage.Manage.AddEventListener(EventKey.RoleDataChange, upRankingData);     
        EventManage.Manage.AddEventListener(EventKey.RoleBySlain, showRadio);
        EventManage.Manage.AddEventListener(EventKey.PlayRoleDie, onPlayRoleDie);
        EventManage.Manage.AddEventListener(EventKey.GameOver,endGame);
        EventManage.Manage.AddEventListener(EventKey.BattleInit, init);
    

        rankingItemArray = new RankingItem[rankingGoArray.Length];
        for (int i = 0; i < rankingGoArray.Length; i++)
        {
            rankingItemArray[i] = rankingGoArray[i].AddComponent<RankingItem>();
        }

        playerRanking = player.AddComponent<RankingItem>();
    }

    /// <summary>
    /// The payload must be the match's ArenaData. Every leaderboard row is cleared to its
    /// placeholder and the results, ranking and gift panels are hidden, so nothing from a previous
    /// match stays on screen.
    /// </summary>
    void init(object obj)
    {
        ArenaData arenaData = (ArenaData)obj;

        gameObject.SetActive(true);
        isCountdown = false;
        isCanRecur = true;

        // Drops pending Invoke calls and stops the last match's countdown, so no timer ticks
        // into this match.
        CancelInvoke();
        StopAllCoroutines();
        if (arenaData.existsTime > 0)
        {
            timer.transform.parent.gameObject.SetActive(true);
            StartCoroutine(upDateTime(arenaData.existsTime));
        }
        else
        {
            timer.transform.parent.gameObject.SetActive(false);
        }


        // Arena mask 1 selects the first overlay; any other value selects the second.
        shMask.SetActive(arenaData.mask == 1);
        puMask.SetActive(arenaData.mask != 1);
        skill_SpeedUp.reset();
        playerRanking.showItem(null);
        for (int i = 0; i < rankingItemArray.Length; i++)
        {
            rankingItemArray[i].showItem(null);
        }
        accountUI.gameObject.SetActive(false);
        rankingUI.gameObject.SetActive(false);
        giftUI.gameObject.SetActive(false);
        AdCtrl.Instance.HideNativeAd();
    }

    void upRoleData(object obj)
    {
        Role role = (Role)obj;
        scoreText.text = string.Format("SCORE: {0:F0}", role.getScore());
        killText.text = string.Format("KILL: {0:d}", role.getKill());
    }

    void upRoleWeight(object obj)
    {
        weightText.text = string.Format("WEIGHT: {0:s}", obj.ToString());
    }

    /// <summary>
    /// The payload is ignored; the whole board is rebuilt from AIManage's list plus the main role.
    /// </summary>
    void upRankingData(object obj)
    {
        List<Role> roles = AIManage.Manage.AiRoleList;
        // The main role joins the shared AI list only for sorting and is removed at the end. The
        // list is left holding just the AI roles, now in score order.
        roles.Add(GameManage.Instance.MainRole);

        // Sorts by descending score, so index 0 is the leader.
        roles.Sort((Role x, Role y) => { return y.getScore().CompareTo(x.getScore()); });

        for (int i = 0; i < roles.Count; i++)
        {
            if (i < rankingItemArray.Length)
            {
                rankingItemArray[i].showItem(roles[i]);
            }

            if (roles[i] == GameManage.Instance.MainRole)
            {
                playerRanking.showItem(roles[i], i);
            }
        }

        roles.Remove(GameManage.Instance.MainRole);
    }


    /// <summary>
    /// Counts whole seconds down once per second. While GameStop is set, the display still
    /// refreshes but the count holds. At zero, GameOver is raised. Example: 75 remaining shows "1 :
    /// 15".
    /// </summary>
    IEnumerator upDateTime(int arenaTime)
    {
        while (arenaTime > 0)
        {
            if (!GameManage.Instance.GameStop)
            {
                arenaTime--;
            }
            TimeSpan ts = new TimeSpan(0, 0, arenaTime);
            timer.text = string.Format("{0:D} : {1:D}", ts.Minutes, ts.Seconds);

            // True once arenaTime is 9 or less.
            isCountdown = arenaTime < 10;
            yield return new WaitForSeconds(1);
        }
        EventManage.Manage.InvokeEvent(EventKey.GameOver, null);
    }

    /// <summary>
    /// Revive is offered only if this match has not used it, the countdown is not in its last 10
    /// seconds and a reward video is loaded. Otherwise the countdown stops and GameOver is raised
    /// at once. Either way, the joystick is told of the death.
    /// </summary>
    void onPlayRoleDie(object obj)
    {
        bool isLoaded = GameManage.Instance.IsRewardVideoAdLoaded;
        if (isCanRecur) { GA_Ctrl.ScreenReviveloaded(isLoaded); }

        if (isCanRecur && !isCountdown && isLoaded )
        {
            isCanRecur = false;
            riseAgainUI.show();
        }
        else
        {
            StopAllCoroutines();
            EventManage.Manage.InvokeEvent(EventKey.GameOver, null);
        }
        joyStick.onPlayRoleDie();
    }

    /// <summary>
    /// The interstitial shows when two earlier matches skipped it, or when this match ran more than
    /// 30 real seconds since StartGameTime; showing it resets the counter, and otherwise the
    /// counter grows by one. Example: three short matches in a row give counts 1, 2, then an ad.
    /// </summary>
    void endGame(object obj)
    {
        if (GameManage.Instance.UnShowInter.Equals(2))
        {
            GameManage.Instance.UnShowInter = 0;
            AdCtrl.Instance.ShowInterAd();
        }
        else if (Time.realtimeSinceStartup - GameManage.Instance.StartGameTime > 30 )
        {
            GameManage.Instance.UnShowInter = 0;
            AdCtrl.Instance.ShowInterAd();
        }
        else {
            GameManage.Instance.UnShowInter++;
        }

        // The gift pop-up needs ShowGiftvideo at 0 and the PlayerPrefs flag unset; both are set
        // here, so it appears only once.
        if (User.Manage.ShowGiftvideo.Equals(0))
        {
            if (!PlayerPrefs.GetInt(isShowedCdGift,0).Equals(1))
            {
                User.Manage.ShowGiftvideo = 1;
                PlayerPrefs.SetInt(isShowedCdGift, 1);
                giftUI.show();
            }
        }

        // Arenas with an empty rankAward get the plain results panel; all others get the ranking
        // reward panel.
        ArenaData arena = DataManage.Manage.getTable<ArenaData>().getData(GameManage.Instance.ArenaId);
        if (string.IsNullOrEmpty(arena.rankAward))
        {
            accountUI.show();
        }
        else
        {
            rankingUI.showRanking();
        }
    }

    void showRadio(object obj)
    {
        killRadioUI.showRadio((List<string>)obj);
    }

    /// <summary>
    /// Rebinds the controls to the new main role. The joystick's old move listeners are cleared
    /// first, so only this role receives movement.
    /// </summary>
    void setMainPlayer(object obj)
    {
        Role mainRole = (Role)obj;
        setJoyStickMoveEvent(mainRole.doMove);
        skill_SpeedUp.init(mainRole.speedUpCallBack);
        skill_Clone.init(mainRole.doRoleCloned, mainRole.showCloneShade);
        upRoleData(mainRole);
    }

    void setJoyStickMoveEvent(Action<Vector3> joyStickMoveCallBack)
    {
        joyStick.clearMoveEvent();
        joyStick.addMoveEvent(joyStickMoveCallBack);
    }
}
