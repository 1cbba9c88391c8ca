// Stand-in for UniRx's MessageBroker and AsyncMessageBroker: messages routed by their type.
using System;
using System.Collections.Generic;
using System.Linq;
using RxSubjects = System.Reactive.Subjects;

namespace UniRx
{
    public interface IMessageBroker
    {
        void Publish<T>(T message);

        IObservable<T> Receive<T>();
    }

    public interface IAsyncMessageBroker
    {
        IObservable<Unit> PublishAsync<T>(T message);

        IDisposable Subscribe<T>(Func<T, IObservable<Unit>> asyncMessageReceiver);
    }

    /// <summary>Publish hands the message to every current receiver of the same type T.</summary>
    public class MessageBroker : IMessageBroker
    {
        private readonly Dictionary<Type, object> _subjects = new Dictionary<Type, object>();

        public void Publish<T>(T message)
        {
            if (_subjects.TryGetValue(typeof(T), out var subject))
            {
                ((RxSubjects.Subject<T>) subject).OnNext(message);
            }
        }

        public IObservable<T> Receive<T>()
        {
            if (!_subjects.TryGetValue(typeof(T), out var subject))
            {
                subject = new RxSubjects.Subject<T>();
                _subjects.Add(typeof(T), subject);
            }

            return (RxSubjects.Subject<T>) subject;
        }
    }

    /// <summary>
    /// PublishAsync calls every receiver of type T at once; the stream it returns emits one Unit and completes
    /// when every receiver's stream has completed (at once when there is none), or errors with the first error.
    /// </summary>
    public class AsyncMessageBroker : IAsyncMessageBroker
    {
        private readonly Dictionary<Type, object> _receivers = new Dictionary<Type, object>();

        public IObservable<Unit> PublishAsync<T>(T message)
        {
            if (!_receivers.TryGetValue(typeof(T), out var receivers))
            {
                return Observable.ReturnUnit();
            }

            var streams = ((List<Func<T, IObservable<Unit>>>) receivers).ToArray().Select(receiver => receiver(message));
            return Observable.WhenAll(streams);
        }

        public IDisposable Subscribe<T>(Func<T, IObservable<Unit>> asyncMessageReceiver)
        {
            if (!_receivers.TryGetValue(typeof(T), out var receivers))
            {
                receivers = new List<Func<T, IObservable<Unit>>>();
                _receivers.Add(typeof(T), receivers);
            }

            ((List<Func<T, IObservable<Unit>>>) receivers).Add(asyncMessageReceiver);
            return Disposable.Create(() => ((List<Func<T, IObservable<Unit>>>) receivers).Remove(asyncMessageReceiver));
        }
    }
}
