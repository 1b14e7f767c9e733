using System;
using System.Collections.Generic;

/// <summary>
/// Events by name. Each Add keeps its handler for good: every later Trigger of that name runs the
/// handlers in the order added. A name's handlers all take the same argument type.
/// </summary>
public static class EventManager
{
    private static readonly Dictionary<string, Delegate> events = new Dictionary<string, Delegate>();

    public static void Add(string name, Action handler)
    {
        Combine(name, handler);
    }

    public static void Add<T>(string name, Action<T> handler)
    {
        Combine(name, handler);
    }

    public static void Trigger(string name)
    {
        if (events.TryGetValue(name, out Delegate handlers))
        {
            ((Action)handlers)();
        }
    }

    public static void Trigger<T>(string name, T arg)
    {
        if (events.TryGetValue(name, out Delegate handlers))
        {
            ((Action<T>)handlers)(arg);
        }
    }

    /// <summary>
    /// Drops every handler; a scene's panels add theirs again when the scene starts.
    /// </summary>
    public static void Clear()
    {
        events.Clear();
    }

    private static void Combine(string name, Delegate handler)
    {
        events.TryGetValue(name, out Delegate handlers);
        events[name] = Delegate.Combine(handlers, handler);
    }
}
