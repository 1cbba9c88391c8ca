/*
 * Three thin wrappers over UniRx brokers: SimpleEventBus publishes and receives any type,
 * EventBus<T> fixes one type, and AsyncEventBus<T> lets publishers wait for receivers. Each
 * instance owns its own broker, so only subscribers of the same instance see a message, and
 * delivery is matched by the published type argument.
 */
using System;
using UniRx;

namespace AlriLin.Event
{
    public class SimpleEventBus
    {
        private IMessageBroker MessageBroker { get; } = new MessageBroker();

        public void Publish<T>(T message)
        {
            MessageBroker.Publish(message);
        }

        public IObservable<T> ReceiveAsObservable<T>()
        {
            return MessageBroker.Receive<T>();
        }
    }

    public class EventBus<T> : IPublishOnlyEventBus<T>,
        IReceiveOnlyEventBus<T>
    {
        private IMessageBroker MessageBroker { get; } = new MessageBroker();

        public void Publish(T message)
        {
            MessageBroker.Publish(message);
        }

        public IObservable<T> ReceiveAsObservable()
        {
            return MessageBroker.Receive<T>();
        }
    }

    public class AsyncEventBus<T> : IReadOnlyAsyncEventBus<T>
    {
        private IAsyncMessageBroker AsyncMessageBroker { get; } = new AsyncMessageBroker();


        public IObservable<Unit> PublishAsyncAsObservable(T message)
        {
            return AsyncMessageBroker.PublishAsync(message);
        }

        public IDisposable Recieve(System.Func<T, IObservable<Unit>> asyncMessageReceiver)
        {
            // The publisher's PublishAsyncAsObservable waits on the observable that the receiver
            // returns; disposing the returned handle unregisters the receiver.
            return AsyncMessageBroker.Subscribe(asyncMessageReceiver);
        }
    }
}
