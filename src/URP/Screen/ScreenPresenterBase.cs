/*
 * Base of a screen that a window stacks. The first SetupAsObservable marks it initialized and moves
 * it in through ScreenTrigger.OnMoveIn; a later call (the window backing into it) only emits.
 * Its destruction is published on ScreenTrigger.OnDestroy.
 */
using System;
using AlriLin.DI;
using AlriLin.URP.Ui;
using AlriLin.Utilities.Extends;
using UniRx;
using UnityEngine;

namespace AlriLin.URP.Screen
{
    /// <summary>
    /// Type defaults to Stack; a subclass may change it through the protected setter.
    /// </summary>
    public abstract class ScreenPresenterBase : MonoBehaviour, IScreen
    {
        private readonly BoolReactiveProperty _isInitialized = new BoolReactiveProperty(false);
        private ScreenEvent _screenEvent;

        public virtual ScreenType Type { get; protected set; } = ScreenType.Stack;

        public StackHandle Handle
        {
            get
            {
                // The component is added on first read and reused afterwards, so every read on one
                // GameObject gives the same handle.
                return gameObject.AddDisallowMultipleComponent<StackHandleComponent>().Handle;
            }
        }

        /// <summary>
        /// SetupAsObservableが呼ばれるまでfalse
        /// </summary>
        public IReadOnlyReactiveProperty<bool> IsInitialized => _isInitialized;

        private ScreenEvent ScreenEvent
        {
            get
            {
                // The Ui manager's ScreenEvent is looked up on first use and cached.
                if (_screenEvent == null)
                {
                    _screenEvent = this.GetManager<global::AlriLin.URP.Ui.Ui>().ScreenEvent;
                }

                return _screenEvent;
            }
        }

        public IObservable<Unit> SetupAsObservable()
        {
            // Defer makes the check run at subscription, so calling without subscribing neither
            // initializes the screen nor moves it in.
            return Observable.Defer(() =>
            {
                // 2回目以降(BackIn)は通知だけ
                if (_isInitialized.Value)
                {
                    return Observable.ReturnUnit();
                }

                _isInitialized.Value = true;
                // The identity function passes this screen as both the start and the end value of
                // OnMoveIn.
                return ScreenEvent.ScreenTrigger.OnMoveIn.ExecuteAsObservable(this, a => a);
            });
        }

        public IObservable<Unit> CloseAsObservable()
        {
            // The object is destroyed at the call, not at subscription; this stream completes
            // without a value, while ForceCloseAsObservable emits one Unit.
            Destroy(gameObject);

            return Observable.Empty<Unit>();
        }

        public IObservable<Unit> ForceCloseAsObservable()
        {
            Destroy(gameObject);

            return Observable.ReturnUnit();
        }

        private void OnDestroy()
        {
            // Publishes even if the screen was never initialized.
            ScreenEvent.ScreenTrigger.OnDestroy.Publish(this);
        }
    }
}
