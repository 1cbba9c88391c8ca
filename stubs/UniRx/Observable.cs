// Stand-in for UniRx's Observable: the factories and operators the AlriLin callers use, handed on to System.Reactive.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using UnityEngine;
using RxObservable = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        /// <summary>
        /// The subscribe function may return null; an exception it throws reaches the caller of Subscribe, with or
        /// without an onError handler.
        /// </summary>
        public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe)
        {
            return new CreateObservable<T>(subscribe);
        }

        private sealed class CreateObservable<T> : IObservable<T>
        {
            private readonly Func<IObserver<T>, IDisposable> _subscribe;

            public CreateObservable(Func<IObserver<T>, IDisposable> subscribe)
            {
                _subscribe = subscribe;
            }

            // System.Reactive's Create hands the exception to onError: it is caught here and thrown out instead.
            public IDisposable Subscribe(IObserver<T> observer)
            {
                Exception thrown = null;
                var subscription = RxObservable.Create<T>(o =>
                {
                    try
                    {
                        return _subscribe(o) ?? Disposable.Empty;
                    }
                    catch (Exception e)
                    {
                        thrown = e;
                        return Disposable.Empty;
                    }
                }).Subscribe(observer);
                if (thrown == null) return subscription;
                subscription.Dispose();
                ExceptionDispatchInfo.Capture(thrown).Throw();
                return null;
            }
        }

        public static IObservable<T> Defer<T>(Func<IObservable<T>> observableFactory)
        {
            return RxObservable.Defer(observableFactory);
        }

        public static IObservable<T> Empty<T>()
        {
            return RxObservable.Empty<T>();
        }

        public static IObservable<T> Return<T>(T value)
        {
            return RxObservable.Return(value);
        }

        public static IObservable<Unit> ReturnUnit()
        {
            return RxObservable.Return(Unit.Default);
        }

        public static IObservable<Unit> WhenAll(params IObservable<Unit>[] sources)
        {
            return WhenAll((IEnumerable<IObservable<Unit>>) sources);
        }

        /// <summary>
        /// One Unit once every source has completed (values ignored; at once when there is none); the first error
        /// errors it. The sources are taken from the enumerable now.
        /// </summary>
        public static IObservable<Unit> WhenAll(IEnumerable<IObservable<Unit>> sources)
        {
            var merged = RxObservable.Merge(sources.ToArray());
            return RxObservable.Concat(RxObservable.IgnoreElements(merged), RxObservable.Return(Unit.Default));
        }

        public static IObservable<IList<T>> CombineLatest<T>(this IEnumerable<IObservable<T>> sources)
        {
            return RxObservable.CombineLatest(sources);
        }

        /// <summary>
        /// Emits the latest values once every source has produced a new value since the last emission; completes
        /// when a completed source can produce no more.
        /// </summary>
        public static IObservable<IList<T>> ZipLatest<T>(this IEnumerable<IObservable<T>> sources)
        {
            return Create<IList<T>>(observer =>
            {
                var array = sources.ToArray();
                var values = new T[array.Length];
                var isFresh = new bool[array.Length];
                var isCompleted = new bool[array.Length];
                var subscriptions = new CompositeDisposable();
                for (var i = 0; i < array.Length; i++)
                {
                    var index = i;
                    subscriptions.Add(array[i].Subscribe(value =>
                    {
                        values[index] = value;
                        isFresh[index] = true;
                        if (isFresh.All(fresh => fresh))
                        {
                            Array.Clear(isFresh, 0, isFresh.Length);
                            observer.OnNext(values.ToList());
                            if (isCompleted.Any(completed => completed))
                            {
                                observer.OnCompleted();
                            }
                        }
                    }, observer.OnError, () =>
                    {
                        isCompleted[index] = true;
                        if (!isFresh[index])
                        {
                            observer.OnCompleted();
                        }
                    }));
                }

                return subscriptions;
            });
        }

        public static IObservable<TResult> Select<T, TResult>(this IObservable<T> source, Func<T, TResult> selector)
        {
            return RxObservable.Select(source, selector);
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return RxObservable.Where(source, predicate);
        }

        public static IObservable<TResult> SelectMany<T, TResult>(this IObservable<T> source, Func<T, IObservable<TResult>> selector)
        {
            return RxObservable.SelectMany(source, selector);
        }

        public static IObservable<T> Take<T>(this IObservable<T> source, int count)
        {
            return RxObservable.Take(source, count);
        }

        public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return RxObservable.TakeWhile(source, predicate);
        }

        public static IObservable<T> Concat<T>(this IObservable<T> first, IObservable<T> second)
        {
            return RxObservable.Concat(first, second);
        }

        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext)
        {
            return RxObservable.Do(source, onNext);
        }

        public static IObservable<T> DoOnCompleted<T>(this IObservable<T> source, Action onCompleted)
        {
            return RxObservable.Do(source, _ => { }, onCompleted);
        }

        public static IObservable<Unit> AsUnitObservable<T>(this IObservable<T> source)
        {
            return RxObservable.Select(source, _ => Unit.Default);
        }

        public static IObservable<T> Repeat<T>(this IObservable<T> source)
        {
            return RxObservable.Repeat(source);
        }

        public static IObservable<IList<T>> Buffer<T>(this IObservable<T> source, int count, int skip)
        {
            return RxObservable.Buffer(source, count, skip);
        }

        public static IConnectableObservable<T> Publish<T>(this IObservable<T> source)
        {
            var connectable = RxObservable.Publish(source);
            return new ConnectableObservable<T>(connectable, connectable.Connect);
        }

        public static IObservable<T> RefCount<T>(this IConnectableObservable<T> source)
        {
            var connectable = source as System.Reactive.Subjects.IConnectableObservable<T>
                ?? new ConnectableObservable<T>(source, source.Connect);
            return RxObservable.RefCount(connectable);
        }

        /// <summary>Each value with the time since the previous one (or since subscription), on the engine's clock.</summary>
        public static IObservable<TimeInterval<T>> TimeInterval<T>(this IObservable<T> source)
        {
            return RxObservable.Defer(() =>
            {
                var last = Time.realtimeSinceStartup;
                return RxObservable.Select(source, value =>
                {
                    var now = Time.realtimeSinceStartup;
                    var interval = TimeSpan.FromSeconds(now - last);
                    last = now;
                    return new TimeInterval<T>(value, interval);
                });
            });
        }
    }
}
