// Engine stand-in (not Unity): UniRx Observable factories (FromCoroutine, ToObservable, Interval, Start on a scheduler) and DoOnError.
using System;
using System.Collections;
using UnityEngine;

namespace UniRx
{
    public static class Observable
    {
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine, bool publishEveryYield = false)
        {
            return new AnonymousObservable<Unit>(observer => MainThreadDispatcher.Run(RunCoroutine(coroutine(), observer, publishEveryYield)));
        }

        public static IObservable<Unit> ToObservable(this IEnumerator coroutine, bool publishEveryYield = false)
        {
            return FromCoroutine(() => coroutine, publishEveryYield);
        }

        private static IEnumerator RunCoroutine(IEnumerator e, IObserver<Unit> observer, bool publishEveryYield)
        {
            while (true)
            {
                bool hasNext;
                try { hasNext = e.MoveNext(); }
                catch (Exception ex) { observer.OnError(ex); yield break; }
                if (!hasNext) break;
                if (publishEveryYield) observer.OnNext(Unit.Default);
                yield return e.Current;
            }
            if (!publishEveryYield) observer.OnNext(Unit.Default);
            observer.OnCompleted();
        }

        /// <summary>Emits 0, 1, 2... every period of (scaled) frame time, on the main thread.</summary>
        public static IObservable<long> Interval(TimeSpan period)
        {
            return new AnonymousObservable<long>(observer => MainThreadDispatcher.Run(RunInterval((float)period.TotalSeconds, observer)));
        }

        private static IEnumerator RunInterval(float period, IObserver<long> observer)
        {
            long count = 0;
            float elapsed = 0f;
            while (true)
            {
                yield return null;
                elapsed += Time.deltaTime;
                while (elapsed >= period)
                {
                    elapsed -= period;
                    observer.OnNext(count++);
                    if (period <= 0f) break;
                }
            }
        }

        /// <summary>Runs the action at once on the thread pool; subscribers get one Unit when it is done.</summary>
        public static IObservable<Unit> Start(Action action)
        {
            return Start(() => { action(); return Unit.Default; });
        }

        /// <summary>Runs the function at once on the thread pool; subscribers get its result when it is done.</summary>
        public static IObservable<T> Start<T>(Func<T> function)
        {
            return Start(function, Scheduler.ThreadPool);
        }

        /// <summary>Runs the function on the scheduler; subscribers get its result when it is done.</summary>
        public static IObservable<T> Start<T>(Func<T> function, IScheduler scheduler)
        {
            object gate = new object();
            bool done = false;
            T result = default(T);
            Exception error = null;
            Subject<T> subject = new Subject<T>();
            scheduler.Schedule(() =>
            {
                try { result = function(); } catch (Exception ex) { error = ex; }
                lock (gate) done = true;
                Deliver(subject, result, error);
            });
            return new AnonymousObservable<T>(observer =>
            {
                lock (gate)
                {
                    if (!done) return subject.Subscribe(observer);
                }
                Subject<T> one = new Subject<T>();
                one.Subscribe(observer);
                Deliver(one, result, error);
                // After the function has finished, a late subscriber gets the stored result or
                // error at once, and this stub hands back null as the subscription, where UniRx
                // returns a disposable.
                return null;
            });
        }

        private static void Deliver<T>(Subject<T> subject, T result, Exception error)
        {
            try
            {
                if (error != null) subject.OnError(error);
                else { subject.OnNext(result); subject.OnCompleted(); }
            }
            catch (Exception ex) { Debug.LogException(ex); }
        }

        public static IObservable<T> DoOnError<T>(this IObservable<T> source, Action<Exception> onError)
        {
            return new AnonymousObservable<T>(observer => source.Subscribe(new AnonymousObserver<T>(
                observer.OnNext,
                ex => { onError(ex); observer.OnError(ex); },
                observer.OnCompleted)));
        }
    }
}
