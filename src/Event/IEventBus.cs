/*
 * Splits an event bus into a side that publishes and a side that subscribes. It adds the receiving
 * side of an async bus, whose receivers each return a stream that the publish waits on.
 */
using System;
using UniRx;

namespace AlriLin.Event
{
    /// <summary>
    /// 発行だけできるイベントバス
    /// </summary>
    public interface IPublishOnlyEventBus<T>
    {
        void Publish(T message);
    }

    /// <summary>
    /// 購読だけできるイベントバス
    /// </summary>
    public interface IReceiveOnlyEventBus<T>
    {
        IObservable<T> ReceiveAsObservable();
    }

    /// <summary>
    /// 非同期イベントバスの受信側。受信者の返すストリームが完了すると発行が完了する
    /// </summary>
    public interface IReadOnlyAsyncEventBus<T>
    {
        IDisposable Recieve(Func<T, IObservable<Unit>> asyncMessageReceiver);
    }
}
