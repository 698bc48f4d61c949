/*
 * Gives each subclass T one lazily made component: Manage returns the cached T, or adds a new T to
 * the scene object named AllManage, first creating that object and keeping it across scene loads
 * if none exists.
 */
using UnityEngine;

public abstract class BaseManage<T> : MonoBehaviour where T : BaseManage<T>
{
    //单例抽象类，挂载在 AllManage 对象上

    private static T _manage;

    private void OnDestroy()
    {
        _manage = null;
    }


    public static T Manage
    {
        get
        {
            if (_manage == null)
            {
                var manage = GameObject.Find("AllManage");
                if (manage == null)
                {
                    manage = new GameObject();
                    manage.name = "AllManage";
                    DontDestroyOnLoad(manage);
                }
                _manage = manage.AddComponent<T>();
            }
            return _manage;
        }
    }
}
