// Stand-in for NGUI's events: EventDelegate, UIEventListener, UICamera (click delivery), UIToggle, NGUIDebug.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();
    /// <summary>
    /// Wraps only a C# callback; NGUI's EventDelegate can also name a target, method and
    /// parameters.
    /// </summary>
    readonly Callback mCallback;
    public bool oneShot;
    public EventDelegate(Callback call) { mCallback = call; }
    public bool Execute() { if (mCallback == null) return false; mCallback(); return true; }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        var d = list.Find(x => x.mCallback == callback);
        if (d == null) list.Add(d = new EventDelegate(callback) { oneShot = oneShot });
        return d;
    }
    public static void Set(List<EventDelegate> list, Callback callback) { if (list == null) return; list.Clear(); Add(list, callback); }
    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        int i = list == null ? -1 : list.FindIndex(x => x.mCallback == callback);
        if (i >= 0) list.RemoveAt(i);
        return i >= 0;
    }
    // Runs each delegate once; one-shot ones are removed after running.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count;)
        {
            var d = list[i];
            d.Execute();
            if (i < list.Count && list[i] == d && d.oneShot) list.RemoveAt(i);
            else if (i < list.Count && list[i] == d) i++;
        }
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    /// <summary>
    /// Only these five; NGUI's listener also has drag, drop, key, scroll and submit callbacks.
    /// </summary>
    public VoidDelegate onClick, onDoubleClick;
    public BoolDelegate onHover, onPress, onSelect;
    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
    void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
    public static UIEventListener Get(GameObject go)
    {
        var l = go.GetComponent<UIEventListener>();
        return l != null ? l : go.AddComponent<UIEventListener>();
    }
}

public class UICamera : MonoBehaviour
{
    public static Camera currentCamera;
    /// <summary>A touch on the object as NGUI delivers it: OnPress(true), OnPress(false), OnClick to its scripts.</summary>
    public static void Click(GameObject go)
    {
        if (currentCamera == null) currentCamera = new GameObject("UICamera", true).AddComponent<Camera>();
        Engine.SendMessage(go, "OnPress", true, false);
        if (go != null) Engine.SendMessage(go, "OnPress", false, false);
        if (go != null) Engine.SendMessage(go, "OnClick", null, false);
    }
}

// Toggles of one group (group != 0) are exclusive; onChange runs with UIToggle.current set; a click toggles.
public class UIToggle : UIWidgetContainer
{
    public static readonly List<UIToggle> list = new List<UIToggle>();
    public static UIToggle current;
    public int group;
    public bool startsActive, optionCanBeNone;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool mIsActive = true, mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set { if (!mStarted) startsActive = value; else if (group == 0 || value || optionCanBeNone) Set(value); }
    }
    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }
    void Start() { mIsActive = !startsActive; mStarted = true; Set(startsActive); }
    void OnClick() { if (enabled) value = !value; }

    /// <summary>
    /// Flips the state and runs onChange only; NGUI's UIToggle also shows or hides its activeSprite
    /// here.
    /// </summary>
    void Set(bool state)
    {
        if (mIsActive == state) return;
        if (group != 0 && state)
            foreach (var t in list.ToArray()) if (t != this && t.group == group) t.Set(false);
        mIsActive = state;
        if (current == null)
        {
            current = this;
            try { EventDelegate.Execute(onChange); } finally { current = null; }
        }
    }
}

public class NGUIDebug : MonoBehaviour
{
    /// <summary>
    /// Writes to standard error; NGUI's NGUIDebug shows the lines on screen.
    /// </summary>
    public static void Log(params object[] objs) { Console.Error.WriteLine("NGUIDebug: " + string.Join(", ", objs ?? new object[0])); }
}
