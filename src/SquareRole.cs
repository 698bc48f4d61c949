/*
 * Box-shaped role that reports its BoxCollider's world bounds as its size and turns that collider
 * on and off on request.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class SquareRole : Role {

    [SerializeField, Tooltip("碰撞器")]
    BoxCollider boxCollider;

    override public Vector3 getRoleSize()
    {
       return boxCollider.bounds.size;
    }

    override public void setColliderEnabled(bool isUse)
    {
        boxCollider.enabled = isUse;
    }
}
