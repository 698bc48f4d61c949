// Stand-in for UnityEngine's Behaviour (engine not available here): the enabled flag with
// OnEnable/OnDisable, plus the engine's message calls (Awake, Start, Update, ...), which are found
// by name on the most derived type first, private methods of base classes included.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        // Every behaviour in creation order, for the frame loop.
        internal static readonly List<Behaviour> AllBehaviours = new List<Behaviour>();

        internal bool enabledField = true;
        internal bool awoken;
        internal bool live;
        internal bool started;

        public Behaviour()
        {
            AllBehaviours.Add(this);
        }

        public virtual bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value)
                {
                    return;
                }
                enabledField = value;
                if (gameObjectField == null || !awoken || !gameObjectField.activeInHierarchy)
                {
                    return;
                }
                if (value)
                {
                    Enable();
                }
                else
                {
                    Disable();
                }
            }
        }

        // Running its frame messages: enabled, its object active in the hierarchy.
        internal bool IsRunning
        {
            get { return enabledField && gameObjectField != null && gameObjectField.activeInHierarchy; }
        }

        internal void AwakeAndEnable()
        {
            if (!awoken)
            {
                awoken = true;
                Messages.Send(this, "Awake");
            }
            Enable();
        }

        internal void Enable()
        {
            if (!live && enabledField && gameObjectField.activeInHierarchy)
            {
                live = true;
                Messages.Send(this, "OnEnable");
            }
        }

        internal void Disable()
        {
            if (live)
            {
                live = false;
                Messages.Send(this, "OnDisable");
            }
        }
    }

    // Finds and calls message methods; an exception thrown by one is printed and the frame goes on.
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, bool withArgument)
        {
            if (cache.TryGetValue((type, name, withArgument), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
            {
                MethodInfo fallback = null;
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    int count = m.GetParameters().Length;
                    if (count == (withArgument ? 1 : 0))
                    {
                        found = m;
                        break;
                    }
                    if (count <= 1 && fallback == null)
                    {
                        fallback = m;
                    }
                }
                found ??= fallback;
            }
            cache[(type, name, withArgument)] = found;
            return found;
        }

        // Returns false when the target has no such method.
        internal static bool Send(Behaviour target, string name, object argument = null, bool withArgument = false)
        {
            MethodInfo m = Find(target.GetType(), name, withArgument);
            if (m == null)
            {
                return false;
            }
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                args = new[] { argument != null || !pt.IsValueType ? argument : Activator.CreateInstance(pt) };
            }
            try
            {
                object result = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                // Any message that returns an IEnumerator is started as a coroutine here, whereas
                // Unity does this only for Start and some event messages, not for Awake, OnEnable
                // or Update.
                if (result is IEnumerator routine && target is MonoBehaviour mb)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (Exception e)
            {
                Report(e);
            }
            return true;
        }

        /// <summary>
        /// The exception goes to standard error, where Unity would show it in its console log.
        /// </summary>
        internal static void Report(Exception e)
        {
            Console.Error.WriteLine(e.ToString());
        }
    }
}
