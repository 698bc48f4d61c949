/*
 * Shows the main role's combo count as text at its position for showTime seconds each time
 * PlayRoleCombo is raised; init must run first so the listener exists and the text starts hidden.
 */
using UnityEngine;

/// <summary>
/// 连击显示：玩家连击时在玩家位置显示 "COMBO xN" 约一秒
/// </summary>
public class Combo : MonoBehaviour
{
    /// <summary>
    /// 连击文字
    /// </summary>
    [SerializeField]
    [Tooltip("连击文字")]
    private TextMesh comboText;

    /// <summary>
    /// 显示时长
    /// </summary>
    private float showTime = 1f;

    public void init()
    {
        comboText.gameObject.SetActive(false);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.PlayRoleCombo, showCombo);
    }

    private void showCombo(object obj)
    {
        Role mainRole = GameManage.Instance.MainRole;
        if (mainRole == null)
        {
            return;
        }
        // The event argument must be a boxed int, or the cast throws.
        comboText.text = string.Format("COMBO x{0:D}", (int)obj);
        comboText.transform.position = mainRole.transform.position;
        comboText.gameObject.SetActive(true);
        // Cancelling first restarts the timer: a combo 0.5 s into the display keeps it up for a
        // full second from then.
        CancelInvoke("hideCombo");
        Invoke("hideCombo", showTime);
    }

    private void hideCombo()
    {
        comboText.gameObject.SetActive(false);
    }
}
