// Stand-in for the engine's frame loop (engine not available here; host API, not Unity API): the
// host calls Tick once per frame. Order: time, Start, triggers, Update, due Invokes, coroutines,
// LateUpdate, OnGUI, end-of-frame coroutines. Behaviours are walked in creation order.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public static void Tick(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.timeD += Time.deltaTime;
            Time.realtimeD += seconds;
            Time.frameCount++;

            foreach (Behaviour b in Behaviour.AllBehaviours.ToArray())
            {
                StartIfDue(b);
            }
            Physics.StepTriggers();
            RunMessage("Update");
            Scheduler.RunInvokes();
            Scheduler.RunCoroutines();
            RunMessage("LateUpdate");
            RunMessage("OnGUI");
            Scheduler.RunEndOfFrame();
        }

        // Root GameObjects (no parent) in creation order.
        public static List<GameObject> RootObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (Object o in Object.AllObjects)
            {
                if (o is GameObject go && go.transform.parentField == null)
                {
                    roots.Add(go);
                }
            }
            return roots;
        }

        private static void StartIfDue(Behaviour b)
        {
            if (!b.started && b.awoken && b.IsRunning)
            {
                b.started = true;
                Messages.Send(b, "Start");
            }
        }

        // Update goes to behaviours that exist when the phase begins (Start first if still due);
        // LateUpdate and OnGUI only to started ones.
        private static void RunMessage(string message)
        {
            bool update = message == "Update";
            foreach (Behaviour b in Behaviour.AllBehaviours.ToArray())
            {
                if (update)
                {
                    StartIfDue(b);
                }
                if (b.started && b.IsRunning)
                {
                    Messages.Send(b, message);
                }
            }
        }
    }
}
