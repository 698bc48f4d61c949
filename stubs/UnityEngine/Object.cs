// Stand-in for UnityEngine's Object (engine not available here): name, the "destroyed equals null"
// comparison, Instantiate (clones a whole hierarchy with its serialized fields, references inside
// the clone remapped), Destroy and DontDestroyOnLoad. Every Object is kept in a registry in
// creation order until it is destroyed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        // Engine hook: every live Object in creation order (Physics walks it for colliders).
        internal static readonly List<Object> AllObjects = new List<Object>();

        internal bool destroyed;
        private string m_Name = string.Empty;

        public Object()
        {
            AllObjects.Add(this);
        }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return m_Name;
        }

        internal virtual void SetName(string value)
        {
            m_Name = value;
        }

        internal static bool IsAlive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return IsAlive(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aliveA = IsAlive(a);
            bool aliveB = IsAlive(b);
            if (!aliveA || !aliveB)
            {
                return !aliveA && !aliveB;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static void DontDestroyOnLoad(Object target)
        {
        }

        // Destroys at once: OnDisable (if live), OnDestroy (if awoken), then out of the registry.
        public static void Destroy(Object obj)
        {
            if (!IsAlive(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                go.DestroyTree();
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
                    return;
                }
                c.gameObject.components.Remove(c);
                c.DestroyComponent();
            }
            else
            {
                obj.MarkDestroyed();
            }
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            AllObjects.Remove(this);
        }

        public static Object Instantiate(Object original)
        {
            return Instantiate<Object>(original);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (!IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is GameObject go)
            {
                return (T)(Object)Cloner.Clone(go, out _);
            }
            if (original is Component comp)
            {
                Cloner.Clone(comp.gameObject, out Dictionary<Object, Object> map);
                return (T)map[comp];
            }
            Object copy = (Object)original.MemberwiseClone();
            copy.destroyed = false;
            AllObjects.Add(copy);
            return (T)copy;
        }
    }

    // Instantiate's work: clone the hierarchy, copy serialized fields with references remapped into
    // the clone, then wake the clone up (Awake/OnEnable) once it is whole.
    internal static class Cloner
    {
        private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static GameObject Clone(GameObject original, out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> sources = new List<Component>();
            GameObject root = CloneTree(original, null, map, sources);
            foreach (Component src in sources)
            {
                CopyFields(src, map[src], map);
            }
            if (root.activeInHierarchy)
            {
                root.Activate();
            }
            return root;
        }

        private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
        {
            GameObject go = new GameObject(src.name, src.transform is RectTransform);
            go.activeSelfField = src.activeSelfField;
            go.tag = src.tag;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyLocalFrom(src.transform);
            if (parent != null)
            {
                go.transform.AttachTo(parent);
            }
            foreach (Component c in src.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObjectField = go;
                if (c is Behaviour b)
                {
                    ((Behaviour)copy).enabledField = b.enabledField;
                }
                go.components.Add(copy);
                map[c] = copy;
                sources.Add(c);
            }
            foreach (Transform child in src.transform.children)
            {
                CloneTree(child.gameObject, go.transform, map, sources);
            }
            return go;
        }

        private static bool IsEngineType(Type t)
        {
            return t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal);
        }

        private static bool IsOwnBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(RectTransform);
        }

        private static FieldInfo[] FieldsOf(Type type, bool component)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] cached))
            {
                return cached;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && !IsOwnBase(t); t = t.BaseType)
            {
                // Engine components keep their whole state (as the engine's own serialization does);
                // scripts and plain classes keep public or [SerializeField] fields only.
                bool all = component && IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(FieldFlags))
                {
                    if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    if (!all && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))))
                    {
                        continue;
                    }
                    list.Add(f);
                }
            }
            cached = list.ToArray();
            fieldCache[type] = cached;
            return cached;
        }

        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in FieldsOf(src.GetType(), src is Component))
            {
                if (CopyValue(f.GetValue(src), map, depth, out object value))
                {
                    f.SetValue(dst, value);
                }
            }
        }

        private static bool IsDeepCopyable(Type t)
        {
            if (!t.IsClass || typeof(Delegate).IsAssignableFrom(t) || typeof(Object).IsAssignableFrom(t))
            {
                return false;
            }
            if (t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal))
            {
                return false;
            }
            return IsEngineType(t) || t.IsDefined(typeof(SerializableAttribute), false);
        }

        // False when the value is not something the serializer keeps (the field stays as the
        // clone's constructor left it).
        private static bool CopyValue(object v, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            if (v == null || v is string || v.GetType().IsValueType)
            {
                return true;
            }
            if (v is Object o)
            {
                if (map.TryGetValue(o, out Object mapped))
                {
                    result = mapped;
                }
                return true;
            }
            if (depth > 10)
            {
                result = null;
                return false;
            }
            Type t = v.GetType();
            if (v is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    if (CopyValue(array.GetValue(i), map, depth + 1, out object e))
                    {
                        copy.SetValue(e, i);
                    }
                }
                result = copy;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                Type elementType = t.GetGenericArguments()[0];
                foreach (object item in (IList)v)
                {
                    list.Add(CopyValue(item, map, depth + 1, out object e) ? e : (elementType.IsValueType ? Activator.CreateInstance(elementType) : null));
                }
                result = list;
                return true;
            }
            if (IsDeepCopyable(t))
            {
                object copy;
                try
                {
                    copy = Activator.CreateInstance(t, true);
                }
                catch (MissingMethodException)
                {
                    copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                }
                CopyFields(v, copy, map, depth + 1);
                result = copy;
                return true;
            }
            result = null;
            return false;
        }
    }
}
