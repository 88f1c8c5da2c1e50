using System;
using System.Collections.Generic;

/// <summary>
/// 同步到主线程: worker threads queue actions that the main thread runs on its next update.
/// </summary>
public class SynchToMainThread
{
    private static SynchToMainThread m_Instance;

    public static SynchToMainThread Instance
    {
        get { return m_Instance ?? (m_Instance = new SynchToMainThread()); }
    }

    private readonly Queue<Action> m_Actions = new Queue<Action>();

    /// <summary>
    /// Thread-safe.
    /// </summary>
    public void Add(Action action)
    {
        lock (m_Actions)
        {
            m_Actions.Enqueue(action);
        }
    }

    /// <summary>
    /// Runs on the main thread every frame.
    /// </summary>
    public void Update()
    {
        while (true)
        {
            Action action;
            lock (m_Actions)
            {
                if (m_Actions.Count == 0)
                {
                    return;
                }
                action = m_Actions.Dequeue();
            }
            action();
        }
    }
}
