// Engine stand-in (not Unity): UniRx Subscribe overloads, ObserveOnMainThread and AddTo (dispose with a GameObject).
using System;
using UnityEngine;

namespace UniRx
{
    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source) { return source.Subscribe(new AnonymousObserver<T>(null, null, null)); }
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) { return source.Subscribe(new AnonymousObserver<T>(onNext, null, null)); }
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError) { return source.Subscribe(new AnonymousObserver<T>(onNext, onError, null)); }
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted) { return source.Subscribe(new AnonymousObserver<T>(onNext, null, onCompleted)); }
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted) { return source.Subscribe(new AnonymousObserver<T>(onNext, onError, onCompleted)); }

        /// <summary>Each notification is handed on to the player loop's thread.</summary>
        public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source)
        {
            return new AnonymousObservable<T>(observer => source.Subscribe(new AnonymousObserver<T>(
                x => PlayerLoopStandIn.Post(() => observer.OnNext(x)),
                e => PlayerLoopStandIn.Post(() => observer.OnError(e)),
                () => PlayerLoopStandIn.Post(observer.OnCompleted))));
        }
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (gameObject == null) { disposable.Dispose(); return disposable; }
            DestroyTrigger trigger = gameObject.GetComponent<DestroyTrigger>();
            // Unity sends no OnDestroy to an object that was never active, so disposables added to
            // it stay alive in this stub. UniRx's own trigger watches for that case.
            if (trigger == null) trigger = gameObject.AddComponent<DestroyTrigger>();
            trigger.Add(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, Component gameObjectComponent) where T : IDisposable
        {
            if (gameObjectComponent == null) { disposable.Dispose(); return disposable; }
            return AddTo(disposable, gameObjectComponent.gameObject);
        }
    }

    /// <summary>Disposes what was added to it when its GameObject is destroyed.</summary>
    internal sealed class DestroyTrigger : MonoBehaviour
    {
        private readonly System.Collections.Generic.List<IDisposable> m_Disposables = new System.Collections.Generic.List<IDisposable>();
        private bool m_Destroyed;

        internal void Add(IDisposable d) { if (m_Destroyed) d.Dispose(); else m_Disposables.Add(d); }

        private void OnDestroy()
        {
            m_Destroyed = true;
            foreach (IDisposable d in m_Disposables.ToArray()) d.Dispose();
            m_Disposables.Clear();
        }
    }
}
