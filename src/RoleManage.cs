/*
 * Pools roles in two pool types, one per shape. createObject turns the 1-based type into a pool
 * index and resets the role it receives. onNeedCreateNewObject picks the prefab by index and
 * parents the instance under this manager. doRoleDie runs on the RoleDie event and is also called
 * directly by GameManage; it recycles the role's trail before returning the role to the pool.
 */
using UnityEngine;

public class RoleManage : ObjectManage<Role>
{
    /// <summary>
    /// 圆形角色
    /// </summary>
    [SerializeField, Tooltip("圆形角色")] GameObject roundRolePrefabs;
    /// <summary>
    /// 方形角色
    /// </summary>
    [SerializeField, Tooltip("方形角色")] GameObject squareRolePrefabs;

    protected override void Awake()
    {
        // Two pool types: index 0 round and index 1 square.
        initObjectCemetery(2);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.RoleDie, doRoleDie);
    }

    public override Role createObject(int type)
    {
        int index = type - 1;
        Role role = base.createObject(index);
        // Reset on every hand-out, so a reused role starts clean.
        role.resetRole();
        return role;
    }

    protected override Role onNeedCreateNewObject(int typeIndex)
    {
        GameObject go = null;
        // Index 1, which is type 2, is square; any other index is round.
        if (typeIndex == 1)
        {
            go = GameObject.Instantiate(squareRolePrefabs);
        }
        else
        {
            go = GameObject.Instantiate(roundRolePrefabs);
        }
        go.transform.SetParent(transform, false);
        Role role = go.GetComponent<Role>();
        return role;
    }

    public void doRoleDie(object obj)
    {
        // The payload must be a Role, or this cast throws.
        Role role = (Role)obj;
        role.doTailingEnqueue();        //回收拖尾
        objectIntoCemetery(role);
    }
}
