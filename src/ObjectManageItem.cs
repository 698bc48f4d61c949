using UnityEngine;

public class ObjectManageItem : MonoBehaviour
{
    //缓存池对象（由 ObjectManage 管理）
     [HideInInspector]
    public int itemType;
}
