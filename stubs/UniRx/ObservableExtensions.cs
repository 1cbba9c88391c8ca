// Stand-in for UniRx's Subscribe overloads on IObservable<T>, handed on to System.Reactive; an error with no handler rethrows.
using System;
using RxExtensions = System.ObservableExtensions;

namespace UniRx
{
    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source)
        {
            return RxExtensions.Subscribe(source);
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return RxExtensions.Subscribe(source, onNext);
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError)
        {
            return RxExtensions.Subscribe(source, onNext, onError);
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted)
        {
            return RxExtensions.Subscribe(source, onNext, onCompleted);
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            return RxExtensions.Subscribe(source, onNext, onError, onCompleted);
        }
    }
}
