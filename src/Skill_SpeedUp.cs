/*
 * Hold-to-boost skill with an energy pool from 0 to 10, mirrored on cdBar. Pressing stops recovery
 * and starts a drain loop that reports true, then false once the pool is empty. Releasing stops
 * the drain and starts recovery, which reports false one frame later. Coroutines are started and
 * stopped by name, so the stop calls match them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class Skill_SpeedUp : MonoBehaviour, BaseSkill {

    System.Action<bool> skillCallBack;

    [SerializeField] [Tooltip("冷却条")]
    Image cdBar;

    float currentSavings = 10;
    public void init(System.Action<bool> skill_callBack) {
        this.skillCallBack = skill_callBack;
    }
    public void onMouseDown() {
        StopCoroutine("cdSkill");
        StartCoroutine("useSkill");
    }
    public void onMouseUp() {
        StopCoroutine("useSkill");
        StartCoroutine("cdSkill");
    }
    IEnumerator useSkill() {
        if(skillCallBack != null) {
            skillCallBack(true);
        }
        // Drains 5 per second, so a full pool lasts 2 s; an empty pool sends true and then false
        // at once.
        while(currentSavings > 0) {
            consumeSavings();
            yield return new WaitForEndOfFrame();
        }
        if(skillCallBack != null) {
            skillCallBack(false);
        }
    }
    IEnumerator cdSkill() {
        yield return new WaitForEndOfFrame();
        if(skillCallBack != null) {
            skillCallBack(false);
        }
        // Refills 0.3 per second, so an empty pool takes about 33 s to fill.
        while(currentSavings < 10) {
            recoverSavings();
            yield return new WaitForEndOfFrame();
        }
    }
    private void consumeSavings() {
        currentSavings -= Time.deltaTime * 5;
        currentSavings = Mathf.Max(0, currentSavings);
        cdBar.fillAmount = Mathf.Clamp01(currentSavings / 10);
    }
    private void recoverSavings() {
        currentSavings += Time.deltaTime * .3f;
        currentSavings = Mathf.Min(currentSavings, 10);
        cdBar.fillAmount = Mathf.Clamp01(currentSavings / 10);
    }
    public void reset() {
        currentSavings = 10;
        cdBar.fillAmount = 1;
    }
}
