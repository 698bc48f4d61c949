// Stand-in for UnityEngine's Social API (the platform's sign-in and leaderboard service, not
// available here; no service is contacted): ReportScore keeps the best
// score of each board in memory and answers true, and ShowLeaderboardUI prints the boards to
// standard output, one line per board.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Social
    {
        private static readonly List<string> boards = new List<string>();
        private static readonly Dictionary<string, long> best = new Dictionary<string, long>();
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            board ??= string.Empty;
            if (!best.TryGetValue(board, out long old))
            {
                boards.Add(board);
                best[board] = score;
            }
            else if (score > old)
            {
                best[board] = score;
            }
            callback?.Invoke(true);
        }

        public static void ShowLeaderboardUI()
        {
            if (boards.Count == 0)
            {
                Console.WriteLine("Leaderboard: no scores");
                return;
            }
            foreach (string board in boards)
            {
                Console.WriteLine("Leaderboard " + board + ": " + best[board]);
            }
        }
    }
}

