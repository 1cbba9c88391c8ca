/*
 * Runs a caller-supplied load coroutine and reports through three streams. The first is a begin
 * signal, the second carries progress values that the coroutine pushes into the float subject it
 * receives, and the third is an end signal when the coroutine finishes. StopLoading disposes the
 * coroutine subscription, which stops the coroutine without an end signal.
 */
using System;
using AlriLin.Utilities.Extends;
using UniRx;

namespace AlriLin.Procedure.Load
{
    public sealed class LoadProcess : ILoad
    {
        private IDisposable _loadingProcessDisposable;

        private readonly Subject<Unit> _beginLoadSubject = new Subject<Unit>();

        private readonly Subject<float> _loadingSubject = new Subject<float>();

        private readonly Subject<Unit> _endSubject = new Subject<Unit>();

        public IObservable<Unit> OnBeginLoadAsObservable => _beginLoadSubject;

        public IObservable<float> OnLoadingAsObservable => _loadingSubject;

        public IObservable<Unit> OnEndAsObservable => _endSubject;

        public void StartLoading(ILoadCoroutine loadCoroutine)
        {
            // A load still running is stopped first, without its end signal.
            StopLoading();
            _beginLoadSubject.OnNext(Unit.Default);

            // false for publishEveryYield means the stream emits a single Unit only when the
            // coroutine completes, so OnEnd fires once per load.
            _loadingProcessDisposable = Observable
                                       .FromCoroutine(() => loadCoroutine.Process(_loadingSubject), false)
                                       .Subscribe(unit => _endSubject.OnNext(unit));
        }

        public void StopLoading()
        {
            _loadingProcessDisposable?.Dispose();
        }
    }
}
