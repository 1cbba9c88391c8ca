/*
 * The public side of LoadProcess, and the load coroutine it runs. Process pushes its progress
 * values into the observer it gets, which LoadProcess hands on as OnLoadingAsObservable.
 */
using System;
using System.Collections;
using UniRx;

namespace AlriLin.Procedure.Load
{
    public interface ILoad
    {
        IObservable<Unit> OnBeginLoadAsObservable { get; }

        IObservable<float> OnLoadingAsObservable { get; }

        IObservable<Unit> OnEndAsObservable { get; }

        void StartLoading(ILoadCoroutine loadCoroutine);

        void StopLoading();
    }

    public interface ILoadCoroutine
    {
        IEnumerator Process(IObserver<float> progress);
    }
}
