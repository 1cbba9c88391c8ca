/*
 * Runs a three-stage asynchronous pipeline. Handlers on Before, then on Do, receive the start
 * value; a conversion function turns it into an end value, which After handlers receive. Progress
 * is reported through DoBefore, DoAfter and Complete, and failures through OnError. Finaly fires
 * at the end of each run that completes or reports an error. Each stage starts only after the
 * previous bus's publish observable emits.
 */
using AlriLin.Event;
using System;
using UniRx;

namespace AlriLin.Procedure
{

    public class Sequence<TStart, TEnd> : IReadOnlySequence<TStart, TEnd>, IExecuteSequence<TStart, TEnd>
    {

        /// <summary>
        /// Handlers register through the read-only Before, Do and After views; publishing happens
        /// only inside ExecuteAsObservable.
        /// </summary>
        private readonly AsyncEventBus<TStart> _beforeAction = new AsyncEventBus<TStart>();
        private readonly AsyncEventBus<TStart> _doAction = new AsyncEventBus<TStart>();
        private readonly AsyncEventBus<TEnd> _afterAction = new AsyncEventBus<TEnd>();

        private readonly SubjectProperty<TEnd> _complete = new SubjectProperty<TEnd>();

        private readonly SubjectProperty<TStart> _doBefore = new SubjectProperty<TStart>();
        private readonly SubjectProperty<TEnd> _doAfter = new SubjectProperty<TEnd>();

        private readonly SubjectProperty<Exception> _error = new SubjectProperty<Exception>();
        private readonly SubjectProperty<Exception> _finaly = new SubjectProperty<Exception>();

        #region IReadOnlySequence<TStart, TEnd>

        public IReadOnlyAsyncEventBus<TStart> Before => _beforeAction;

        public IReadOnlyAsyncEventBus<TStart> Do => _doAction;

        public IReadOnlyAsyncEventBus<TEnd> After => _afterAction;

        public IReadOnlySubjectProperty<TEnd> Complete => _complete;

        public IReadOnlySubjectProperty<TStart> DoBefore => _doBefore;

        public IReadOnlySubjectProperty<TEnd> DoAfter => _doAfter;


        public IReadOnlySubjectProperty<Exception> OnError => _error;

        public IReadOnlySubjectProperty<Exception> Finaly => _finaly;

        #endregion

        /// <summary>
        /// Cold, so each subscription reruns the whole pipeline. One successful run goes in this
        /// order: Before handlers finish, DoBefore gets start, Do handlers finish, func(start)
        /// produces end, DoAfter gets end, After handlers finish, Complete gets end, Finaly gets
        /// null, and the observer receives one Unit and completes.
        /// </summary>
        public IObservable<Unit> ExecuteAsObservable(TStart start, Func<TStart, TEnd> func)
        { 
            return Observable.Create<Unit>(observer =>
            {
                var disposable = new CompositeDisposable();

                try
                {
                    _beforeAction.PublishAsyncAsObservable(start).Subscribe(__ =>
                    {
                        _doBefore.Observer().OnNext(start);

                        _doAction.PublishAsyncAsObservable(start).Subscribe(_ =>
                        {
                            var end = func(start);

                            _doAfter.Observer().OnNext(end);

                            _afterAction.PublishAsyncAsObservable(end).Subscribe(___ =>
                            {
                                _complete.Observer().OnNext(end);
                                // Null here marks success; on failure Finaly carries the same
                                // exception as OnError.
                                _finaly.Observer().OnNext(null);


                                observer.OnNext(Unit.Default);
                                observer.OnCompleted();

                            }, e =>
                            {
                                // Each stage's error path repeats these steps, so subscribers see
                                // OnError, then Finaly, and the caller's observer is told last.
                                _error.Observer().OnNext(e);
                                _finaly.Observer().OnNext(e);

                                observer.OnError(e);
                            }).AddTo(disposable);

                        }, e =>
                        {
                            _error.Observer().OnNext(e);
                            _finaly.Observer().OnNext(e);

                            observer.OnError(e);
                        }).AddTo(disposable);

                    }, e =>
                    {
                        _error.Observer().OnNext(e);
                        _finaly.Observer().OnNext(e);

                        observer.OnError(e);
                    }).AddTo(disposable);
                } 
                catch (Exception exception) 
                {
                    // A synchronous throw while the stages are being wired up lands here. The
                    // subscriptions already made are dropped, and unlike the stage handlers, the
                    // caller is told before OnError and Finaly.
                    disposable.Dispose();

                    observer.OnError(exception);

                    _error.Observer().OnNext(exception);
                    _finaly.Observer().OnNext(exception);
                }

                return disposable;
            });
        }

    }

}
