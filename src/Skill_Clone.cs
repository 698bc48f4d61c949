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
    System.Action<float> skillCaback;
    System.Action<float> useIngCallBack;
    float maxENERGIA = .9f;
    float splitValue = .1f;
    bool isTrue = true;
    private void Awake() {
        EventManage.Manage.AddEventListener(EventKey.PlayRoleUpSkillState, upSkillState);
    }
    private void OnDestroy() {
        EventManage.Manage.RemoveEventListener(EventKey.PlayRoleUpSkillState, upSkillState);
    }
    public void init(System.Action<float> skillCaback , System.Action<float> useIngCallBack) {
        this.skillCaback = skillCaback;
        this.useIngCallBack = useIngCallBack;
    }
    public void onMouseDown() {
        if(isCanUse) {
            StartCoroutine("useSkill");
        }
    }
    public void onMouseUp() {
        if(mouseDown) {
            StopCoroutine("useSkill");
            if(skillCaback != null && isCanUse) {
                skillCaback(splitValue);
            }
            mouseDown = false;
            splitValue = .1f;
            useIngCallBack(1f);
            upSkillState(false);
        }
    }
    IEnumerator useSkill() {
        mouseDown = true;
        while(mouseDown) {
            if(splitValue >= maxENERGIA) {
                isTrue = false;
            }
            if(splitValue <= .1f) {
                isTrue = true;
            }
            if(isTrue) {
                splitValue += Time.deltaTime * 1.5f;
            } else {
                splitValue -= Time.deltaTime * 1.5f;
            }
            float value = Mathf.Clamp01((maxENERGIA - splitValue) / maxENERGIA);
            if(useIngCallBack != null) {
                useIngCallBack(isCanUse ? value : 1f);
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
