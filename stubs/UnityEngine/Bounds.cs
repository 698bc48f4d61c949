// Stand-in for UnityEngine's Bounds (engine not available here): an axis-aligned box given by its
// centre and size, as Collider.bounds returns it.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 size
        {
            get { return extents * 2f; }
        }
    }
}
