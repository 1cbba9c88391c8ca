// Stand-in for UniRx's Unity bridges: Button.OnClickAsObservable and AsyncOperation.AsObservable.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UniRx
{
    public static class UnityUIComponentExtensions
    {
        /// <summary>One Unit per click while subscribed (listens to button.onClick).</summary>
        public static IObservable<Unit> OnClickAsObservable(this Button button)
        {
            return Observable.Create<Unit>(observer =>
            {
                UnityAction listener = () => observer.OnNext(Unit.Default);
                button.onClick.AddListener(listener);
                return Disposable.Create(() => button.onClick.RemoveListener(listener));
            });
        }
    }

    public static class AsyncOperationExtensions
    {
        /// <summary>The operation once it is done (at once if it already is), then completion.</summary>
        public static IObservable<AsyncOperation> AsObservable(this AsyncOperation asyncOperation)
        {
            return Observable.Create<AsyncOperation>(observer =>
            {
                if (asyncOperation.isDone)
                {
                    observer.OnNext(asyncOperation);
                    observer.OnCompleted();
                    return null;
                }

                Action<AsyncOperation> onCompleted = operation =>
                {
                    observer.OnNext(operation);
                    observer.OnCompleted();
                };
                asyncOperation.completed += onCompleted;
                return Disposable.Create(() => asyncOperation.completed -= onCompleted);
            });
        }
    }
}
