/*
 * Instance exposes the most recently awakened T. Destroying any instance clears it, so Instance is
 * null before any Awake and after a destroy.
 */
using UnityEngine;

public abstract class SingleClass<T> : MonoBehaviour where T : SingleClass<T>
{
    private static T _instance;
    public static T Instance
    {
        get
        {
            return _instance;
        }
    }

    protected void Awake()
    {
        _instance = this as T;

    }

    protected void OnDestroy()
    {
        _instance = null;
    }

    
   
}
