// Stand-in for UniRx's Subject<T>, AsyncSubject<T> and IConnectableObservable<T>, handed on to System.Reactive's subjects.
using System;
using RxSubjects = System.Reactive.Subjects;

namespace UniRx
{
    /// <summary>Hands a subject's calls on to a System.Reactive subject.</summary>
    public abstract class RxSubject<T> : IObserver<T>, IObservable<T>, IDisposable
    {
        private protected readonly RxSubjects.SubjectBase<T> Inner;

        private protected RxSubject(RxSubjects.SubjectBase<T> inner)
        {
            Inner = inner;
        }

        public void OnNext(T value)
        {
            Inner.OnNext(value);
        }

        public void OnError(Exception error)
        {
            Inner.OnError(error);
        }

        public void OnCompleted()
        {
            Inner.OnCompleted();
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return Inner.Subscribe(observer);
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }

    public sealed class Subject<T> : RxSubject<T>
    {
        public Subject() : base(new RxSubjects.Subject<T>())
        {
        }
    }

    /// <summary>Keeps the last value and hands it, with the completion, to every subscriber once completed.</summary>
    public sealed class AsyncSubject<T> : RxSubject<T>
    {
        public AsyncSubject() : base(new RxSubjects.AsyncSubject<T>())
        {
        }

        public bool IsCompleted => ((RxSubjects.AsyncSubject<T>) Inner).IsCompleted;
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
