using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// Named events: scripts listen while they are enabled, and Trigger calls every listener of that name.
/// </summary>
public static class EventManager
{
    private static Dictionary<string, UnityEvent> events = new Dictionary<string, UnityEvent>();

    public static void StartListening(string eventName, UnityAction listener)
    {
        if (!events.ContainsKey(eventName))
        {
            events[eventName] = new UnityEvent();
        }
        events[eventName].AddListener(listener);
    }

    public static void StopListening(string eventName, UnityAction listener)
    {
        if (events.ContainsKey(eventName))
        {
            events[eventName].RemoveListener(listener);
        }
    }

    public static void Trigger(string eventName)
    {
        if (events.ContainsKey(eventName))
        {
            events[eventName].Invoke();
        }
    }
}
