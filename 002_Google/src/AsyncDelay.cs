/*
 * Awaitable frame delay that serves as its own awaiter; a count of 0 or less completes at once.
 * Otherwise OnCompleted stores the continuation and hooks onUpdate to Events.UpdateEvent.
 */
using System;
using System.Runtime.CompilerServices;

/// <summary>
/// 异步等待帧数: <c>await AsyncDelay.WaitFrames(n)</c> resumes on the main thread, in the n-th
/// update from now.
/// </summary>
public class AsyncDelay : INotifyCompletion
{
    private int m_Frames;
    private Action m_Continuation;

    public static AsyncDelay WaitFrames(int frames)
    {
        AsyncDelay delay = new AsyncDelay();
        delay.m_Frames = frames;
        return delay;
    }

    public AsyncDelay GetAwaiter()
    {
        return this;
    }

    public bool IsCompleted
    {
        get { return m_Frames <= 0; }
    }

    public void GetResult()
    {
    }

    public void OnCompleted(Action continuation)
    {
        m_Continuation = continuation;
        Events.UpdateEvent += onUpdate;
    }

    private void onUpdate()
    {
        // With WaitFrames(2), the first update leaves 1 and returns; the second reaches 0, unhooks
        // and resumes.
        if (--m_Frames > 0)
        {
            return;
        }
        Events.UpdateEvent -= onUpdate;
        m_Continuation();
    }
}
