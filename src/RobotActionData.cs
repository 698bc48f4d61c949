/*
 * Robot action row; its comma-separated condition column is parsed into floats on first read, and
 * the array is cached for later reads.
 */
using UnityEngine;

[System.Serializable]
public class RobotActionData : Data
{
    public int monitoringRange;

    public int parameter;

    public string condition = string.Empty;
    private float[] _condition;

    /// <summary>
    /// The same array comes back on every read, so a caller that changes it changes the cached
    /// values.
    /// </summary>
    public float[] getCondition
    {
        get {
            if (_condition == null)
            {
                string[] condition = this.condition.Split(',');
                _condition = new float[condition.Length];
                for (int i = 0; i < _condition.Length; i++)
                {
                    _condition[i] = float.Parse(condition[i], System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            return _condition;
        }
    }

    public int time;
}
