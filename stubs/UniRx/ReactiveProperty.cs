// Stand-in for UniRx's ReactiveProperty family: a value that notifies its subscribers (current value first) when it changes.
using System;
using System.Collections.Generic;
using UnityEngine;
using RxSubjects = System.Reactive.Subjects;

namespace UniRx
{
    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
        T Value { get; }
    }

    /// <summary>
    /// Setting an equal value does not notify; Dispose completes. The value sits in a serialized field named
    /// "value" (protected, so reflection on a subclass sees it); the subject is made on first use, so a copy
    /// made by the engine's serializer works too.
    /// </summary>
    [Serializable]
    public class ReactiveProperty<T> : IReadOnlyReactiveProperty<T>, IDisposable
    {
        [SerializeField] protected T value;
        private RxSubjects.Subject<T> _subject;
        private bool _isDisposed;

        public ReactiveProperty() : this(default(T))
        {
        }

        public ReactiveProperty(T initialValue)
        {
            value = initialValue;
        }

        public T Value
        {
            get => value;
            set
            {
                // Values are compared here with the default comparer for T, where UniRx's
                // ReactiveProperty asks a virtual EqualityComparer property that a subclass can
                // override to change when a set of the value notifies.
                if (!EqualityComparer<T>.Default.Equals(this.value, value))
                {
                    SetValueAndForceNotify(value);
                }
            }
        }

        public void SetValueAndForceNotify(T value)
        {
            this.value = value;
            if (!_isDisposed)
            {
                _subject?.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (_isDisposed)
            {
                observer.OnCompleted();
                return Disposable.Empty;
            }

            observer.OnNext(value);
            return (_subject ??= new RxSubjects.Subject<T>()).Subscribe(observer);
        }

        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;
            _subject?.OnCompleted();
            _subject?.Dispose();
        }
    }

    [Serializable]
    public class BoolReactiveProperty : ReactiveProperty<bool>
    {
        public BoolReactiveProperty()
        {
        }

        public BoolReactiveProperty(bool initialValue) : base(initialValue)
        {
        }
    }

    [Serializable]
    public class FloatReactiveProperty : ReactiveProperty<float>
    {
        public FloatReactiveProperty()
        {
        }

        public FloatReactiveProperty(float initialValue) : base(initialValue)
        {
        }
    }

    [Serializable]
    public class StringReactiveProperty : ReactiveProperty<string>
    {
        public StringReactiveProperty()
        {
        }

        public StringReactiveProperty(string initialValue) : base(initialValue)
        {
        }
    }

    /// <summary>Follows its source from creation on; a subscriber gets the latest value first (if any), then changes.</summary>
    public class ReadOnlyReactiveProperty<T> : IReadOnlyReactiveProperty<T>, IDisposable
    {
        private readonly RxSubjects.Subject<T> _subject = new RxSubjects.Subject<T>();
        private readonly IDisposable _sourceSubscription;
        private T _value;
        private bool _hasValue;

        public ReadOnlyReactiveProperty(IObservable<T> source)
        {
            _sourceSubscription = source.Subscribe(OnSourceNext, _subject.OnError, _subject.OnCompleted);
        }

        public T Value => _value;

        private void OnSourceNext(T next)
        {
            if (_hasValue && EqualityComparer<T>.Default.Equals(_value, next))
            {
                return;
            }

            _value = next;
            _hasValue = true;
            _subject.OnNext(next);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (_hasValue)
            {
                observer.OnNext(_value);
            }

            return _subject.Subscribe(observer);
        }

        public void Dispose()
        {
            _sourceSubscription.Dispose();
            _subject.OnCompleted();
        }
    }

    public static class ReactivePropertyExtensions
    {
        public static ReadOnlyReactiveProperty<T> ToReadOnlyReactiveProperty<T>(this IObservable<T> source)
        {
            return new ReadOnlyReactiveProperty<T>(source);
        }
    }
}
