// Stand-in for UnityEngine's MonoBehaviour (engine not available here): coroutines (by routine or
// by method name) and Invoke/CancelInvoke. A coroutine needs its object active; an Invoke fires
// even while the object is inactive, as in Unity.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Coroutines and Invokes are handed to the Scheduler under this behaviour; a named coroutine
    /// is found by reflection and must return IEnumerator, else an error is logged and null
    /// returned.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Scheduler.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            if (!gameObjectField.activeInHierarchy)
            {
                return Scheduler.Start(this, null, methodName);
            }
            System.Reflection.MethodInfo m = Messages.Find(GetType(), methodName, false);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)m.Invoke(this, System.Reflection.BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new object[] { null }, null);
            }
            catch (System.Exception e)
            {
                Messages.Report(e);
                return null;
            }
            return Scheduler.Start(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Scheduler.Stop(this, c => c.methodName == methodName);
        }

        public void StopAllCoroutines()
        {
            Scheduler.Stop(this, c => true);
        }

        public void Invoke(string methodName, float time)
        {
            Scheduler.AddInvoke(this, methodName, time);
        }

        public void CancelInvoke()
        {
            Scheduler.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Scheduler.CancelInvokes(this, methodName);
        }
    }
}
