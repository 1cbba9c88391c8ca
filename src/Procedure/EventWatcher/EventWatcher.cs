/*
 * Turns the first message on an async bus into a one-shot completion. Subscribers to
 * WatchAsObservable receive one Unit and then completion, while the state property moves to
 * Finished and Finished fires. The bus is handed out only through the constructor callback, so
 * whoever receives it decides when the watch ends. When the lock flag is true, rewatching returns
 * an empty stream and the stop, pause and resume transitions are refused.
 */
#pragma warning disable S3887

using System;
using AlriLin.Event;
using AlriLin.Utilities.Extends;
using UniRx;

namespace AlriLin.Procedure.EventWatcher
{
    public class EventWatcher : IEventWatcher
    {
        private IDisposable _watchDisposable;

        private readonly AsyncEventBus<Unit> _bus = new AsyncEventBus<Unit>();

        private readonly BoolReactiveProperty _lockProperty = new BoolReactiveProperty();

        private readonly SubjectProperty<Unit> _finishProperty = new SubjectProperty<Unit>();

        /// <summary>
        /// Starts at Stopping; Finish sets Finished, and RewatchingAsObservable resets the state to
        /// Stopping.
        /// </summary>
        private readonly ReactiveProperty<StateEnum> _stateProperty = new ReactiveProperty<StateEnum>(StateEnum.Stopping);

        public EventWatcher(Action<IReadOnlyAsyncEventBus<Unit>> asyncMessageReceiver)
        {
            asyncMessageReceiver(_bus);
        }

        /// 状態の閲覧
        public IReadOnlySubjectProperty<Unit> Finished => _finishProperty;

        private ReadOnlyReactiveProperty<StateEnum> _readOnlyStateProperty;

        /// <summary>
        /// The first read builds the one read-only wrapper over _stateProperty, which gives a new
        /// subscriber the current state first.
        /// </summary>
        public ReadOnlyReactiveProperty<StateEnum> StateProperty => _readOnlyStateProperty ??= _stateProperty.ToReadOnlyReactiveProperty();

        /// 監視を始める
        public IObservable<Unit> WatchAsObservable()
        {
            // Deferred: nothing is published until the returned stream is subscribed, and each
            // subscription publishes once on the bus; the watch ends when every receiver completed.
            return Observable.Create<Unit>(observer =>
            {
                _watchDisposable = _bus.PublishAsyncAsObservable(Unit.Default).Subscribe(unit =>
                {
                    // Finish runs before the observer is notified, so by the time a subscriber
                    // sees OnNext, the state is already Finished and Finished has fired.
                    Finish();

                    observer.OnNext(unit);
                    observer.OnCompleted();
                });

                return _watchDisposable;
            });
        }

        /// 停止
        private void Stop()
        {
            // Stop is refused once the watcher has finished or while it is locked.
            if (_stateProperty.Value == StateEnum.Finished || _lockProperty.Value)
            {
                return;
            }

            _stateProperty.Value = StateEnum.Stopping;
            _watchDisposable?.Dispose();
        }

        /// 一時停止
        private void Pause()
        {
            // Pause is accepted only from Watching, and Resume only from Pausing.
            if (_stateProperty.Value != StateEnum.Watching || _lockProperty.Value)
            {
                return;
            }

            _stateProperty.Value = StateEnum.Pausing;
        }

        /// 再開
        private void Resume()
        {
            if (_stateProperty.Value != StateEnum.Pausing || _lockProperty.Value)
            {
                return;
            }

            _stateProperty.Value = StateEnum.Watching;
        }

        /// 再度監視
        public IObservable<Unit> RewatchingAsObservable()
        {
            if (_lockProperty.Value)
            {
                // A locked watcher yields a stream that completes at once without a value.
                return Observable.Empty<Unit>();
            }

            // Resetting the state to Stopping first keeps Stop's Finished check from blocking it,
            // so a watcher that has finished can be watched again.
            _stateProperty.Value = StateEnum.Stopping;

            Stop();
            return WatchAsObservable();
        }

        /// ロック
        private void Lock() => _lockProperty.Value = true;

        /// ロック解除
        private void UnLock() => _lockProperty.Value = false;

        /// 終端
        private void Finish()
        {
            _stateProperty.Value = StateEnum.Finished;

            _finishProperty.Observer().OnNext(Unit.Default);

            _watchDisposable?.Dispose();
        }

        /// 破棄
        public void Dispose()
        {
            _watchDisposable?.Dispose();
            _stateProperty?.Dispose();
        }
    }
}
