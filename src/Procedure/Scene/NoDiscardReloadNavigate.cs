/*
 * Runs a navigation that stays on the active scene. It records the active scene's path as both
 * scene values, optionally runs the loading sequence, then runs the initialize sequence, and
 * finally raises Navigated. This code neither loads nor unloads a scene.
 */
using System;
using UniRx;
using UnityEngine.SceneManagement;

namespace AlriLin.Procedure.Scene
{

    public class NoDiscardReloadNavigate
    {

        private readonly NavigationProperties _properties;

        public NoDiscardReloadNavigate(NavigationProperties properties)
        {
            _properties = properties;
        }

        /// <summary>
        /// Nothing runs until subscription, and each subscription builds a new NavigationArgument
        /// and reruns both sequences. The observable emits one Unit and completes after Navigated
        /// fires, or errors if either sequence fails.
        /// </summary>
        public IObservable<Unit> AsyncAsObservable(object argument, bool isLoadingSequenceEnable, bool isAnonymousBefore = false)
        {
            return Observable.Create<Unit>(observer =>
            {
                var state = new NavigationArgument(argument, CurrentBuildName(), CurrentBuildName(), isAnonymousBefore);
                var disposable = new CompositeDisposable();
                var loading = Observable.ReturnUnit();

                // Without the loading sequence, the initialize sequence runs at once.
                if (isLoadingSequenceEnable == true)
                {
                    // The end selector returns the same argument object, so After and Complete
                    // handlers see exactly what Before and Do handlers saw.
                    loading = _properties.SceneLoadingSequence.ExecuteAsObservable
                    (
                        state,
                        __ => { return state; }
                    );
                }

                loading.Subscribe(_ =>
                    {
                        _properties.InitializeSequence.ExecuteAsObservable
                        (
                            state,
                            __ => { return state; }
                        ).Subscribe(unit =>
                        {
                            _properties.NavigatedProperty.Observer().OnNext(state);

                            observer.OnNext(Unit.Default);
                            observer.OnCompleted();
                        }, observer.OnError).AddTo(disposable);
                    }, observer.OnError).AddTo(disposable);

                return disposable;
            });
        }

        private string CurrentBuildName()
        {
            return SceneManager.GetActiveScene().path;
        }

    }

}
