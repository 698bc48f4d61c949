/*
 * Shop entry whose price and award are "a:b" strings read through getters. The award id and count
 * are parsed together and cached.
 */
using UnityEngine;
[System.Serializable]
public class ShopData : Data
{
    public int type;

    public string price = string.Empty;

    /// <summary>
    /// "-1" and "-2" pass through as those values. Any other price must be "x:amount", and the
    /// amount after the colon is returned; for example, "1:500" gives 500. The price is parsed
    /// again on every read.
    /// </summary>
    public int Price { 
        get {
            if (price == "-1")
            {
                return -1;
            }
            else if (price == "-2")
            {
                return -2;
            }

            string[] priceStr = price.Split(':');
            return int.Parse(priceStr[1]);
        }
    
    }

    /// <summary>
    /// Reads the same colon form as a float but has no -1/-2 check, so the price needs a colon.
    /// </summary>
    public float GemPrice
    {
        get {
            string[] priceStr = price.Split(':');
            return float.Parse(priceStr[1], System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public string award = string.Empty;

    private int _awardId;
    public int awardId {
        get{
            if (_awardId ==  0)
            {
                parseAward();
            }
            return _awardId;
        }      
    }

    private int _awardNum;
    public int awardNum
    {
        get{
            if (_awardNum  == 0)
            {
                parseAward();
            }
            return _awardNum;
        }
    }

    /// <summary>
    /// award must be "id:count"; reading either getter fills both values.
    /// </summary>
    void parseAward()
    {
        string[] awardStr = award.Split(':');
        _awardId = int.Parse(awardStr[0]);
        _awardNum = int.Parse(awardStr[1]);
    }

    public int resource;
}
