// Stand-in for UnityEngine's Collider, SphereCollider and BoxCollider (engine not available here):
// shapes in world space with the object's lossy scale applied and no rotation, used by Physics for
// triggers and rays. Collider is a Component with its own `enabled`, as in Unity.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The world-space axis-aligned box around the shape.</summary>
        public abstract Bounds bounds { get; }

        /// <summary>A centre given in local units, placed in the world (position plus lossy scale times centre).</summary>
        internal Vector3 WorldPoint(Vector3 local)
        {
            Vector3 s = transform.lossyScale;
            return transform.position + new Vector3(s.x * local.x, s.y * local.y, s.z * local.z);
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;

        internal Vector3 WorldCenter { get { return WorldPoint(center); } }

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        public override Bounds bounds
        {
            get
            {
                float d = WorldRadius * 2f;
                return new Bounds(WorldCenter, new Vector3(d, d, d));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 worldSize = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z));
                return new Bounds(WorldPoint(center), worldSize);
            }
        }
    }
}
