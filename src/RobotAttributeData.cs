/*
 * Robot table row whose comma-separated text columns are parsed into numbers on first read and
 * then cached. Some getters return a new random pick on every call: a scaled value from a min,max
 * range, a skin id or a tailing id.
 */
using UnityEngine;

[System.Serializable]
public class RobotAttributeData : Data
{
    public int eatNum;
    public string rebirthEatnum = string.Empty;
    /// <summary>
    /// Min and max parsed from rebirthEatnum; null until the first read.
    /// </summary>
    private int[] _eatNumRange;   
    /// <summary>
    /// Expects "min,max" in hundredths. Each read draws a new integer from min to max inclusive,
    /// scaled by 0.01; the +1 is needed because integer Random.Range excludes its upper bound.
    /// Example: "50,80" gives 0.50 to 0.80.
    /// </summary>
    public float eatNumRange
    {
        get {
            if (_eatNumRange == null)
            {
                string[] eatNumRangeStr = rebirthEatnum.Split(',');
                _eatNumRange = new int[eatNumRangeStr.Length];
                for (int i = 0; i < eatNumRangeStr.Length; i++)
                {
                    _eatNumRange[i] = int.Parse(eatNumRangeStr[i]);
                }
            }
            return Random.Range(_eatNumRange[0], _eatNumRange[1]+1) * 0.01f ;
        }
    }


    public int establish;
    public int reborn;
    public int camp;

    public string action = string.Empty;
    private int[] _actionArray;
    /// <summary>
    /// Parsed once from the comma list in action; an empty action string makes int.Parse throw.
    /// </summary>
    public int[] getActionArray
    {
        get {
            if (_actionArray == null)
            {
                string[] action = this.action.Split(',');
                _actionArray = new int[action.Length];
                for (int i = 0; i < _actionArray.Length; i++)
                {
                    _actionArray[i] = int.Parse(action[i]);
                }
            }
            return _actionArray;
        }
    }

    public string skillOne = string.Empty;
    /// <summary>
    /// A zero in a cached field means it is not parsed yet, so reading any one of the three skill
    /// values parses all three.
    /// </summary>
    private int _oneReleaseDis;

    public int oneReleaseDis
    {
        get {
            if (_oneReleaseDis == 0)
            {
                parseSkillOne();
            }
            return _oneReleaseDis;
        }
    }
    public int _oneInterval;

    public int oneInterval
    {
        get {
            if (_oneInterval == 0)
            {
                parseSkillOne();
            }                
            return _oneInterval;
        }
    }
    public int _oneUsingLength;

    public int oneUsingLength
    {
        get {
            if (_oneUsingLength == 0)
            {
                parseSkillOne();
            }
            return _oneUsingLength;
        }
    }

    /// <summary>
    /// skillOne must hold at least three comma-separated integers, read in order as release
    /// distance, interval and using length.
    /// </summary>
    void parseSkillOne() {
        string[] skillOne = this.skillOne.Split(',');
        _oneReleaseDis = int.Parse(skillOne[0]);
        _oneInterval = int.Parse(skillOne[1]);
        _oneUsingLength = int.Parse(skillOne[2]);
    }

    public string skillTwo = string.Empty;
    private int _twoReleaseDis;

    public int twoReleaseDis
    {
        get{
            if (_twoReleaseDis == 0)
            {
                parseSkillTwo();
            }          
            return _twoReleaseDis;
        }
    }
    private int _twoInterval;

    public int twoInterval
    {
        get{
            if (_twoInterval == 0)
            {
                parseSkillTwo();
            }
            return _twoInterval;
        }
    }
    private int _twoUsingLength;

    /// <summary>
    /// Stored in hundredths: 150 in the third place gives 1.5.
    /// </summary>
    public float twoUsingLength
    {
        get {
            if (_twoUsingLength == 0) {
                parseSkillTwo();
            }
            return _twoUsingLength*0.01f;
        }
    }

    void parseSkillTwo()
    {
        string[] skillTwo = this.skillTwo.Split(',');
        _twoReleaseDis = int.Parse(skillTwo[0]);
        _twoInterval = int.Parse(skillTwo[1]);
        _twoUsingLength = int.Parse(skillTwo[2]);
    }

    public string skin = string.Empty;

    private int[] _skinArray;

     /// <summary>
     /// An empty skin column gives 2. Otherwise every call returns a random entry of the list, each
     /// equally likely.
     /// </summary>
     public int getSkin()
    {
        if (string.IsNullOrEmpty(skin)) {
            return 2;
        }

        if (_skinArray == null)
        {
            string[] skinStr = this.skin.Split(',');
            _skinArray = new int[skinStr.Length];
            for (int i = 0; i < skinStr.Length; i++)
            {
                _skinArray[i] = int.Parse(skinStr[i]);
            }
        }       

        int skinIndex = UnityEngine.Random.Range(0, _skinArray.Length);

        return _skinArray[skinIndex];
    }

    public string tailing = string.Empty;
    int[] _tailingArray;

    /// <summary>
    /// Works like getSkin, except that an empty column gives 0.
    /// </summary>
    public int getTailing()
    {
        if (string.IsNullOrEmpty(tailing))
        {
            return 0;
        }
        if (_tailingArray == null)
        {
            string[] tailingStr = this.tailing.Split(',');
            _tailingArray = new int[tailingStr.Length];
            for (int i = 0; i < tailingStr.Length; i++)
            {
                _tailingArray[i] = int.Parse(tailingStr[i]);
            }
        }

        int tailingIndex = UnityEngine.Random.Range(0, _tailingArray.Length);

        return _tailingArray[tailingIndex];
    }
}
