/*
 * Item row that adds a type code, a remark text and a resource number to the shared id and name.
 */
using UnityEngine;
[System.Serializable]
public class ItemData : Data
{
    public int type;

    public string remark = string.Empty;

    public int resource;
}
