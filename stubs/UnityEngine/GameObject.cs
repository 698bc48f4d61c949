// Stand-in for UnityEngine's GameObject (engine not available here): active flag and hierarchy
// activity with Unity's Awake/OnEnable/OnDisable rules, tag, components, Find by name or path
// (active objects only) and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        private string m_Name;
        private Transform m_Transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, bool rect)
        {
            m_Name = name;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.gameObjectField = this;
            components.Add(m_Transform);
        }

        internal override string GetName()
        {
            return m_Name;
        }

        internal override void SetName(string value)
        {
            m_Name = value;
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public string tag { get; set; } = "Untagged";

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public bool activeSelf
        {
            get { return activeSelfField; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed)
                {
                    return false;
                }
                for (Transform t = m_Transform; t != null; t = t.parentField)
                {
                    if (!t.gameObjectField.activeSelfField)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (destroyed || activeSelfField == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelfField = value;
            bool now = activeInHierarchy;
            if (!was && now)
            {
                Activate();
            }
            else if (was && !now)
            {
                Deactivate();
            }
        }

        // This object has just become active in the hierarchy: first-time Awake, then OnEnable, on
        // every component of the subtree that is now active in the hierarchy.
        internal void Activate()
        {
            foreach (Component c in components.ToArray())
            {
                if (!activeInHierarchy)
                {
                    return;
                }
                if (c is Behaviour b && !b.destroyed)
                {
                    b.AwakeAndEnable();
                }
            }
            foreach (Transform child in m_Transform.children.ToArray())
            {
                if (!activeInHierarchy)
                {
                    return;
                }
                if (child.parentField == m_Transform && child.gameObjectField.activeSelfField)
                {
                    child.gameObjectField.Activate();
                }
            }
        }

        // This object has just become inactive in the hierarchy: OnDisable on every live behaviour
        // of the subtree, and their coroutines stop.
        internal void Deactivate()
        {
            foreach (Component c in components.ToArray())
            {
                if (c is Behaviour b)
                {
                    b.Disable();
                }
                if (c is MonoBehaviour m)
                {
                    m.StopAllCoroutines();
                }
            }
            foreach (Transform child in m_Transform.children.ToArray())
            {
                if (child.gameObjectField.activeSelfField)
                {
                    child.gameObjectField.Deactivate();
                }
            }
        }

        internal void DestroyTree()
        {
            if (destroyed)
            {
                return;
            }
            if (activeInHierarchy)
            {
                Deactivate();
            }
            DestroySubtree();
            m_Transform.Detach();
        }

        private void DestroySubtree()
        {
            foreach (Transform child in m_Transform.children.ToArray())
            {
                child.gameObjectField.DestroySubtree();
            }
            foreach (Component c in components.ToArray())
            {
                c.DestroyComponent();
            }
            MarkDestroyed();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform))
                {
                    RectTransform rt = new RectTransform();
                    rt.gameObjectField = this;
                    rt.TakeOver(m_Transform);
                    components[0] = rt;
                    m_Transform.MarkDestroyed();
                    m_Transform = rt;
                }
                return componentType.IsInstanceOfType(m_Transform) ? m_Transform : null;
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObjectField = this;
            components.Add(c);
            if (c is Behaviour b && activeInHierarchy)
            {
                b.AwakeAndEnable();
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return default(T);
            }
            T own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in m_Transform.children)
            {
                T found = child.gameObjectField.GetComponentInChildren<T>(includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        // Calls methodName (public or not, most derived first) on every behaviour of this object
        // that has it; nothing happens on an inactive object or when none has it.
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                if (c is Behaviour b && !b.destroyed)
                {
                    Messages.Send(b, methodName, value, true);
                }
            }
        }

        // Active objects only: by name anywhere, or by path "A/B/C" starting at a root object.
        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            if (name.Contains('/'))
            {
                string[] parts = name.TrimStart('/').Split('/');
                foreach (GameObject root in PlayerLoop.RootObjects())
                {
                    if (root.m_Name == parts[0] && root.activeSelfField)
                    {
                        Transform found = Transform.FindPath(root.m_Transform, parts, 1, true);
                        if (found != null)
                        {
                            return found.gameObjectField;
                        }
                    }
                }
                return null;
            }
            foreach (Object o in AllObjects)
            {
                if (o is GameObject go && go.m_Name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
