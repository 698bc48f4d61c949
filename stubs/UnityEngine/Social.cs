// Stand-in for UnityEngine's Social API (the platform's sign-in and leaderboard service, not
// available here; no service is contacted): ReportScore keeps the best score of each board in
// leaderboards.txt beside the PlayerPrefs file, one line per board (board TAB score), so the
// boards survive a restart as the service's would, and answers true; ShowLeaderboardUI prints the
// boards to standard output, one line per board.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Social
    {
        private static string BoardFile => Path.Combine(Path.GetDirectoryName(Path.GetFullPath(PlayerPrefs.FilePath)), "leaderboards.txt");

        private static List<string[]> ReadBoards()
        {
            return File.Exists(BoardFile) ? File.ReadAllLines(BoardFile).Select(line => line.Split('\t')).ToList() : new List<string[]>();
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            board ??= string.Empty;
            List<string[]> boards = ReadBoards();
            string[] row = boards.Find(r => r[0] == board);
            if (row == null)
            {
                boards.Add(new[] { board, score.ToString() });
            }
            else if (score > long.Parse(row[1]))
            {
                row[1] = score.ToString();
            }
            File.WriteAllLines(BoardFile, boards.Select(r => r[0] + "\t" + r[1]));
            callback?.Invoke(true);
        }

        public static void ShowLeaderboardUI()
        {
            List<string[]> boards = ReadBoards();
            if (boards.Count == 0)
            {
                Console.WriteLine("Leaderboard: no scores");
                return;
            }
            foreach (string[] row in boards)
            {
                Console.WriteLine("Leaderboard " + row[0] + ": " + row[1]);
            }
        }
    }
}
