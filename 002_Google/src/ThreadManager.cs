/*
 * Runs actions off the main thread in two ways. ThreadRun starts a new thread for each call. The
 * singleton instead queues actions from Start, and on each update event hands them to worker slots
 * that run on the thread pool. Each slot runs one action at a time, and one update fills up to
 * MaxThreadCount slots. Dispose unhooks the update handler and drops the queue and the slots.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Threading;
using System;

public class ThreadManager
{
    private static int _maxThreadCount = 10;

    public static int MaxThreadCount
    {
        get { return _maxThreadCount; }
        set
        {
            _maxThreadCount = value;
            // Values are clamped to the range 1 to 100; for example, 0 becomes 1 and 250 becomes
            // 100.
            if (_maxThreadCount < 1)
            {
                _maxThreadCount = 1;
            }
            else if (_maxThreadCount > 100)
            {
                _maxThreadCount = 100;
            }
        }
    }

    public static void ThreadRun(Action<object> action, object param = null)
    {
        if (action == null)
            return;
        // Unlike the pooled slots, this path has no try/catch around the action.
        ParameterizedThreadStart ts = new ParameterizedThreadStart(m => { action(m); });
        Thread td = new Thread(ts);
        td.Start(param);
    }

    class MThread
    {
        public bool running = false;
        Action action = null;

        public void SetAction(Action action)
        {
            // A slot that is already running ignores the new action.
            if (running)
                return;
            lock (lockObject)
            {
                running = true;
            }
            this.action = action;
            ThreadPool.QueueUserWorkItem(Run);
        }

        private void Run(object state)
        {
            try
            {
                // Exceptions are logged rather than rethrown, so running is always reset
                // afterwards.
                if (action != null)
                {
                    action();
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            action = null;
            lock (lockObject)
            {
                running = false;
            }
        }

        private readonly object lockObject = new object();
    }

    private static ThreadManager instance = null;

    public static ThreadManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ThreadManager();
                instance.threads = new List<MThread>();
                Events.UpdateEvent += instance.Update;
            }
            return instance;
        }
    }

    private Queue<Action> actionQueue = new Queue<Action>();

    private List<MThread> threads = null;

    public void Start(Action action)
    {
        actionQueue.Enqueue(action);
    }

    public void Update()
    {
        if (actionQueue.Count < 0)
            return;
        for (int i = 0; i < _maxThreadCount; i++)
        {
            // Slot i is reused when idle, or created when it does not yet exist, so the list grows
            // one slot at a time as the queue demands.
            MThread mThread = i < threads.Count ? threads[i] : null;
            if (mThread != null && mThread.running) continue;
            if (actionQueue.Count <= 0) continue;
            Action action = actionQueue.Dequeue();
            if (mThread == null)
            {
                mThread = new MThread();
                threads.Add(mThread);
            }
            mThread.SetAction(action);
        }
    }

    public void Dispose()
    {
        Events.UpdateEvent -= instance.Update;
        actionQueue.Clear();
        threads = null;
        instance = null;
    }
}
