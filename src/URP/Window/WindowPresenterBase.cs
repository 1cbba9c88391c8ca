/*
 * Hosts a Canvas-based window that owns screen presenters loaded from prefabs and relays their
 * lifecycle as window-level events. Awake takes the WindowEvent and ScreenEvent hubs from the Ui
 * manager, subscribes to screen transitions and publishes Initialize; when that completes, the
 * shared _initializeCommander releases Start's subscription, which runs the OnOpen sequence.
 * Opening a screen waits for the current screen's OnMoveOut, then loads and parents the prefab and
 * reports it once its IsInitialized turns true. Screens in _stack drive the will-change,
 * did-change and destroyed events, while Free-type screens sit in _freeStack and only take part in
 * force-close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlriLin.DI;
using AlriLin.URP.Screen;
using AlriLin.URP.Ui;
using AlriLin.Utilities;
using AlriLin.Utilities.Extends;
using UniRx;
using UnityEngine;

namespace AlriLin.URP.Window
{
    [RequireComponent(typeof(Canvas))]
    public abstract class WindowPresenterBase : MonoBehaviour, IWindow
    {
        public virtual WindowType Type { get; protected set; } = WindowType.Modeless;
        public PresenterHelper Helper;

        /// <summary>
        /// Ordered non-Free screens; membership here is what makes a screen count for change,
        /// destroy and back-in handling.
        /// </summary>
        private readonly List<ScreenPresenterBase> _stack = new List<ScreenPresenterBase>();
        /// <summary>
        /// Free-type screens, kept only so a force close reaches them; they never become
        /// ActiveScreen.
        /// </summary>
        private readonly List<ScreenPresenterBase> _freeStack = new List<ScreenPresenterBase>();
        protected WindowPresenterBase()
        {
        }

        /// <summary>
        /// Each get goes through AddDisallowMultipleComponent for a StackHandleComponent on this
        /// object and returns that component's Handle.
        /// </summary>
        public StackHandle Handle
        {
            get
            {
                return gameObject.AddDisallowMultipleComponent<StackHandleComponent>().Handle;
            }
        }

        /// <summary>
        /// Whatever Peek returns from _stack, or null when the stack is empty, so callers must
        /// handle a window with no screen.
        /// </summary>
        public ScreenPresenterBase ActiveScreen => _stack.Count == 0 ? null : _stack.Peek();

        protected WindowEvent WindowEvent;
        protected ScreenEvent ScreenEvent;

        /// <summary>
        /// One-shot gate: Awake completes it after Initialize finishes, and Start waits on it
        /// before opening.
        /// </summary>
        private readonly Commander _initializeCommander = new Commander();

        protected virtual void Awake()
        {
            Helper = new PresenterHelper(this);
            gameObject.RemoveCloneName();
            // WindowEvent and ScreenEvent stay null until this runs, so every method that
            // publishes depends on Awake having happened.
            var ui = this.GetManager<global::AlriLin.URP.Ui.Ui>();
            WindowEvent = ui.WindowEvent;
            ScreenEvent = ui.ScreenEvent;

            // Before handlers for both back-in and move-in raise OnScreenWillChange, but only for
            // screens held in _stack.
            ScreenEvent.ScreenTrigger.OnBackIn.Before.Recieve(PublishOnScreenWillChange).AddTo(this);
            ScreenEvent.ScreenTrigger.OnMoveIn.Before.Recieve(PublishOnScreenWillChange).AddTo(this);

            ScreenEvent.ScreenTrigger.OnBackIn.Complete.AsObservable.Subscribe(PublishScreenDidChanged).AddTo(this);
            ScreenEvent.ScreenTrigger.OnMoveIn.Complete.AsObservable.Subscribe(PublishScreenDidChanged).AddTo(this);

            // Every screen destruction goes to CheckOnDestroy, which keeps _stack in step and may
            // back into the next screen.
            ScreenEvent.ScreenTrigger.OnDestroy.ReceiveAsObservable()
                .Subscribe(CheckOnDestroy)
                .AddTo(this);

            WindowEvent.WindowTrigger.Initialize.PublishAsyncAsObservable(this)
                .DoOnCompleted(() =>
                {
                    _initializeCommander.Done();
                })
                .Subscribe()
                .AddTo(this);
        }

        private void Start()
        {
            // Commander is built on an AsyncSubject, so this still fires if Initialize completed
            // before Start; OnOpen runs once, after initialization, whichever finishes first.
            _initializeCommander.Subscribe(unit =>
            {
                WindowEvent.WindowTrigger.OnOpen.ExecuteAsObservable(this, a => a)
                    .Subscribe()
                    .AddTo(this);
            }).AddTo(this);
        }

        /// <summary>
        /// Free screens go to _freeStack and ignore isHead; others go to the head or tail of
        /// _stack. A missing prefab surfaces as an ArgumentNullException from the load and is
        /// rethrown as ScreenPrefabMissingException naming the path.
        /// </summary>
        private ScreenPresenterBase InstantiateScreen(string prefabPath, bool isHead)
        {
            try
            {
                var screenPresenter = gameObject.ResourceLoad<ScreenPresenterBase>(prefabPath);

                screenPresenter.gameObject.transform.SetParent(gameObject.transform, false);
                if (screenPresenter.Type == ScreenType.Free)
                {
                    _freeStack.Add(screenPresenter);
                    return screenPresenter;
                }

                if (isHead)
                {
                    _stack.AddHead(screenPresenter);
                }
                else
                {
                    _stack.AddTail(screenPresenter);
                }

                return screenPresenter;
            }
            catch (ArgumentNullException)
            {
                throw new ScreenPrefabMissingException(
                    $"{prefabPath}に該当するプレファブがないため、Screenを生成出来ませんでした");
            }
        }

        /// <summary>
        /// Nothing happens until subscribed. It waits for the current screen's move-out to
        /// complete, adds the new screen at the head of _stack, and emits it once, then completes,
        /// when its IsInitialized becomes true.
        /// </summary>
        public IObservable<ScreenPresenterBase> OpenScreenAsObservable(string prefabPath)
        {
            return Observable.Create<ScreenPresenterBase>(observer =>
            {
                var dispose = new CompositeDisposable();

                try
                {
                    CheckMoveOutAsObservable()
                        .DoOnCompleted(() =>
                        {
                            var screen = InstantiateScreen(prefabPath, true);

                            screen.IsInitialized.Where(b => b)
                                .Subscribe(b =>
                                {
                                    observer.OnNext(screen);
                                    observer.OnCompleted();
                                })
                                .AddTo(dispose);

                            // Setup is tied to the window's lifetime, not to the returned
                            // subscription, so it continues even if the caller disposes early; the
                            // initialization wait above is dropped on dispose.
                            screen.SetupAsObservable()
                                .Subscribe()
                                .AddTo(this);
                        })
                        .Subscribe()
                        .AddTo(dispose);
                }
                catch (ScreenPrefabMissingException e)
                {
                    Debug.LogError(e);
                    observer.OnError(e);
                    throw;
                }

                return dispose;
            });
        }

        /// <summary>
        /// Adds the screen at the tail of _stack without publishing move-out or running setup, then
        /// emits it when IsInitialized becomes true.
        /// </summary>
        public IObservable<ScreenPresenterBase> OpenBackInScreenAsObservable(string prefabPath)
        {
            return Observable.Create<ScreenPresenterBase>(observer =>
            {
                var dispose = new CompositeDisposable();
                try
                {
                    var screen = InstantiateScreen(prefabPath, false);

                    // InstantiateScreen already put a Free screen in _freeStack, so it is taken
                    // out and destroyed before rejection; the ArgumentException is not caught
                    // below and escapes from Subscribe.
                    if (screen.Type == ScreenType.Free)
                    {
                        _freeStack.Remove(screen);
                        Destroy(screen.gameObject);
                        throw new ArgumentException("FreeTypeのScreenはOpenBackInに対応していません。");
                    }

                    screen.IsInitialized.Where(b => b)
                        .Subscribe(b =>
                        {
                            observer.OnNext(screen);
                            observer.OnCompleted();
                        })
                        .AddTo(dispose);
                }
                catch (ScreenPrefabMissingException e)
                {
                    observer.OnError(e);
                    throw;
                }

                return dispose;
            });
        }

        /// <summary>
        /// Unity defers Destroy to the end of the frame while the observable completes at once, so
        /// completion does not mean the object is gone; OnDestroy then publishes the window's
        /// OnDestroy.
        /// </summary>
        public IObservable<Unit> CloseAsObservable()
        {
            Destroy(gameObject);

            return Observable.Empty<Unit>();
        }

        /// <summary>
        /// Force-closes every held screen and publishes OnForceClose side by side; the observer
        /// only sees the OnForceClose stream, and the returned disposable releases nothing.
        /// </summary>
        public IObservable<Unit> ForceCloseAsObservable()
        {
            return Observable.Create<Unit>(observer =>
            {
                DoScreenForceCloseAsObservable()
                    .Subscribe()
                    .AddTo(this);

                WindowEvent.WindowTrigger.OnForceClose.PublishAsyncAsObservable(this)
                    .Subscribe(observer)
                    .AddTo(this);

                return Disposable.Empty;
            });
        }

        private IObservable<Unit> DoScreenForceCloseAsObservable()
        {
            var requests =
                _stack.Select(screen => screen.ForceCloseAsObservable().AsUnitObservable());
            var freeScreenActions =
                _freeStack.Select(screen => screen.ForceCloseAsObservable().AsUnitObservable());

            return Observable.WhenAll(requests.Concat(freeScreenActions)).AsUnitObservable();
        }

        /// <summary>
        /// Ignores null and screens outside _stack, including every Free screen. The active check
        /// is read before Remove, since removal changes ActiveScreen. Example: with A active above
        /// B, destroying A publishes OnScreenDestroyed, then sets up B and runs its OnBackIn;
        /// destroying B only publishes OnScreenDestroyed.
        /// </summary>
        private void CheckOnDestroy(ScreenPresenterBase presenterBase)
        {
            if (presenterBase == null)
            {
                return;
            }

            if (!_stack.Contains(presenterBase))
            {
                return;
            }

            var wasActive = ActiveScreen == presenterBase;
            _stack.Remove(presenterBase);

            WindowEvent.WindowTrigger.OnScreenDestroyed.Publish(presenterBase);

            if (_stack.IsEmpty())
            {
                WindowEvent.WindowTrigger.OnScreenAllDestroyed.Publish(this);
                return;
            }

            // Only the active screen's destruction backs into the one below it.
            if (!wasActive)
            {
                return;
            }

            var backScreen = _stack.Peek();

            backScreen.SetupAsObservable()
                .Subscribe(_ =>
                {
                    ScreenEvent.ScreenTrigger.OnBackIn.ExecuteAsObservable(backScreen, a => a)
                        .Subscribe()
                        .AddTo(this);
                })
                .AddTo(this);
        }

        /// <summary>
        /// With no screen the empty observable completes immediately, so the first screen opens
        /// straight away; otherwise opening waits for the current screen's OnMoveOut to complete.
        /// </summary>
        private IObservable<Unit> CheckMoveOutAsObservable()
        {
            if (_stack.IsEmpty())
            {
                return Observable.Empty<Unit>();
            }

            var beforeScreen = _stack.Peek();
            return ScreenEvent.ScreenTrigger.OnMoveOut.PublishAsyncAsObservable(beforeScreen);
        }

        private IObservable<Unit> PublishOnScreenWillChange(ScreenPresenterBase presenterBase)
        {
            if (!_stack.Contains(presenterBase))
            {
                return Observable.Empty<Unit>();
            }

            WindowEvent.WindowTrigger.OnScreenWillChange.Publish(this);
            return Observable.Empty<Unit>();
        }

        /// <summary>
        /// Screens outside _stack, such as Free ones, do not count as a change of the window's
        /// screen.
        /// </summary>
        private void PublishScreenDidChanged(ScreenPresenterBase presenterBase)
        {
            if (!_stack.Contains(presenterBase))
            {
                return;
            }

            WindowEvent.WindowTrigger.OnScreenDidChanged.Publish(this);
        }

        private void OnDestroy()
        {
            WindowEvent.WindowTrigger.OnDestroy.Publish(this);
        }
    }
}
