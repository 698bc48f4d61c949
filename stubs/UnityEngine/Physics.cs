// Stand-in for UnityEngine's Physics and RaycastHit (engine not available here): no dynamics. Once
// a frame StepTriggers (called by PlayerLoop.Tick, not Unity API) finds overlapping colliders and
// sends OnTriggerEnter/Stay/Exit; Raycast hits the nearest sphere or box collider.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>A collider's shape in world space: a sphere or an axis-aligned box.</summary>
        private struct Shape
        {
            public Collider collider;
            public bool isSphere;
            public Vector3 center;
            public float radius;
            public Vector3 extents;
            public bool hasRigidbody;
            public bool isTrigger;
        }

        private readonly struct Pair : IEquatable<Pair>
        {
            public readonly Collider a;
            public readonly Collider b;

            public Pair(Collider a, Collider b)
            {
                this.a = a;
                this.b = b;
            }

            public bool Equals(Pair other)
            {
                return ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b);
            }

            public override bool Equals(object obj)
            {
                return obj is Pair p && Equals(p);
            }

            public override int GetHashCode()
            {
                return RuntimeHelpers.GetHashCode(a) * 31 + RuntimeHelpers.GetHashCode(b);
            }
        }

        // Pairs in contact after the last step, in the order they were found.
        private static List<Pair> contacts = new List<Pair>();
        private static HashSet<Pair> contactSet = new HashSet<Pair>();

        private static bool IsLive(Collider c)
        {
            return c != null && c.enabled && c.gameObject.activeInHierarchy;
        }

        private static List<Shape> CollectShapes(bool withRigidbody)
        {
            List<Shape> shapes = new List<Shape>();
            foreach (Object o in Object.AllObjects)
            {
                Collider c = o as Collider;
                if (c == null || !IsLive(c))
                {
                    continue;
                }
                Shape s = new Shape { collider = c, isTrigger = c.isTrigger };
                if (c is SphereCollider sphere)
                {
                    s.isSphere = true;
                    s.center = sphere.WorldCenter;
                    s.radius = sphere.WorldRadius;
                }
                else if (c is BoxCollider)
                {
                    Bounds b = c.bounds;
                    s.center = b.center;
                    s.extents = b.extents;
                }
                else
                {
                    continue;
                }
                s.hasRigidbody = withRigidbody && c.GetComponent<Rigidbody>() != null;
                shapes.Add(s);
            }
            return shapes;
        }

        private static float SqrDistanceToBox(Vector3 p, Vector3 center, Vector3 extents)
        {
            float dx = Math.Max(Math.Abs(p.x - center.x) - extents.x, 0f);
            float dy = Math.Max(Math.Abs(p.y - center.y) - extents.y, 0f);
            float dz = Math.Max(Math.Abs(p.z - center.z) - extents.z, 0f);
            return dx * dx + dy * dy + dz * dz;
        }

        private static bool Overlap(in Shape s, in Shape t)
        {
            if (s.isSphere && t.isSphere)
            {
                float r = s.radius + t.radius;
                return (s.center - t.center).sqrMagnitude < r * r;
            }
            if (s.isSphere)
            {
                return SqrDistanceToBox(s.center, t.center, t.extents) < s.radius * s.radius;
            }
            if (t.isSphere)
            {
                return SqrDistanceToBox(t.center, s.center, s.extents) < t.radius * t.radius;
            }
            return Math.Abs(s.center.x - t.center.x) < s.extents.x + t.extents.x
                && Math.Abs(s.center.y - t.center.y) < s.extents.y + t.extents.y
                && Math.Abs(s.center.z - t.center.z) < s.extents.z + t.extents.z;
        }

        /// <summary>
        /// Engine hook (not Unity API), once a frame from PlayerLoop.Tick. Every pair of live
        /// colliders where one is a trigger and one's object has a Rigidbody is tested; a new
        /// overlap sends OnTriggerEnter to both objects (each gets the other collider), a lasting
        /// one OnTriggerStay, an ended one OnTriggerExit. A pair whose collider went inactive or
        /// disabled is dropped without a message. Both colliders are checked again before each
        /// message, since a handler may deactivate objects.
        /// </summary>
        internal static void StepTriggers()
        {
            List<Shape> shapes = CollectShapes(true);
            List<Pair> found = new List<Pair>();
            for (int i = 0; i < shapes.Count; i++)
            {
                Shape s = shapes[i];
                if (!s.hasRigidbody)
                {
                    continue;
                }
                for (int j = 0; j < shapes.Count; j++)
                {
                    Shape t = shapes[j];
                    // A pair of two Rigidbody sides is taken once, from its earlier collider.
                    if (j == i || (t.hasRigidbody && j < i) || !(s.isTrigger || t.isTrigger))
                    {
                        continue;
                    }
                    if (ReferenceEquals(s.collider.gameObject, t.collider.gameObject) || !Overlap(s, t))
                    {
                        continue;
                    }
                    // Keys keep creation order (a before b), so a pair has the same key every frame.
                    found.Add(i < j ? new Pair(s.collider, t.collider) : new Pair(t.collider, s.collider));
                }
            }

            List<Pair> nextContacts = new List<Pair>();
            HashSet<Pair> nextSet = new HashSet<Pair>();
            HashSet<Pair> foundSet = new HashSet<Pair>(found);
            foreach (Pair p in found)
            {
                string message = contactSet.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter";
                if (Send(p, message) && nextSet.Add(p))
                {
                    nextContacts.Add(p);
                }
            }
            foreach (Pair p in contacts)
            {
                if (!foundSet.Contains(p))
                {
                    Send(p, "OnTriggerExit");
                }
            }
            contacts = nextContacts;
            contactSet = nextSet;
        }

        /// <summary>Sends the message to both sides while both stay live; false once one is not.</summary>
        private static bool Send(Pair p, string message)
        {
            if (!IsLive(p.a) || !IsLive(p.b))
            {
                return false;
            }
            p.a.gameObject.SendMessage(message, p.b);
            if (!IsLive(p.a) || !IsLive(p.b))
            {
                return false;
            }
            p.b.gameObject.SendMessage(message, p.a);
            return IsLive(p.a) && IsLive(p.b);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(new Ray(origin, direction), out hitInfo);
        }

        /// <summary>The nearest live sphere or box collider along the ray, skipping any that holds the origin.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            Vector3 o = ray.origin;
            Vector3 d = ray.direction;
            if (d.sqrMagnitude == 0f)
            {
                return false;
            }
            float best = float.PositiveInfinity;
            foreach (Shape s in CollectShapes(false))
            {
                float t;
                Vector3 normal;
                if (s.isSphere ? !RaySphere(o, d, s, out t, out normal) : !RayBox(o, d, s, out t, out normal))
                {
                    continue;
                }
                if (t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { point = o + d * t, normal = normal, collider = s.collider };
                }
            }
            return !float.IsPositiveInfinity(best);
        }

        private static bool RaySphere(Vector3 o, Vector3 d, in Shape s, out float t, out Vector3 normal)
        {
            t = 0f;
            normal = Vector3.zero;
            Vector3 m = o - s.center;
            float c = m.sqrMagnitude - s.radius * s.radius;
            if (c <= 0f)
            {
                return false; // the origin is inside
            }
            float b = Vector3.Dot(m, d);
            float disc = b * b - c;
            if (b > 0f || disc < 0f)
            {
                return false;
            }
            t = -b - (float)Math.Sqrt(disc);
            normal = (o + d * t - s.center).normalized;
            return true;
        }

        private static bool RayBox(Vector3 o, Vector3 d, in Shape s, out float t, out Vector3 normal)
        {
            t = 0f;
            normal = Vector3.zero;
            Vector3 lo = s.center - s.extents;
            Vector3 hi = s.center + s.extents;
            if (o.x >= lo.x && o.x <= hi.x && o.y >= lo.y && o.y <= hi.y && o.z >= lo.z && o.z <= hi.z)
            {
                return false; // the origin is inside
            }
            float tNear = float.NegativeInfinity;
            float tFar = float.PositiveInfinity;
            int axis = -1;
            for (int k = 0; k < 3; k++)
            {
                float ok = k == 0 ? o.x : k == 1 ? o.y : o.z;
                float dk = k == 0 ? d.x : k == 1 ? d.y : d.z;
                float lk = k == 0 ? lo.x : k == 1 ? lo.y : lo.z;
                float hk = k == 0 ? hi.x : k == 1 ? hi.y : hi.z;
                if (dk == 0f)
                {
                    if (ok < lk || ok > hk)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lk - ok) / dk;
                float t2 = (hk - ok) / dk;
                if (t1 > t2)
                {
                    (t1, t2) = (t2, t1);
                }
                if (t1 > tNear)
                {
                    tNear = t1;
                    axis = k;
                }
                tFar = Math.Min(tFar, t2);
                if (tNear > tFar || tFar < 0f)
                {
                    return false;
                }
            }
            if (axis < 0 || tNear < 0f)
            {
                return false;
            }
            t = tNear;
            float sign = (axis == 0 ? d.x : axis == 1 ? d.y : d.z) > 0f ? -1f : 1f;
            normal = axis == 0 ? new Vector3(sign, 0f, 0f) : axis == 1 ? new Vector3(0f, sign, 0f) : new Vector3(0f, 0f, sign);
            return true;
        }
    }
}
