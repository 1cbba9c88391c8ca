/*
 * One-shot completion signal on an AsyncSubject: Done emits a single Unit and completes, and since
 * an AsyncSubject replays its final value, subscribers arriving after Done still receive it.
 * WindowPresenterBase uses one to hold OnOpen until Initialize finishes.
 */
using System;
using UniRx;

namespace AlriLin.Utilities
{
    public class Commander : IObservable<Unit>, IDisposable, IReadOnlyCommander
    {
        private readonly AsyncSubject<Unit> _asyncSubject = new AsyncSubject<Unit>();
        private readonly object _lockObject = new object();
        private readonly BoolReactiveProperty _isCompleted = new BoolReactiveProperty();
        private ReadOnlyReactiveProperty<bool> _readOnlyIsCompleted;
        /// <summary>
        /// Created on first read; it turns true when Done runs.
        /// </summary>
        public ReadOnlyReactiveProperty<bool> IsCompleted => _readOnlyIsCompleted ??= _isCompleted.ToReadOnlyReactiveProperty();

        public void Done()
        {
            lock (_lockObject)
            {
                // Repeated Done calls do nothing, so the Unit is delivered at most once.
                if (_asyncSubject.IsCompleted)
                {
                    return;
                }

                _asyncSubject.OnNext(Unit.Default);
                _asyncSubject.OnCompleted();
                _isCompleted.Value = true;
            }
        }

        public IDisposable Subscribe(IObserver<Unit> observer)
        {
            lock (_lockObject)
            {
                return _asyncSubject.Subscribe(observer);
            }
        }

        public void Dispose()
        {
            lock (_lockObject)
            {
                _asyncSubject.Dispose();
            }
        }
    }
}
