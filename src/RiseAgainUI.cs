/*
 * Offers the killed player a revive by rewarded video while a 10-second ring drains; running out
 * of time counts as pressing continue, which ends the game. A successful ad fires
 * PlayRoleRiseAgain, a failed one GameOver.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///     Revive screen with a countdown.
/// </summary>
public class RiseAgainUI : MonoBehaviour
{
    [SerializeField] [Tooltip("积分")] private Text scoreText;
    [SerializeField] [Tooltip("击杀者")] private Text killText;
    [SerializeField] [Tooltip("计时圏")] private Image timer;
    private bool isLook;

    public void show()
    {
        killText.text = string.Format("You are killed by <color=#FF0000FF>{0:s}</color> !",
            SingleClass<GameManage>.Instance.MainRole.Aggressor);
        scoreText.text = SingleClass<GameManage>.Instance.MainRole.getScore() + string.Empty;
        gameObject.SetActive(true);
        isLook = false;
        // Deactivating this object stops its coroutines, so each close ends the countdown and each
        // show starts a fresh one.
        StartCoroutine(countDown(10f));
    }

    private IEnumerator countDown(float endTime)
    {
        while (endTime > 0f)
        {
            // isLook pauses the countdown once the ad is requested.
            if (!isLook)
                endTime -= Time.deltaTime;
            // Fill is remaining time over 10 seconds: after 2.5 seconds it is 0.75.
            timer.fillAmount = Mathf.Clamp01(endTime / 10f);
            yield return new WaitForEndOfFrame();
        }
        // Timing out takes the close button path, including its sound and the click_Continue call.
        btnCallBack_Close();
    }

    public void btnCallBack_Again()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        isLook = true;
        GA_Ctrl.click_Revive();
        ZALNERIO.AdCtrl.Instance.ShowRewardVideoAd(onResult_Again);
        gameObject.SetActive(false);
    }

    private void onResult_Again(bool result)
    {
        if (result)
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayRoleRiseAgain, null);
        else
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameOver, null);
    }

    public void btnCallBack_Close()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        GA_Ctrl.click_Continue();
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameOver, null);
        gameObject.SetActive(false);
    }
}
