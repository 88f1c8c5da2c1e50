using System;
using System.Collections.Generic;

/// <summary>
/// 全局事件: the frame and quit events of the launcher, and timed calls.
/// </summary>
public static class Events
{
    /// <summary>
    /// 每帧更新事件.
    /// </summary>
    public static event Action UpdateEvent;

    /// <summary>
    /// 应用程序退出事件.
    /// </summary>
    public static event Action ApplicationQuitEvent;

    private class TimeInvoke
    {
        public int handle;
        public float time;
        public Action action;
    }

    private static readonly List<TimeInvoke> m_Invokes = new List<TimeInvoke>();
    private static int m_HandleSpawn;

    /// <summary>
    /// Hands the dispatchers to the entry: update, fixed update, late update, pause, resume and
    /// quit. Nothing listens to fixed update, late update, pause or resume, so those are null.
    /// </summary>
    public static void Init(Action<Action, Action, Action, Action, Action, Action> registEvents)
    {
        registEvents(onUpdate, null, null, null, null, onApplicationQuit);
    }

    /// <summary>
    /// Calls the action once, on the first update at least sec seconds from now. Returns the
    /// handle for KillInvoke (never 0).
    /// </summary>
    public static int AddTimeInvoke(float sec, Action action)
    {
        TimeInvoke invoke = new TimeInvoke();
        invoke.handle = ++m_HandleSpawn;
        invoke.time = UnityEngine.Time.realtimeSinceStartup + sec;
        invoke.action = action;
        m_Invokes.Add(invoke);
        return invoke.handle;
    }

    public static void KillInvoke(int handle)
    {
        m_Invokes.RemoveAll(invoke => invoke.handle == handle);
    }

    private static void onUpdate()
    {
        float now = UnityEngine.Time.realtimeSinceStartup;
        List<TimeInvoke> dueInvokes = m_Invokes.FindAll(invoke => invoke.time <= now);
        foreach (TimeInvoke invoke in dueInvokes)
        {
            // An earlier action may have killed this one.
            if (m_Invokes.Remove(invoke))
            {
                invoke.action?.Invoke();
            }
        }
        UpdateEvent?.Invoke();
    }

    private static void onApplicationQuit()
    {
        ApplicationQuitEvent?.Invoke();
    }
}
