/*
 * Hands out trail objects per key from a queue pool, instantiating from a prefab loaded once per
 * key when the queue is empty, and takes objects back deactivated. Pooled objects come back
 * inactive and new ones keep the prefab's state, so callers activate them.
 */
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

    public GameObject getTailingInPool(int tailingKey)
    {
        // Requesting a key creates its queue, which objectIntoCemetery needs before accepting
        // objects of that key.
        if (!tailingPool.ContainsKey(tailingKey))
            tailingPool.Add(tailingKey, new Queue<GameObject>());
        GameObject tailing;
        if (tailingPool[tailingKey].Count > 0)
        {
            tailing = tailingPool[tailingKey].Dequeue();
        }
        else
        {
            if (!prefabsDic.ContainsKey(tailingKey))
            {
                var prefab = Resources.Load<GameObject>(string.Format("Role/TuoWei/tuowei_{0:D}", tailingKey));
                prefabsDic.Add(tailingKey, prefab);
            }
            tailing = Object.Instantiate(prefabsDic[tailingKey]);
        }
        return tailing;
    }

    public void objectIntoCemetery(int tailingKey, GameObject tailing)
    {
        // Objects for a key never requested are left as they are, neither hidden nor pooled.
        if (tailingPool.ContainsKey(tailingKey))
        {
            tailing.SetActive(false);
            tailingPool[tailingKey].Enqueue(tailing);
        }
    }
}
