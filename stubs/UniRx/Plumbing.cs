// Engine stand-in (not Unity): UniRx internals: anonymous observables/observers, a subject and the main-thread coroutine host.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    internal sealed class AnonymousObservable<T> : IObservable<T>
    {
        private readonly Func<IObserver<T>, IDisposable> m_Subscribe;
        internal AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { m_Subscribe = subscribe; }
        public IDisposable Subscribe(IObserver<T> observer) { return m_Subscribe(observer) ?? new AnonymousDisposable(null); }
    }

    internal sealed class AnonymousObserver<T> : IObserver<T>
    {
        private readonly Action<T> m_OnNext;
        private readonly Action<Exception> m_OnError;
        private readonly Action m_OnCompleted;
        private bool m_Stopped;

        internal AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            m_OnNext = onNext; m_OnError = onError; m_OnCompleted = onCompleted;
        }

        public void OnNext(T value) { if (!m_Stopped && m_OnNext != null) m_OnNext(value); }
        public void OnError(Exception error)
        {
            if (m_Stopped) return;
            m_Stopped = true;
            if (m_OnError != null) m_OnError(error); else throw error;
        }
        public void OnCompleted() { if (m_Stopped) return; m_Stopped = true; if (m_OnCompleted != null) m_OnCompleted(); }
    }

    internal sealed class AnonymousDisposable : IDisposable
    {
        private Action m_Dispose;
        internal AnonymousDisposable(Action dispose) { m_Dispose = dispose; }
        internal bool IsDisposed { get; private set; }
        public void Dispose()
        {
            if (IsDisposed) return;
            IsDisposed = true;
            Action a = m_Dispose;
            m_Dispose = null;
            if (a != null) a();
        }
    }

    /// <summary>Multicasts to the current observers (the MessageBroker's channels).</summary>
    internal sealed class Subject<T> : IObservable<T>, IObserver<T>
    {
        private readonly List<IObserver<T>> m_Observers = new List<IObserver<T>>();

        public IDisposable Subscribe(IObserver<T> observer)
        {
            lock (m_Observers) m_Observers.Add(observer);
            return new AnonymousDisposable(() => { lock (m_Observers) m_Observers.Remove(observer); });
        }

        private IObserver<T>[] Snapshot() { lock (m_Observers) return m_Observers.ToArray(); }
        public void OnNext(T value) { foreach (IObserver<T> o in Snapshot()) o.OnNext(value); }
        /// <summary>
        /// This Subject keeps no stopped state, unlike UniRx's. After OnError or OnCompleted it
        /// still forwards OnNext to observers that have not stopped, and later subscribers get no
        /// completion or error.
        /// </summary>
        public void OnError(Exception error) { foreach (IObserver<T> o in Snapshot()) o.OnError(error); }
        public void OnCompleted() { foreach (IObserver<T> o in Snapshot()) o.OnCompleted(); }
    }

    /// <summary>Hidden object that runs UniRx's coroutines on the player loop.</summary>
    internal sealed class MainThreadDispatcher : MonoBehaviour
    {
        private static MainThreadDispatcher s_Instance;

        internal static MainThreadDispatcher Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    GameObject go = new GameObject("MainThreadDispatcher");
                    go.hideFlags = HideFlags.HideAndDontSave;
                    DontDestroyOnLoad(go);
                    s_Instance = go.AddComponent<MainThreadDispatcher>();
                }
                return s_Instance;
            }
        }

        /// <summary>Runs the routine as a coroutine; the returned handle stops it.</summary>
        internal static IDisposable Run(IEnumerator routine)
        {
            MainThreadDispatcher host = Instance;
            AnonymousDisposable handle = null;
            Coroutine co = null;
            handle = new AnonymousDisposable(() => { if (co != null && host != null) host.StopCoroutine(co); });
            co = host.StartCoroutine(Guard(routine, handle));
            return handle;
        }

        private static IEnumerator Guard(IEnumerator routine, AnonymousDisposable handle)
        {
            while (handle == null || !handle.IsDisposed)
            {
                if (!routine.MoveNext()) yield break;
                yield return routine.Current;
            }
        }
    }
}
