/*
 * Reads json tables from Resources/Data, named by row type, into DataTable objects keyed by id and
 * caches each by row type so later getTable calls reuse it. initForeverTable loads a fixed list up
 * front; any other table loads on its first getTable. A missing file logs an error and still
 * caches an empty table, so later requests get that empty table without retrying.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 数据表管理：从 Resources/Data 读取 json 数据表，按类型缓存
/// </summary>
public class DataManage : BaseManage<DataManage>
{
    /// <summary>
    /// 已加载的数据表，键为行类型
    /// </summary>
    private Dictionary<Type, object> tableDic = new Dictionary<Type, object>();

    /// <summary>
    /// 加载全部常驻数据表
    /// </summary>
    public void initForeverTable()
    {
        // These call loadTable directly rather than getTable, so calling initForeverTable again
        // rereads each file and replaces the cached table.
        loadTable<ItemData>();
        loadTable<ShopData>();
        loadTable<PackAgeData>();
        loadTable<TaskData>();
        loadTable<ArenaData>();
        loadTable<RobotAttributeData>();
        loadTable<RobotActionData>();
        loadTable<RobotNameData>();
        loadTable<AttributeData>();
    }

    /// <summary>
    /// 获取数据表，尚未加载时先加载
    /// </summary>
    public DataTable<T> getTable<T>() where T : Data
    {
        object table;
        if (tableDic.TryGetValue(typeof(T), out table))
        {
            return (DataTable<T>)table;
        }
        return loadTable<T>();
    }

    /// <summary>
    /// 从 Data/类型名 读取数据表；文件缺失时得到空表
    /// </summary>
    private DataTable<T> loadTable<T>() where T : Data
    {
        DataTable<T> table = new DataTable<T>();
        TextAsset textAsset = Resources.Load<TextAsset>("Data/" + typeof(T).Name);
        if (textAsset == null)
        {
            Debug.LogError("数据表不存在: Data/" + typeof(T).Name);
        }
        else
        {
            // JsonUtility cannot parse a bare top-level array, so each file must hold an object
            // whose dataArray field lists the rows.
            DataArray<T> dataArray = JsonUtility.FromJson<DataArray<T>>(textAsset.text);
            if (dataArray != null && dataArray.dataArray != null)
            {
                for (int i = 0; i < dataArray.dataArray.Length; i++)
                {
                    T data = dataArray.dataArray[i];
                    // Rows with the same id overwrite each other: two rows with id 5 leave only
                    // the later one.
                    table.table[data.id] = data;
                }
            }
        }
        tableDic[typeof(T)] = table;
        return table;
    }
}

/// <summary>
/// 一张数据表：按 id 存放的行
/// </summary>
public class DataTable<T> where T : Data
{
    public Dictionary<int, T> table = new Dictionary<int, T>();

    /// <summary>
    /// 按 id 取一行，没有该行时返回 null
    /// </summary>
    public T getData(int id)
    {
        T data;
        if (table.TryGetValue(id, out data))
        {
            return data;
        }
        return null;
    }
}
