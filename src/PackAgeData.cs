/*
 * Package row whose award column is a colon-separated list of integers, parsed into an int array
 * on first read and cached; for example, "3:1:20" gives [3, 1, 20]. waitTime is read as stored.
 */
using UnityEngine;

[System.Serializable]
public class PackAgeData :Data
{
    public int waitTime;
    public string award = string.Empty;
    int[] _award;
    /// <summary>
    /// The cached array itself is returned, so changes made by a caller persist.
    /// </summary>
    public int[] awardData
    {
        get{
            if (_award == null)
            {
                string[] awardData = award.Split(':');
                _award = new  int[awardData.Length];
                for (int i = 0; i < _award.Length; i++)
                {
                    _award[i] = int.Parse(awardData[i]);
                }
            }
            return _award;
        }
    }
}
