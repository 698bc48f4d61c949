// Stand-in for UnityEngine's Animator (engine not available here): no animation; it only raises
// the events the host adds with AddEvent (non-Unity), as an animation clip's events would: each
// time the Animator is enabled it counts frame time from zero and sends each event's message to
// its object once that time is reached.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [Serializable]
        private class AnimationEventEntry
        {
            public float time;
            public string functionName;
        }

        private List<AnimationEventEntry> events = new List<AnimationEventEntry>();

        [NonSerialized] private float elapsed;
        [NonSerialized] private int fired;

        /// <summary>Host API (not Unity): calls gameObject.SendMessage(functionName) time seconds after enabling.</summary>
        public void AddEvent(float time, string functionName)
        {
            int i = 0;
            while (i < events.Count && events[i].time <= time)
            {
                i++;
            }
            events.Insert(i, new AnimationEventEntry { time = time, functionName = functionName });
        }

        private void OnEnable()
        {
            elapsed = 0f;
            fired = 0;
        }

        private void Update()
        {
            elapsed += Time.deltaTime;
            while (fired < events.Count && events[fired].time <= elapsed)
            {
                string functionName = events[fired].functionName;
                fired++;
                gameObject.SendMessage(functionName);
                if (!enabled || !gameObject.activeInHierarchy)
                {
                    return;
                }
            }
        }
    }
}
