/*
 * Sends one Google Analytics event built from a category and an action, adds the label only when
 * it is non-empty, and logs the category and action first.
 */
using UnityEngine;

namespace ZALNERIO
{
    public static class AnalyticsCtrl
    {
        public static void PostEvent(string category, string action, string label)
        {
            EventHitBuilder ev = new EventHitBuilder();
            ev.SetEventCategory(category).SetEventAction(action);

            if (!string.IsNullOrEmpty(label))
            {
                ev.SetEventLabel(label);
            }

            Debug.Log("New GA Event:" + category + "-" + action);
            GoogleAnalyticsV4.instance.LogEvent(ev);
        }
    }
}
