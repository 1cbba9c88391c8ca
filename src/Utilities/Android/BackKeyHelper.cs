/*
 * Turns Android back-key presses into a UniRx stream by polling every frame: each frame where
 * IsPushed holds emits one Unit, and disposing the subscription stops the polling.
 */
using System;
using UniRx;
using UnityEngine;

namespace AlriLin.Utilities.Android
{
    public static class BackKeyHelper
    {
        /// <summary>
        /// Shared by every subscriber; setting it false silences all back-key streams without
        /// unsubscribing them.
        /// </summary>
        public static readonly BoolReactiveProperty Enabled = new BoolReactiveProperty(true);

        /// <summary>
        /// GetKeyDown is true only on the press frame, so a held key emits once.
        /// </summary>
        private static bool IsPushed => Enabled.Value && Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape);

        public static IObservable<Unit> BackKeyAsObservable()
        {
            return Observable.Create<Unit>(observer =>
            {
                var updateDisposable = Observable.EveryUpdate().Subscribe(l =>
                {
                    if (IsPushed)
                    {
                        observer.OnNext(Unit.Default);
                    }
                });

                return Disposable.Create(() => { updateDisposable.Dispose(); });
            });
        }

        public static IObservable<Unit> BackKey(this IObservable<Unit> source)
        {
            return BackKeyAsObservable();
        }
    }
}
