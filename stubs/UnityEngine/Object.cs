// Stand-in for UnityEngine's Object (engine not available here): name, the bool conversion (a null
// check), Instantiate (clones a whole GameObject hierarchy with its serialized fields, references
// inside the clone remapped) and DontDestroyOnLoad. Every Object is kept in a registry in creation
// order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        // Engine hook: every Object in creation order (Physics walks it for colliders).
        internal static readonly List<Object> AllObjects = new List<Object>();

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

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null);
        }

        /// <summary>
        /// Empty body here: the object is not marked in any way. In Unity, this keeps a root object
        /// and its hierarchy alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            // Only a GameObject can be cloned here. Any other Object, such as a component, fails
            // this cast with an InvalidCastException. Unity instead clones a component's whole
            // GameObject and returns the matching component of the copy.
            return (T)(Object)Cloner.Clone((GameObject)(Object)original);
        }
    }

    // Instantiate's work: clone the hierarchy, copy serialized fields with references remapped into
    // the clone, then wake the clone up (Awake/OnEnable) once it is whole.
    internal static class Cloner
    {
        private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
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
            // The clone keeps the source's name unchanged, unlike Unity, which adds "(Clone)" to
            // the name of the instantiated root.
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
