/*
 * The public side of EventWatcher: its state, the Finished event and the watch streams.
 */
using System;
using AlriLin.Event;
using UniRx;

namespace AlriLin.Procedure.EventWatcher
{
    public enum StateEnum
    {
        Stopping,
        Watching,
        Pausing,
        Finished,
    }

    public interface IEventWatcher : IDisposable
    {
        IReadOnlySubjectProperty<Unit> Finished { get; }

        ReadOnlyReactiveProperty<StateEnum> StateProperty { get; }

        IObservable<Unit> WatchAsObservable();

        IObservable<Unit> RewatchingAsObservable();
    }
}
