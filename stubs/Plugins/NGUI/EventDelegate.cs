// Stand-in for NGUI's EventDelegate: a callback kept in a list and run by Execute.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback callback;

    public static void Execute(List<EventDelegate> list)
    {
        foreach (var e in list.ToArray())
        {
            e.callback();
        }
    }
}
