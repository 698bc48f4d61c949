/*
 * Event hub keyed by EventKey. Each key maps to one multicast delegate: AddEventListener extends
 * it, and InvokeEvent calls it with the payload, in subscription order. The dictionary is created
 * in Awake, so listeners can be added only after Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
public class EventManage : BaseManage<EventManage>
{
    private Dictionary<EventKey, Action<object>> eventDictionary;

    public void Awake()
    {
        eventDictionary = new Dictionary<EventKey, Action<object>>();
    }

    public void AddEventListener(EventKey key,Action<object> action)
    {
        if (eventDictionary.ContainsKey(key))
        {
            // Adding the same method twice makes it run twice per event.
            eventDictionary[key] += action;
        }
        else
        {
            eventDictionary.Add(key, action);
        }
    }

    /// <summary>
    /// Drops every listener for the key at once.
    /// </summary>
    public void clearEventListener(EventKey key)
    {
        if (eventDictionary.ContainsKey(key))
        {
            eventDictionary[key] = null;
            eventDictionary.Remove(key);
        }
    }

    /// <summary>
    /// Drops one listener for the key; a key left with none is removed.
    /// </summary>
    public void RemoveEventListener(EventKey key, Action<object> action)
    {
        if (eventDictionary.ContainsKey(key))
        {
            eventDictionary[key] -= action;
            if (eventDictionary[key] == null)
            {
                eventDictionary.Remove(key);
            }
        }
    }

    /// <summary>
    /// Keys with no listeners are ignored, and a listener that throws stops the ones after it.
    /// </summary>
    public void InvokeEvent( EventKey key,object obj = null)
    {
        if (eventDictionary.ContainsKey(key))
        {
            eventDictionary[key](obj);
        }
    }
}
