/*
 * Growth-level row whose cubage and speed text columns are parsed to floats on first read and then
 * cached.
 */
using UnityEngine;
[System.Serializable]
public class AttributeData : Data
{
    public int eatNum;
    public int mass;
    public string weight = string.Empty;
    public string cubage = string.Empty;
    private float _cubage;
    /// <summary>
    /// Zero marks the value as not parsed, so a column of "0" is parsed again on every read and
    /// still returns 0.
    /// </summary>
    public float getCubage
    {
        get{
            if (_cubage == 0)
            {
                _cubage = float.Parse(cubage, System.Globalization.CultureInfo.InvariantCulture);
            }
            return _cubage;
        }
   
    }
    public string speed = string.Empty;
    private float _speed;
    public float getSpeed
    {
        get{
            if (_speed == 0)
            {
                _speed = float.Parse(speed, System.Globalization.CultureInfo.InvariantCulture);
            }
            return _speed;
        }    
    }
}
