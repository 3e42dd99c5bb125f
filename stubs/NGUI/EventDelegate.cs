// Replaces NGUI's EventDelegate (written from the game's calls): a callback held in the lists of
// buttons, toggles, inputs and tweens, with the helpers that add, set, remove and run them.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public void Execute()
    {
        if (mCallback != null)
        {
            mCallback();
        }
    }

    /// <summary>Runs every delegate of the list; a callback may change the list while it runs.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }

    /// <summary>Adds callback to the list unless it is there already.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        foreach (EventDelegate del in list)
        {
            if (del != null && Equals(del.mCallback, callback))
            {
                return del;
            }
        }
        EventDelegate ed = new EventDelegate(callback);
        list.Add(ed);
        return ed;
    }

    /// <summary>Makes callback the only one in the list.</summary>
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        EventDelegate ed = new EventDelegate(callback);
        list.Add(ed);
        return ed;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return false;
        }
        return list.RemoveAll(del => del != null && Equals(del.mCallback, callback)) > 0;
    }
}
