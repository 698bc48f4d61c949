/*
 * Pools reusable T components in one queue per type index. createObject takes a pooled item of
 * that type or asks the subclass for a new one, then activates it. objectIntoCemetery deactivates
 * an item and queues it under its itemType for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class ObjectManage<T> : MonoBehaviour where T : ObjectManageItem
{
    //对象缓存池

    private Queue<T>[] objectCemetery;

    protected virtual void Awake()
    {
        // One queue by default. A subclass with more types calls initObjectCemetery with the type
        // count, since createObject refuses any index at or beyond the length.
        initObjectCemetery(1);
    }

    protected void initObjectCemetery(int cemeteryLength)
    {
        objectCemetery = new Queue<T>[cemeteryLength];
        for (int i = 0; i < objectCemetery.Length; i++)
        {
            objectCemetery[i] = new Queue<T>();
        }

    }
    /// <summary>
    /// 创建道具对象 随机位置
    /// </summary>
    public virtual T createObjectOnRandomPosition(int type)
    {
        T item = createObject(type);
        item.transform.localPosition = MapManage.getRandomPositionInMap();

        return item;
    }


    /// <summary>
    /// 创造物品
    /// </summary>
    public virtual T createObject(int typeIndex)
    {
        if (typeIndex >= objectCemetery.Length)
        {
            Debug.LogError("typeIndex 大于墓地长度");
            return null;
        }

        T item;
        if (objectCemetery[typeIndex].Count > 0)
        {
            item = objectCemetery[typeIndex].Dequeue();
        }
        else
        {
            item = onNeedCreateNewObject(typeIndex);
            // Only new items are tagged here; a dequeued item keeps the type it was pooled under.
            item.itemType = typeIndex;
        }
        item.gameObject.SetActive(true);
        return item;
    }
    protected abstract T onNeedCreateNewObject(int typeIndex);


    protected void objectIntoCemetery(T t)
    {
        t.gameObject.SetActive(false);
        objectCemetery[ t.itemType].Enqueue(t);
    }

}
