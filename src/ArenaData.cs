/*
 * Arena row: its comma-separated robot ids are parsed once into an int array, and rankAward maps a
 * final place to a reward amount.
 */
using UnityEngine;

[System.Serializable]
public class ArenaData : Data
{
    public int type;
    public int existsTime;
    public int mask;


    public string robot = string.Empty;
    private int[] _robotArray;

    public int[] robotArray
    {
        get {
            if (_robotArray == null)
            {
                string[] robotIdStr = robot.Split(',');
                _robotArray = new int[robotIdStr.Length];
                for (int i = 0; i < _robotArray.Length; i++)
                {
                    _robotArray[i] = int.Parse(robotIdStr[i]);
                }
            }
            return _robotArray;
        }
    }

    public string resource = string.Empty;

    public string rankAward = string.Empty;

    private int[] rankArray;
    private int[] awardArray;

    /// <summary>
    /// rankAward is a comma list of "maxRank:award" pairs, checked in order, and the first pair
    /// whose maxRank is at least rank wins. The last pair covers any place not matched earlier,
    /// whatever its own maxRank, and an empty rankAward gives 0. Example: with "1:100,3:50,10:10",
    /// rank 1 gives 100, rank 2 gives 50 and rank 20 gives 10.
    /// </summary>
    public int getRankAward(int rank)
    {
        int award = 0;

        if (!string.IsNullOrEmpty(rankAward))
        {
            if (rankArray == null)
            {
                string[] rankAwardStrArray = rankAward.Split(',');

                rankArray = new int[rankAwardStrArray.Length];
                awardArray = new int[rankAwardStrArray.Length];
                for (int i = 0; i < rankAwardStrArray.Length; i++)
                {
                    string[] rankStr = rankAwardStrArray[i].Split(':');
                    rankArray[i] = int.Parse(rankStr[0]);
                    awardArray[i] = int.Parse(rankStr[1]);
                }
            }

            for (int i = 0; i < rankArray.Length; i++)
            {
                if (i == rankArray.Length - 1)
                {
                    award = awardArray[i];
                }
                else if (rank <= rankArray[i])
                {
                    award = awardArray[i];
                    break;
                }
            }
        }
        return award;
    }
}
