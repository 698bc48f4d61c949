/*
 * Charge-and-release skill button. While it is held and usable, a per-frame loop sweeps a split
 * value between 0.1 and 0.9 and reports the remaining fraction to usingCallBack. On release,
 * skillCallBack receives the final split and the skill disables itself. Usability comes only from
 * PlayRoleUpSkillState events, whose payload must be a bool. init must supply a usingCallBack
 * before any release, because it is called there without a null check.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 使用技能类
/// </summary>
public class Skill_Clone : MonoBehaviour, BaseSkill {
    [SerializeField] [Tooltip("按钮图片")]
    Image btnIcon;
    [SerializeField] [Tooltip("正常精灵")]
    Sprite normalSprite;
    [SerializeField] [Tooltip("高亮精灵")]
    Sprite highlightSprite;
    //鼠标按下
    bool mouseDown;
    //能使用
    bool isCanUse;
    ////回调
    System.Action<float> skillCallBack;
    System.Action<float> usingCallBack;
    float maxEnergy = .9f;
    float splitValue = .1f;
    bool isRising = true;
    private void Awake() {
        EventManage.Manage.AddEventListener(EventKey.PlayRoleUpSkillState, upSkillState);
    }
    private void OnDestroy() {
        EventManage.Manage.RemoveEventListener(EventKey.PlayRoleUpSkillState, upSkillState);
    }
    public void init(System.Action<float> skillCallBack , System.Action<float> usingCallBack) {
        this.skillCallBack = skillCallBack;
        this.usingCallBack = usingCallBack;
    }
    public void onMouseDown() {
        // Pressing while unusable starts nothing, so the matching release is ignored because
        // mouseDown stays false.
        if(isCanUse) {
            StartCoroutine("useSkill");
        }
    }
    public void onMouseUp() {
        if(mouseDown) {
            StopCoroutine("useSkill");
            if(skillCallBack != null && isCanUse) {
                skillCallBack(splitValue);
            }
            mouseDown = false;
            splitValue = .1f;
            // Resets the display to full and keeps the skill disabled until the event enables it
            // again.
            usingCallBack(1f);
            upSkillState(false);
        }
    }
    IEnumerator useSkill() {
        mouseDown = true;
        while(mouseDown) {
            if(splitValue >= maxEnergy) {
                isRising = false;
            }
            if(splitValue <= .1f) {
                isRising = true;
            }
            if(isRising) {
                // The value moves 1.5 per second, so one sweep from 0.1 to 0.9 takes about 0.53 s.
                splitValue += Time.deltaTime * 1.5f;
            } else {
                splitValue -= Time.deltaTime * 1.5f;
            }
            // Example: a split of 0.45 gives (0.9 - 0.45) / 0.9 = 0.5, and a one-frame overshoot
            // past 0.9 is clamped to 0.
            float value = Mathf.Clamp01((maxEnergy - splitValue) / maxEnergy);
            if(usingCallBack != null) {
                usingCallBack(isCanUse ? value : 1f);
            }
            yield return new WaitForEndOfFrame();
        }
    }
    private void upSkillState(object obj) {
        isCanUse = (bool)obj;
        btnIcon.sprite = isCanUse ? highlightSprite : normalSprite;
    }
    public void reset() {
    }
}
