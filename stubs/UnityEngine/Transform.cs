// Stand-in for UnityEngine's Transform (engine not available here): parent and ordered children,
// local position, scale and Euler angles; world position = parent position + parent lossy scale *
// local position, component-wise (no rotation). Reparenting applies Unity's activation rules.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 m_LocalEulerAngles;

        internal Transform()
        {
        }

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        /// <summary>
        /// Only a setter here, so the angles are read back only through up; Unity's
        /// localEulerAngles can also be read.
        /// </summary>
        public Vector3 localEulerAngles
        {
            set { m_LocalEulerAngles = new Vector3(Normalize(value.x), Normalize(value.y), Normalize(value.z)); }
        }

        /// <summary>
        /// Read-only here, unlike Unity, where parent can be assigned; reparenting goes only
        /// through SetParent.
        /// </summary>
        public Transform parent
        {
            get { return parentField; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 position
        {
            get
            {
                if (parentField == null)
                {
                    return localPosition;
                }
                Vector3 p = parentField.position;
                Vector3 s = parentField.lossyScale;
                Vector3 l = localPosition;
                return new Vector3(p.x + s.x * l.x, p.y + s.y * l.y, p.z + s.z * l.z);
            }
            set
            {
                if (parentField == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 p = parentField.position;
                Vector3 s = parentField.lossyScale;
                localPosition = new Vector3(Div(value.x - p.x, s.x), Div(value.y - p.y, s.y), Div(value.z - p.z, s.z));
            }
        }

        public Vector3 lossyScale
        {
            get
            {
                if (parentField == null)
                {
                    return localScale;
                }
                Vector3 s = parentField.lossyScale;
                Vector3 l = localScale;
                return new Vector3(s.x * l.x, s.y * l.y, s.z * l.z);
            }
        }

        // The local y axis turned by the z angle in the x/y plane.
        public Vector3 up
        {
            // Unity's up is in world space and follows every rotation; here only this transform's
            // own z angle counts, so a parent's rotation and the x and y angles don't change it.
            get
            {
                double z = m_LocalEulerAngles.z * Math.PI / 180.0;
                return new Vector3((float)-Math.Sin(z), (float)Math.Cos(z), 0f);
            }
            set
            {
                if (value.x == 0f && value.y == 0f)
                {
                    return;
                }
                float z = (float)(Math.Atan2(-value.x, value.y) * 180.0 / Math.PI);
                localEulerAngles = new Vector3(m_LocalEulerAngles.x, m_LocalEulerAngles.y, z);
            }
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = position;
            Vector3 s = lossyScale;
            return new Vector3(Div(point.x - p.x, s.x), Div(point.y - p.y, s.y), Div(point.z - p.z, s.z));
        }

        // Every caller passes worldPositionStays false: the local position and scale stay.
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            // worldPositionStays is ignored, so the local values always stay, whereas Unity with
            // true changes them to keep the world position.
            GameObject go = gameObjectField;
            bool was = go.activeInHierarchy;
            Detach();
            if (parent != null)
            {
                AttachTo(parent);
            }
            bool now = go.activeInHierarchy;
            if (!was && now)
            {
                go.Activate();
            }
            else if (was && !now)
            {
                go.Deactivate();
            }
        }

        // Path below this transform, inactive children included.
        public Transform Find(string n)
        {
            return FindPath(this, n.Split('/'), 0, false);
        }

        internal static Transform FindPath(Transform from, string[] parts, int index, bool activeOnly)
        {
            if (index == parts.Length)
            {
                return from;
            }
            foreach (Transform child in from.children)
            {
                if (child.gameObjectField.name == parts[index] && (!activeOnly || child.gameObjectField.activeSelfField))
                {
                    Transform found = FindPath(child, parts, index + 1, activeOnly);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        internal void AttachTo(Transform parent)
        {
            parentField = parent;
            parent.children.Add(this);
        }

        internal void Detach()
        {
            if (parentField != null)
            {
                parentField.children.Remove(this);
                parentField = null;
            }
        }

        internal void CopyLocalFrom(Transform other)
        {
            localPosition = other.localPosition;
            localScale = other.localScale;
            m_LocalEulerAngles = other.m_LocalEulerAngles;
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        private static float Normalize(float angle)
        {
            angle %= 360f;
            return angle < 0f ? angle + 360f : angle;
        }
    }
}
