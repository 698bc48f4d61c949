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
        private Transform m_Transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        // A RectTransform among the types takes the Transform's place; the others are added.
        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0)
        {
            foreach (Type t in components)
            {
                if (t != typeof(RectTransform))
                {
                    AddComponent(t);
                }
            }
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.gameObjectField = this;
            components.Add(m_Transform);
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
            if (activeSelfField == value)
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
                if (c is Behaviour b)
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

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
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
                if (c is Behaviour b)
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
                    if (root.name == parts[0] && root.activeSelfField)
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
                if (o is GameObject go && go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
