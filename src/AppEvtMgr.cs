using System;
using System.Collections.Generic;

/// <summary>
/// The app's event bus: a listener registers for an event under its listener type; sending the
/// event runs each listener of that event with the event's argument.
/// </summary>
public class AppEvtMgr
{
    private static readonly AppEvtMgr mInstance = new AppEvtMgr();

    private readonly List<Tuple<EvtItemData, EvtListenerType, Action<object>>> mListeners = new List<Tuple<EvtItemData, EvtListenerType, Action<object>>>();

    public static AppEvtMgr Instance
    {
        get { return mInstance; }
    }

    /// <summary>isOnly replaces what the same listener type registered for this event before.</summary>
    public void Register(EvtItemData evt, EvtListenerType listenerType, Action<object> listener, bool isOnly)
    {
        if (isOnly)
        {
            mListeners.RemoveAll(item => IsSame(item.Item1, evt) && item.Item2 == listenerType);
        }
        mListeners.Add(Tuple.Create(evt, listenerType, listener));
    }

    public void Send(EvtItemData evt, object arg)
    {
        foreach (var item in mListeners.ToArray())
        {
            if (IsSame(item.Item1, evt))
            {
                item.Item3(arg);
            }
        }
    }

    private static bool IsSame(EvtItemData a, EvtItemData b)
    {
        return a.Type == b.Type && a.Key == b.Key;
    }
}
