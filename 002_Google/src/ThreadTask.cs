/*
 * Spreads a list of items over up to threadCount worker threads that take the next index from one
 * shared counter, so each item runs once. Each item that finishes or throws posts onItemDone to
 * SynchToMainThread, whose Update runs it on the main thread. There it counts progress and calls
 * completion once. Destroy only stops further items from being handed out and silences the
 * callbacks.
 */
using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// 多线程任务: runs the items' StartTask on worker threads; progress and completion are reported
/// on the main thread.
/// </summary>
public class ThreadTask
{
    private readonly List<IThreadTaskItem> m_Items;
    private Action<float> m_ProgressCallBack;
    private Action m_CompleteCallBack;
    private readonly int m_ThreadCount;
    /// <summary>
    /// Starts at -1 so that the first Interlocked.Increment hands out index 0.
    /// </summary>
    private int m_NextIndex = -1;
    private int m_DoneCount;
    private volatile bool m_Destroyed;

    public ThreadTask(List<IThreadTaskItem> items, Action<float> progressCallBack, Action completeCallBack, int threadCount)
    {
        m_Items = items;
        m_ProgressCallBack = progressCallBack;
        m_CompleteCallBack = completeCallBack;
        // A threadCount of zero or below still gives one worker.
        m_ThreadCount = Math.Max(1, threadCount);
    }

    public void Start()
    {
        // With no items no thread starts, and one posted onItemDone finishes the task: m_DoneCount
        // stays 0, which equals Count, so it reports progress 1 and completes.
        if (m_Items.Count == 0)
        {
            SynchToMainThread.Instance.Add(onItemDone);
            return;
        }
        // No more threads than items; for example, 4 threads asked for 2 items start only 2.
        for (int i = 0, count = Math.Min(m_ThreadCount, m_Items.Count); i < count; i++)
        {
            ThreadManager.ThreadRun(work);
        }
    }

    /// <summary>
    /// Stops handing out items; no callback is called after this.
    /// </summary>
    public void Destroy()
    {
        // volatile so that running workers see the flag; calls already queued return early in
        // onItemDone.
        m_Destroyed = true;
        m_ProgressCallBack = null;
        m_CompleteCallBack = null;
    }

    private void work(object state)
    {
        int index;
        // Each increment yields a distinct index, so no two threads run the same item. A worker
        // ends once the index passes the last item; after Destroy the item in hand still finishes.
        while (!m_Destroyed && (index = Interlocked.Increment(ref m_NextIndex)) < m_Items.Count)
        {
            try
            {
                m_Items[index].StartTask();
            }
            catch (Exception e)
            {
                // A failed item is logged and still counted as done, so completion still fires.
                Log.Error("ThreadTask item failed:" + e.Message, false);
            }
            SynchToMainThread.Instance.Add(onItemDone);
        }
    }

    private void onItemDone()
    {
        if (m_Destroyed)
        {
            return;
        }
        // onItemDone runs only from SynchToMainThread.Update, so m_DoneCount needs no lock; the
        // Min keeps it within the item count.
        m_DoneCount = Math.Min(m_DoneCount + 1, m_Items.Count);
        // For example, with 4 items the second done item reports 0.5.
        m_ProgressCallBack?.Invoke(m_Items.Count == 0 ? 1f : m_DoneCount / (float)m_Items.Count);
        if (m_DoneCount == m_Items.Count && m_CompleteCallBack != null)
        {
            // The callback is cleared before it is called, so completion fires only once.
            Action complete = m_CompleteCallBack;
            m_CompleteCallBack = null;
            complete();
        }
    }
}
