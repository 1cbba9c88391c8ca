/*
 * Groups a window's lifecycle channels, reached from WindowPresenterBase as
 * WindowEvent.WindowTrigger. Initialize, OnOpenOut and OnForceClose are AsyncEventBus channels
 * whose publishing returns an observable the publisher can wait on; OnOpen and OnCloseIn are
 * Sequence channels run through ExecuteAsObservable; the rest are EventBus channels published
 * synchronously. All carry the window except OnScreenDestroyed, which carries the removed screen.
 */
using AlriLin.Event;
using AlriLin.URP.Screen;
using AlriLin.Procedure;

namespace AlriLin.URP.Window
{
    public class WindowTrigger
    {
        public AsyncEventBus<WindowPresenterBase> Initialize { get; } = new AsyncEventBus<WindowPresenterBase>();

        public Sequence<WindowPresenterBase, WindowPresenterBase> OnOpen { get; } =
            new Sequence<WindowPresenterBase, WindowPresenterBase>();

        public AsyncEventBus<WindowPresenterBase> OnOpenOut { get; } = new AsyncEventBus<WindowPresenterBase>();

        public Sequence<WindowPresenterBase, WindowPresenterBase> OnCloseIn { get; } =
            new Sequence<WindowPresenterBase, WindowPresenterBase>();

        public AsyncEventBus<WindowPresenterBase> OnForceClose { get; } = new AsyncEventBus<WindowPresenterBase>();

        public EventBus<WindowPresenterBase> OnDestroy { get; } = new EventBus<WindowPresenterBase>();

        public EventBus<WindowPresenterBase> OnScreenWillChange { get; } = new EventBus<WindowPresenterBase>();

        public EventBus<WindowPresenterBase> OnScreenDidChanged { get; } = new EventBus<WindowPresenterBase>();

        public EventBus<ScreenPresenterBase> OnScreenDestroyed { get; } = new EventBus<ScreenPresenterBase>();

        public EventBus<WindowPresenterBase> OnScreenAllDestroyed { get; } = new EventBus<WindowPresenterBase>();
    }
}
