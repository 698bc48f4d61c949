using UnityEngine;

public abstract class SingleClass<T> : MonoBehaviour where T : SingleClass<T>
{
    private static T _interface;
    public static T Interface
    {
        get
        {
            return _interface;
        }
    }

    protected void Awake()
    {
        _interface = this as T;

    }

    protected void OnDestroy()
    {
        _interface = null;
    }

    
   
}
