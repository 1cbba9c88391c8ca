// Stand-in for UniRx's Subject<T>, AsyncSubject<T> and IConnectableObservable<T>, handed on to System.Reactive's subjects.
using System;
using RxSubjects = System.Reactive.Subjects;

namespace UniRx
{
    public sealed class Subject<T> : IObserver<T>, IObservable<T>, IDisposable
    {
        private readonly RxSubjects.Subject<T> _subject = new RxSubjects.Subject<T>();

        public void OnNext(T value)
        {
            _subject.OnNext(value);
        }

        public void OnError(Exception error)
        {
            _subject.OnError(error);
        }

        public void OnCompleted()
        {
            _subject.OnCompleted();
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return _subject.Subscribe(observer);
        }

        public void Dispose()
        {
            _subject.Dispose();
        }
    }

    /// <summary>Keeps the last value and hands it, with the completion, to every subscriber once completed.</summary>
    public sealed class AsyncSubject<T> : IObserver<T>, IObservable<T>, IDisposable
    {
        private readonly RxSubjects.AsyncSubject<T> _subject = new RxSubjects.AsyncSubject<T>();

        public bool IsCompleted => _subject.IsCompleted;

        public void OnNext(T value)
        {
            _subject.OnNext(value);
        }

        public void OnError(Exception error)
        {
            _subject.OnError(error);
        }

        public void OnCompleted()
        {
            _subject.OnCompleted();
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return _subject.Subscribe(observer);
        }

        public void Dispose()
        {
            _subject.Dispose();
        }
    }

    public interface IConnectableObservable<T> : IObservable<T>
    {
        IDisposable Connect();
    }

    /// <summary>One connectable seen as both UniRx's and System.Reactive's, so Publish and RefCount hand on to Rx.</summary>
    internal sealed class ConnectableObservable<T> : IConnectableObservable<T>, RxSubjects.IConnectableObservable<T>
    {
        private readonly IObservable<T> _source;
        private readonly Func<IDisposable> _connect;

        public ConnectableObservable(IObservable<T> source, Func<IDisposable> connect)
        {
            _source = source;
            _connect = connect;
        }

        public IDisposable Connect()
        {
            return _connect();
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return _source.Subscribe(observer);
        }
    }
}
