// Stand-in for UnityEngine's coroutine types (engine not available here): Coroutine,
// YieldInstruction, WaitForSeconds, WaitForEndOfFrame, AsyncOperation and ResourceRequest, and the
// scheduler behind StartCoroutine and Invoke that the frame loop drives.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Starts as true, so unless engine code clears it, a coroutine yielding this operation
        /// goes on the frame after its yield. In Unity, isDone stays false until the operation has
        /// finished.
        /// </summary>
        public bool isDone { get; internal set; } = true;
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, Async, Child }

        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal readonly List<IEnumerator> stack = new List<IEnumerator>();
        internal bool done;
        internal Wait wait;
        internal int yieldFrame;
        internal double until;
        internal int endOfFrameToken;
        internal AsyncOperation operation;
        internal Coroutine child;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.methodName = methodName;
            stack.Add(routine);
        }
    }

    internal static class Scheduler
    {
        private sealed class PendingInvoke
        {
            internal MonoBehaviour target;
            internal string methodName;
            internal double due;
            internal long order;
        }

        private static readonly List<Coroutine> running = new List<Coroutine>();
        private static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        private static long invokeOrder;
        private static int endOfFrameCount;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            if (routine == null)
            {
                return null;
            }
            Coroutine c = new Coroutine(owner, routine, methodName);
            running.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in running)
            {
                if (c.owner == owner && !c.done && match(c))
                {
                    c.done = true;
                }
            }
        }

        // Runs the coroutine until its next yield and records what it waits for.
        private static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack[c.stack.Count - 1];
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Messages.Report(e);
                    c.done = true;
                    return;
                }
                if (c.done)
                {
                    return;
                }
                if (!moved)
                {
                    c.stack.RemoveAt(c.stack.Count - 1);
                    if (c.stack.Count == 0)
                    {
                        c.done = true;
                        ResumeWaiters(c);
                    }
                    continue;
                }
                object y = top.Current;
                c.yieldFrame = Time.frameCount;
                switch (y)
                {
                    case IEnumerator nested:
                        c.stack.Add(nested);
                        continue;
                    case WaitForSeconds w:
                        c.wait = Coroutine.Wait.Seconds;
                        c.until = Time.timeD + w.seconds;
                        break;
                    case WaitForEndOfFrame _:
                        c.wait = Coroutine.Wait.EndOfFrame;
                        c.endOfFrameToken = endOfFrameCount;
                        break;
                    case AsyncOperation op:
                        c.wait = Coroutine.Wait.Async;
                        c.operation = op;
                        break;
                    case Coroutine child:
                        c.wait = Coroutine.Wait.Child;
                        c.child = child;
                        break;
                    default:
                        c.wait = Coroutine.Wait.NextFrame;
                        break;
                }
                return;
            }
        }

        // A coroutine that yielded `child` goes on as soon as the child has ended.
        private static void ResumeWaiters(Coroutine child)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (!c.done && c.wait == Coroutine.Wait.Child && c.child == child)
                {
                    Step(c);
                }
            }
        }

        // Frame phase: coroutines waiting on null, WaitForSeconds, an AsyncOperation or another
        // coroutine (never before the frame after their yield).
        internal static void RunCoroutines()
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done || c.wait == Coroutine.Wait.EndOfFrame || Time.frameCount <= c.yieldFrame)
                {
                    continue;
                }
                bool ready = c.wait switch
                {
                    Coroutine.Wait.Seconds => Time.timeD >= c.until,
                    Coroutine.Wait.Async => c.operation.isDone,
                    Coroutine.Wait.Child => c.child.done,
                    _ => true,
                };
                if (ready)
                {
                    Step(c);
                }
            }
            running.RemoveAll(c => c.done);
        }

        // Frame phase: coroutines waiting on WaitForEndOfFrame that yielded before this phase began.
        internal static void RunEndOfFrame()
        {
            endOfFrameCount++;
            foreach (Coroutine c in running.ToArray())
            {
                if (!c.done && c.wait == Coroutine.Wait.EndOfFrame && c.endOfFrameToken < endOfFrameCount)
                {
                    Step(c);
                }
            }
            running.RemoveAll(c => c.done);
        }

        internal static void AddInvoke(MonoBehaviour target, string methodName, float time)
        {
            invokes.Add(new PendingInvoke { target = target, methodName = methodName, due = Time.timeD + Math.Max(0f, time), order = invokeOrder++ });
        }

        internal static void CancelInvokes(MonoBehaviour target, string methodName)
        {
            invokes.RemoveAll(i => i.target == target && (methodName == null || i.methodName == methodName));
        }

        // Frame phase: due Invokes, earliest first; they fire on inactive objects too.
        internal static void RunInvokes()
        {
            List<PendingInvoke> due = invokes.FindAll(i => i.due <= Time.timeD);
            due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.order.CompareTo(b.order));
            foreach (PendingInvoke i in due)
            {
                if (!invokes.Remove(i))
                {
                    continue;
                }
                if (!Messages.Send(i.target, i.methodName))
                {
                    Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.methodName + " couldn't be called.");
                }
            }
        }
    }
}
