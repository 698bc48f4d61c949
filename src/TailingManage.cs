using System.Collections.Generic;
using UnityEngine;

/// <summary>
///     Pools trail objects by key, loading their prefabs from Resources on demand.
/// </summary>
public class TailingManage : BaseManage<TailingManage>
{
    private Dictionary<int, GameObject> prefabsDic;
    private Dictionary<int, Queue<GameObject>> tailingPool;

    private TailingManage()
    {
        prefabsDic = new Dictionary<int, GameObject>();
        tailingPool = new Dictionary<int, Queue<GameObject>>();
    }

    public GameObject getTailingInPool(int tailngKey)
    {
        if (!tailingPool.ContainsKey(tailngKey))
            tailingPool.Add(tailngKey, new Queue<GameObject>());
        GameObject tailing;
        if (tailingPool[tailngKey].Count > 0)
        {
            tailing = tailingPool[tailngKey].Dequeue();
        }
        else
        {
            if (!prefabsDic.ContainsKey(tailngKey))
            {
                var prefab = Resources.Load<GameObject>(string.Format("Role/TuoWei/tuowei_{0:D}", tailngKey));
                prefabsDic.Add(tailngKey, prefab);
            }
            tailing = Object.Instantiate(prefabsDic[tailngKey]);
        }
        return tailing;
    }

    public void objectIntoCemetery(int tailngKey, GameObject tailng)
    {
        if (tailingPool.ContainsKey(tailngKey))
        {
            tailng.SetActive(false);
            tailingPool[tailngKey].Enqueue(tailng);
        }
    }
}
