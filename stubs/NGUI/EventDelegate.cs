// Stand-in for NGUI's EventDelegate (UI toolkit; written from the game's calls, not NGUI's code).
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback _callback;

    public EventDelegate(Callback callback)
    {
        _callback = callback;
    }

    // Calls each delegate of the list, in order.
    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate del in list.ToArray())
        {
            del._callback();
        }
    }

    // The list then holds only this callback.
    public static void Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        list.Add(new EventDelegate(callback));
    }

    public static void Add(List<EventDelegate> list, Callback callback)
    {
        if (!list.Exists(del => del._callback == callback))
        {
            list.Add(new EventDelegate(callback));
        }
    }

    public static void Remove(List<EventDelegate> list, Callback callback)
    {
        list.RemoveAll(del => del._callback == callback);
    }
}
