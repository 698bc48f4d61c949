/*
 * Shows a kill broadcast for three seconds, choosing the robot-kill or player-kill layout from the
 * first kill-data entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///     Kill announcement banner.
/// </summary>
public class KillRadioUI : MonoBehaviour
{
    [SerializeField] [Tooltip("玩家击杀广播")] private GameObject playerKill;
    [SerializeField] [Tooltip("被玩家击杀的机器人")] private Text playerKillName;
    [SerializeField] [Tooltip("机器人击杀广播")] private GameObject aiKill;
    [SerializeField] [Tooltip("击杀者")] private Text aiKillName;
    [SerializeField] [Tooltip("死亡角色")] private Text aiKillName2;

    public void showRadio(List<string> killData)
    {
        gameObject.SetActive(true);
        playerKill.SetActive(false);
        aiKill.SetActive(false);
        // killData needs at least three entries: "0" at index 0 marks a robot kill, killer at 1
        // and victim at 2; any other value shows only the victim at 2.
        if (killData[0].Equals("0"))
        {
            aiKillName.text = killData[1];
            aiKillName2.text = killData[2];
            aiKill.SetActive(true);
        }
        else
        {
            playerKillName.text = killData[2];
            playerKill.SetActive(true);
        }
        // Cancelling the pending close restarts the timer, so a kill 1s after another keeps the
        // banner until 4s.
        CancelInvoke();
        Invoke("closeRadio", 3f);
    }

    private void closeRadio()
    {
        gameObject.SetActive(false);
    }
}
