/*
 * Holds static update events that components subscribe to; the Cast methods raise them, each only
 * when it has subscribers.
 */
using UnityEngine;

public class EventsManager
{
    public delegate void ActionEvent();

    public delegate void ActionEventColor(Color color);

    public delegate void ActionEventInt(int val);

    public delegate void ActionEventString(string val);

    public delegate void ActionEventBool(bool b);

    /// <summary>
    /// Static events keep their handlers until removed, so subscribers must unsubscribe themselves,
    /// as FPSCounter does in OnDisable.
    /// </summary>
    public static event ActionEvent OnUpdate;
    public static event ActionEvent OnFixedUpdate;
    public static event ActionEvent OnLateUpdate;

    public static void ClearAllEvents()
    {
    }

    public static void CastUpdate()
    {
        // Invoking an event with no subscribers would throw, hence the null check.
        if (OnUpdate != null) OnUpdate();
    }

    public static void CastFixedUpdate()
    {
        if (OnFixedUpdate != null) OnFixedUpdate();
    }

    public static void CastLateUpdate()
    {
        if (OnLateUpdate != null) OnLateUpdate();
    }
}
