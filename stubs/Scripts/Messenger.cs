// Stand-in for the Messenger event hub: listeners are kept per message name over the project's own Callback
// delegates (TDTowerOfferMenu.cs); a broadcast of a message that no one listens to throws, as the pass-code
// panel's cancel expects.
using System;
using System.Collections.Generic;

public static class Messenger
{
    static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

    public static void AddListener<T>(string eventType, Callback<T> handler)
    {
        Delegate d;
        eventTable.TryGetValue(eventType, out d);
        eventTable[eventType] = (Callback<T>)d + handler;
    }

    public static void RemoveListener<T>(string eventType, Callback<T> handler)
    {
        Delegate d;
        if (!eventTable.TryGetValue(eventType, out d))
            return;
        Callback<T> rest = (d as Callback<T>) - handler;
        if (rest == null)
            eventTable.Remove(eventType);
        else
            eventTable[eventType] = rest;
    }

    public static void Broadcast<T>(string eventType, T arg1)
    {
        Delegate d;
        if (!eventTable.TryGetValue(eventType, out d))
            throw new InvalidOperationException("Messenger: \"" + eventType + "\" was broadcast but no one listens to it");
        Callback<T> callback = d as Callback<T>;
        if (callback == null)
            throw new InvalidOperationException("Messenger: \"" + eventType + "\" was broadcast with an argument of type " + typeof(T).Name + " its listeners do not take");
        callback(arg1);
    }
}
