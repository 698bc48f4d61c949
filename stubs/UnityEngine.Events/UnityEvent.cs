// Stand-in for UnityEngine.Events (engine not available here): UnityAction, UnityEvent and
// UnityEvent<T0> with runtime listeners and persistent calls. Persistent calls (what the Inspector
// would store) are added by the host with AddPersistentListener; they live in a public serialized
// list, so Instantiate copies them into the clone, while runtime listeners are not copied.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
        public bool hasArgument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();
        [NonSerialized] private List<Delegate> m_Calls = new List<Delegate>();

        // Host API: calls target.methodName with the event's own argument (if the method takes one
        // parameter) or with none.
        public void AddPersistentListener(Object target, string methodName)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        // Host API: calls target.methodName with a fixed argument.
        public void AddPersistentListener(Object target, string methodName, object argument)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument, hasArgument = true });
        }

        protected void AddCall(Delegate call)
        {
            if (call != null)
            {
                m_Calls.Add(call);
            }
        }

        protected void RemoveCall(Delegate call)
        {
            m_Calls.RemoveAll(d => d.Equals(call));
        }

        protected Delegate[] CallSnapshot()
        {
            return m_Calls.ToArray();
        }

        protected void InvokePersistent(bool hasEventArgument, object eventArgument)
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                if (call == null || call.target == null || string.IsNullOrEmpty(call.methodName))
                {
                    continue;
                }
                int[] counts = call.hasArgument ? new[] { 1 } : hasEventArgument ? new[] { 1, 0 } : new[] { 0 };
                object argument = call.hasArgument ? call.argument : eventArgument;
                MethodInfo method = null;
                foreach (int count in counts)
                {
                    method = FindMethod(call.target.GetType(), call.methodName, count, argument);
                    if (method != null)
                    {
                        break;
                    }
                }
                if (method == null)
                {
                    Debug.LogError("UnityEvent: no method " + call.methodName + " on " + call.target.GetType().Name);
                    continue;
                }
                object[] args = method.GetParameters().Length == 0 ? null : new[] { argument };
                try
                {
                    method.Invoke(call.target, args);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        private static MethodInfo FindMethod(Type type, string name, int parameterCount, object argument)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null; t = t.BaseType)
            {
                MethodInfo fallback = null;
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length != parameterCount)
                    {
                        continue;
                    }
                    if (parameterCount == 0 || argument == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(argument))
                    {
                        return m;
                    }
                    fallback ??= m;
                }
                if (fallback != null)
                {
                    return fallback;
                }
            }
            return null;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        /// <summary>
        /// Runtime listeners run before the persistent calls here, while Unity's UnityEvent runs
        /// the persistent calls first.
        /// </summary>
        public void Invoke()
        {
            foreach (Delegate call in CallSnapshot())
            {
                ((UnityAction)call)();
            }
            InvokePersistent(false, null);
        }
    }

    /// <summary>
    /// Unity's UnityEvent&lt;T0&gt; also has RemoveListener; this stub has none, so a listener
    /// added with AddListener cannot be taken off.
    /// </summary>
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        /// <summary>
        /// Same order as the parameterless Invoke: runtime listeners, then persistent calls, the
        /// reverse of Unity.
        /// </summary>
        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in CallSnapshot())
            {
                ((UnityAction<T0>)call)(arg0);
            }
            InvokePersistent(true, arg0);
        }
    }
}
