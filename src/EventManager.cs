/*
 * Static event bus that maps each GEventType to a list of listeners and calls those listeners in
 * the order they registered. AddListener uses reflection to bind the listener object's public
 * OnEvent method into an EventDelegate. That method must take (GEventType, EventData) and return
 * bool, or CreateDelegate throws. SendEvent calls every listener registered for the type and
 * ignores their return values. Listeners stay registered until RemoveListener is called for them.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public delegate bool EventDelegate( GEventType eventType,EventData eventData);

/// <summary>
/// 游戏事件管理类
/// </summary>
public class EventManager 
{
    static readonly Dictionary<GEventType, List<Eventlistener>> mListeners = 
        new Dictionary<GEventType, List<Eventlistener>>();

    public static void AddListener(object obj , GEventType eventType)
    {
        //避免重复添加
        RemoveListener(obj, eventType);

        Eventlistener listener = new Eventlistener()
        {
            obj = obj,
            eventType = eventType,
        };

        MethodInfo onEvent = obj.GetType().GetMethod("OnEvent");
        if (onEvent != null)
        {
            listener.funcDelegate = (EventDelegate) Delegate.CreateDelegate(typeof (EventDelegate), obj, onEvent);
            if (listener.funcDelegate == null)
            {
                return;
            }
        }

        List<Eventlistener> listeners = null;
        if (!mListeners.TryGetValue(eventType,out listeners))
        {
            listeners = new List<Eventlistener>();
            listeners.Add(listener);
            mListeners.Add(eventType,listeners);
        }
        else
        {
            listeners.Add(listener);
        }
    }

    public static bool RemoveListener(object obj, GEventType eventType)
    {
        List<Eventlistener> listeners = null;
        if (!mListeners.TryGetValue(eventType, out listeners))
        {
            return false;
        }
        // Objects are compared by reference, and only the first match is removed.
        for (int i = 0; i < listeners.Count; ++i)
        {
            if (obj == listeners[i].obj && listeners[i].eventType == eventType)
            {
                listeners.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    public static void SendEvent(GEventType eventType, EventData eventData)
    {
        List<Eventlistener> listeners = null;
        if (!mListeners.TryGetValue(eventType,out listeners))
        {
            return;
        }

        // Listeners must not add or remove listeners for this same type while they are being
        // called, because foreach throws if the list changes.
        foreach (var listener in listeners)
        {
            listener.funcDelegate(eventType, eventData);
        }
    }


}

class Eventlistener
{
    public object obj;
    public GEventType eventType;
    public EventDelegate funcDelegate;
}
