// Stand-in for UniRx's Disposable, CompositeDisposable and AddTo, handed on to System.Reactive's disposables.
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx.Triggers;
using UnityEngine;
using RxDisposable = System.Reactive.Disposables.Disposable;
using RxCompositeDisposable = System.Reactive.Disposables.CompositeDisposable;

namespace UniRx
{
    public static class Disposable
    {
        public static readonly IDisposable Empty = RxDisposable.Empty;

        public static IDisposable Create(Action disposeAction)
        {
            return RxDisposable.Create(disposeAction);
        }
    }

    /// <summary>Disposes every item once; an item added after Dispose is disposed at once.</summary>
    public sealed class CompositeDisposable : ICollection<IDisposable>, IDisposable
    {
        private readonly RxCompositeDisposable _items = new RxCompositeDisposable();

        public int Count => _items.Count;

        public bool IsReadOnly => false;

        public void Add(IDisposable item)
        {
            _items.Add(item);
        }

        public bool Remove(IDisposable item)
        {
            return _items.Remove(item);
        }

        public void Clear()
        {
            _items.Clear();
        }

        public bool Contains(IDisposable item)
        {
            return _items.Contains(item);
        }

        public void CopyTo(IDisposable[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<IDisposable> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            _items.Dispose();
        }
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }

        /// <summary>Disposes when the GameObject is destroyed (at once if it already is).</summary>
        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (gameObject == null)
            {
                disposable.Dispose();
                return disposable;
            }

            var trigger = gameObject.GetComponent<ObservableDestroyTrigger>();
            if (trigger == null)
            {
                trigger = gameObject.AddComponent<ObservableDestroyTrigger>();
            }

            // UniRx also watches a GameObject that is inactive when AddTo runs, because its
            // OnDestroy may never fire; this stub only registers with the trigger.
            trigger.AddDisposableOnDestroy(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            return disposable.AddTo(component == null ? null : component.gameObject);
        }
    }
}
