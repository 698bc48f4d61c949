/*
 * Task row whose award is "id:count". Both numbers are parsed together the first time either
 * getter finds a zero, then cached. type, param, nextId, icon, taskRank and resource are plain
 * ints read as stored.
 */
using UnityEngine;

[System.Serializable]
public class TaskData : Data
{
    public int type;

    public int param;

    public string award = string.Empty;
    private int _awardId;
    public int AwardId { 
        get{
            if (_awardId == 0)
            {
                parseAward();
            }
            return _awardId;
        }
    }

    private int _num;
    public int AwardNum
    {
        get{
            if (_num == 0)
            {
                parseAward();
            }
            return _num;
        }
    }

    void parseAward()
    {
        string[] award = this.award.Split(':');
        _awardId = int.Parse(award[0]);
        _num = int.Parse(award[1]);
    }

    public int nextId;

    public int icon;
    public int taskRank;

    public int resource;
}
