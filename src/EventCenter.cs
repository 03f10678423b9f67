/*
 * Listeners of one event type are chained into a single multicast delegate: AddListener combines,
 * RemoveListener detaches and drops the entry once the chain is empty, and Broadcast invokes the
 * chain.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Game-wide events: listeners by event type, each called with the broadcast's argument.
/// </summary>
public static class EventCenter
{
    public enum EventType
    {
        WaitOpenUI, WaitQuestFinished, ChooseSoldierForGuide, RewardAdsLoaded, RewardedAdClosed, MailRedPoint
    }

    static Dictionary<EventType, Delegate> listeners = new Dictionary<EventType, Delegate>();

    public static bool HasEventType(EventType type)
    {
        return listeners.ContainsKey(type);
    }

    public static void AddListener<T>(EventType type, Action<T> callback)
    {
        listeners.TryGetValue(type, out Delegate d);
        // Combining with a null d returns the callback alone. Adding callbacks of a different T to
        // the same event type throws.
        listeners[type] = Delegate.Combine(d, callback);
    }

    public static void RemoveListener<T>(EventType type, Action<T> callback)
    {
        if (!listeners.TryGetValue(type, out Delegate d))
            return;
        d = Delegate.Remove(d, callback);
        if (d == null)
            listeners.Remove(type);
        else
            listeners[type] = d;
    }

    public static void Broadcast<T>(EventType type, T arg)
    {
        if (listeners.TryGetValue(type, out Delegate d))
            (d as Action<T>)?.Invoke(arg);
    }
}
