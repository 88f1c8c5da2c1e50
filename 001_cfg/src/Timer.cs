using System;
using System.Collections.Generic;

/// <summary>
/// Repeating timers and delayed calls, ticked once a frame by GameManagerHotfix.
/// A timer is made stopped: Start or ReStart runs it. CurLoopTimes counts the ticks still to come
/// (-1 loops without end).
/// </summary>
public class Timer
{
    private static readonly List<Timer> s_Timers = new List<Timer>();
    private static readonly Dictionary<int, Timer> s_Invokes = new Dictionary<int, Timer>();
    private static int s_NextInvokeId;

    /// <summary>
    /// The scaled time of the current frame.
    /// </summary>
    public static float deltaTime { get; private set; }

    public int CurLoopTimes;

    private Action m_Func;
    private float m_Interval;
    private int m_Loop;
    private bool m_Realtime;
    private float m_Scale;
    private bool m_Frames;
    private float m_Elapsed;
    private bool m_Running;

    public static Timer Create(Action func, float interval, int loop = 1, bool realtime = false, float scale = 1f)
    {
        var timer = new Timer();
        timer.m_Func = func;
        timer.m_Interval = interval;
        timer.m_Loop = loop;
        timer.CurLoopTimes = loop;
        timer.m_Realtime = realtime;
        timer.m_Scale = scale;
        s_Timers.Add(timer);
        return timer;
    }

    /// <summary>
    /// Calls the action once after the given seconds; returns an id for KillInvoke (never 0).
    /// </summary>
    public static int AddTimeInvoke(float seconds, Action func)
    {
        return AddInvoke(Create(func, seconds), false);
    }

    /// <summary>
    /// Calls the action once after the given number of frames.
    /// </summary>
    public static int AddFrameInvoke(int frames, Action func)
    {
        return AddInvoke(Create(func, frames), true);
    }

    public static void KillInvoke(int id)
    {
        Timer timer;
        if (s_Invokes.TryGetValue(id, out timer))
        {
            timer.Destroy();
        }
    }

    private static int AddInvoke(Timer timer, bool frames)
    {
        int id = ++s_NextInvokeId;
        timer.m_Frames = frames;
        timer.m_Func += timer.Destroy;
        s_Invokes[id] = timer;
        timer.Start();
        return id;
    }

    public void Start()
    {
        m_Running = true;
    }

    public void Stop()
    {
        m_Running = false;
    }

    /// <summary>
    /// Starts again from a full interval and the full loop count.
    /// </summary>
    public void ReStart()
    {
        m_Elapsed = 0;
        CurLoopTimes = m_Loop;
        m_Running = true;
    }

    public void SetLoop(int loop)
    {
        m_Loop = loop;
        CurLoopTimes = loop;
    }

    public void Destroy()
    {
        m_Running = false;
        s_Timers.Remove(this);
        foreach (var pair in s_Invokes)
        {
            if (pair.Value == this)
            {
                s_Invokes.Remove(pair.Key);
                break;
            }
        }
    }

    /// <summary>
    /// Ticks every running timer; called once a frame.
    /// </summary>
    public static void UpdateAll(float dt, float unscaledDt)
    {
        deltaTime = dt;
        foreach (Timer timer in s_Timers.ToArray())
        {
            timer.Tick(timer.m_Frames ? 1f : (timer.m_Realtime ? unscaledDt : dt) * timer.m_Scale);
        }
    }

    private void Tick(float dt)
    {
        if (!m_Running)
        {
            return;
        }
        m_Elapsed += dt;
        while (m_Running && m_Elapsed >= m_Interval && CurLoopTimes != 0)
        {
            m_Elapsed -= m_Interval;
            if (CurLoopTimes > 0)
            {
                CurLoopTimes--;
            }
            if (CurLoopTimes == 0)
            {
                m_Running = false;
            }
            m_Func?.Invoke();
            if (m_Interval <= 0)
            {
                break;
            }
        }
    }
}
