/// <summary>
/// Base row holding the id and name shared by every table, plus a wrapper that holds one table's
/// rows in a single serializable array.
/// </summary>
[System.Serializable]
public class Data
{
    public int id;
    public string name = string.Empty;
}

[System.Serializable]
public class DataArray<T> where T : Data
{
    public T[] dataArray;
}
