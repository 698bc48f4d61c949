/*
 * Caches materials by name for a BaseManage singleton. The loading itself is left to the subclass
 * coroutine onCreateMaterialAsync, which calls the callback it is given.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public abstract class MaterialManage<T> : BaseManage<T> where T : MaterialManage<T>
{
    //单例类，管理材质球资源

    private Dictionary<string, Material> MaterialList = new Dictionary<string, Material>();

    /// <summary>
    /// 获取材质资源 异步
    /// </summary>
    public void getMaterialAsync(string rName, System.Action<Material> callBack)
    {
        if (MaterialList.ContainsKey(rName))
        {
            if (callBack != null)
            {
                callBack(MaterialList[rName]);
            }
        }
        else
        {
            // The cache handler is combined ahead of the caller's, so the material is stored
            // before the caller's callback runs. Two requests for one name made before the first
            // load finishes each start a load.
            System.Action<Material> callBackAll = onCreateMaterialAsync_CallBack;
            callBackAll += callBack;
            StartCoroutine(onCreateMaterialAsync(rName, callBackAll));
        }
    }
    private void onCreateMaterialAsync_CallBack(Material material)
    {
        // The key is the material's own name, so a later cache hit needs rName to equal it.
        if (!MaterialList.ContainsKey(material.name))
        {
            MaterialList.Add(material.name, material);
        }
    }
    protected abstract IEnumerator onCreateMaterialAsync(string rName, System.Action<Material> callBack);
}
