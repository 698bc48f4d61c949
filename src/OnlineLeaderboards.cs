/*
 * Wraps Unity's Social API as a BaseManage singleton. showLeaderboard opens the platform
 * leaderboard UI, and reportScore sends a score to the fixed leaderboard ID and only logs whether
 * it succeeded.
 */
using UnityEngine;

public class OnlineLeaderboards : BaseManage<OnlineLeaderboards> {

    /// <summary>
    /// 最高分排行榜 id
    /// </summary>
    public const string LeaderboardId = "leaderboard_best_score";

    public OnlineLeaderboards()
    {
    }

    public void showLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }

    public void reportScore(int score)
    {
        Social.ReportScore(score, LeaderboardId, (bool success) =>
        {
            Debug.Log("ReportScore " + score + ": " + success);
        });
    }
}
