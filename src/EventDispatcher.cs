using System;
using System.Collections.Generic;

/// <summary>
/// Named events with one argument; listeners are called in the order they were added.
/// </summary>
public class EventDispatcher
{
    Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

    public void AddEventListener<T>(string eventName, Action<T> listener)
    {
        Delegate old;
        listeners.TryGetValue(eventName, out old);
        listeners[eventName] = Delegate.Combine(old, listener);
    }

    public void DispatchEvent<T>(string eventName, T arg)
    {
        Delegate listener;
        if (listeners.TryGetValue(eventName, out listener))
        {
            ((Action<T>)listener)(arg);
        }
    }
}
