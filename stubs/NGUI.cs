// Stand-in for the NGUI plug-in, written from what the game's scripts call: widgets that hold their
// values, so that a host can read them. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour { public string text = ""; }

public class UIToggle : MonoBehaviour { public bool value; }

public class UIPopupList : MonoBehaviour
{
    /// <summary>The list whose onChange is running.</summary>
    public static UIPopupList current;
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string selection;

    public string value
    {
        get => selection;
        set
        {
            selection = value;
            current = this;
            EventDelegate.Execute(onChange);
        }
    }
}

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback callback;

    public EventDelegate(Callback call) { callback = call; }

    public static void Add(List<EventDelegate> list, Callback callback) => list.Add(new EventDelegate(callback));

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray()) d.callback();
    }
}

/// <summary>Moves its object to `to` when played forward and back to `from` in reverse, at once.</summary>
public class TweenPosition : MonoBehaviour
{
    public Vector3 from, to;
    public void PlayForward() => transform.position = to;
    public void PlayReverse() => transform.position = from;
}

public static class Localization
{
    /// <summary>Null until the host gives the languages of a loaded dictionary.</summary>
    public static string[] knownLanguages;
    public static string language;
}
