/*
 * Plain data holder for a collision target, a velocity change and a timestamp.
 */
using UnityEngine;

public class CollisionData {
    public int collisionTarget;
    public float collisionChangeV;
    public float lastChangeTime;//碰撞改变速度记录时间
}
