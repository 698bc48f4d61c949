/*
 * Saves and restores an object's public fields in PlayerPrefs by reflection. Each field is keyed
 * as the object name, a dot and the field name. Save writes the values from an instance, and
 * GetValue fills a new T from the same keys. Only string, integer and float fields take part,
 * chosen by the field type's name; other fields are skipped.
 */
using System;
using System.Reflection;
using UnityEngine;

public class PlayerPrefsExtend {
    public static void Save(string objectName, object o)
    {
        Type type = o.GetType();
        FieldInfo[] fieldInfos = type.GetFields();

        for (int i = 0; i < fieldInfos.Length; i++)
        {
            string valueName = objectName + "." + fieldInfos[i].Name;

            switch (fieldInfos[i].FieldType.Name)
            {
                case "String":
                    // A null string is not written, so any older value stored under that key
                    // remains.
                    if (fieldInfos[i].GetValue(o) != null)
                    {
                        PlayerPrefs.SetString(valueName, fieldInfos[i].GetValue(o).ToString());
                    }
                    break;
                case "Int32":
                case "Int64":
                case "Int":
                case "uInt":
                    // Integer values are stored as Int32, and negatives are written as 0; e.g. a
                    // field score = -5 under the name player saves player.score = 0.
                    int intValue = Convert.ToInt32(fieldInfos[i].GetValue(o));
                    PlayerPrefs.SetInt(valueName, intValue >= 0 ? intValue : 0);
                    break;
                case "Single":
                case "Float":
                    PlayerPrefs.SetFloat(valueName, (float)fieldInfos[i].GetValue(o));
                    break;
            }
        }
    }

    public static T GetValue<T>(string objectName) where T : new()
    {
        T t = new T();
        Type type = t.GetType();
        FieldInfo[] fieldInfos = type.GetFields();

        for (int i = 0; i < fieldInfos.Length; i++)
        {
            string valueName = objectName + "." + fieldInfos[i].Name;

            switch (fieldInfos[i].FieldType.Name)
            {          
                case "String":
                    fieldInfos[i].SetValue(t, PlayerPrefs.GetString(valueName));
                    break;
                case "Int32":
                case "Int64":
                case "Int":
                case "uInt":
                    // Missing keys read as the PlayerPrefs defaults, empty string or 0. ChangeType
                    // converts the int back to the field's own type, such as Int64.
                    int intValue = PlayerPrefs.GetInt(valueName) >= 0 ? PlayerPrefs.GetInt(valueName) : 0;
                    fieldInfos[i].SetValue(t, Convert.ChangeType(intValue, fieldInfos[i].FieldType));
                    break;
                case "Single":
                case "Float":
                    fieldInfos[i].SetValue(t, PlayerPrefs.GetFloat(valueName));
                    break;
            }
        }
        return t;
    }

}
