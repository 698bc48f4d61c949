/*
 * Round role whose size and collision come from its SphereCollider; size is the collider's
 * world-space bounds, so it follows scale.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class RoundRole : Role {

    [SerializeField,Tooltip("碰撞器")]
    private SphereCollider sphereCollider;

    override public Vector3 getRoleSize()
    {
        return sphereCollider.bounds.size;
    }

    override public void setColliderEnabled(bool isUse)
    {
        sphereCollider.enabled =isUse;
    }
}
