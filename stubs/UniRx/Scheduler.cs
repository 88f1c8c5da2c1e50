// Engine stand-in (not Unity): UniRx schedulers, where Observable.Start runs its function: the thread pool or the player loop's thread.
using System;
using UnityEngine;

namespace UniRx
{
    public interface IScheduler
    {
        void Schedule(Action action);
    }

    public static class Scheduler
    {
        public static readonly IScheduler ThreadPool = new ThreadPoolScheduler();
        public static readonly IScheduler MainThread = new MainThreadScheduler();

        private sealed class ThreadPoolScheduler : IScheduler
        {
            public void Schedule(Action action) { System.Threading.ThreadPool.QueueUserWorkItem(_ => action()); }
        }

        /// <summary>Runs the action at the start of the next frame.</summary>
        private sealed class MainThreadScheduler : IScheduler
        {
            public void Schedule(Action action) { PlayerLoopStandIn.Post(action); }
        }
    }
}
