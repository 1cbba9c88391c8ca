/*
 * Holds the screen lifecycle events: sequences for a screen moving in or backing in, an async bus
 * for moving out, and a bus that ScreenPresenterBase publishes to when it is destroyed.
 */
using AlriLin.Event;
using AlriLin.Procedure;

namespace AlriLin.URP.Screen
{
    public class ScreenTrigger
    {
        public Sequence<ScreenPresenterBase, ScreenPresenterBase> OnMoveIn { get; } =
            new Sequence<ScreenPresenterBase, ScreenPresenterBase>();

        public Sequence<ScreenPresenterBase, ScreenPresenterBase> OnBackIn { get; } =
            new Sequence<ScreenPresenterBase, ScreenPresenterBase>();

        public AsyncEventBus<ScreenPresenterBase> OnMoveOut { get; } = new AsyncEventBus<ScreenPresenterBase>();

        public EventBus<ScreenPresenterBase> OnDestroy { get; } = new EventBus<ScreenPresenterBase>();
    }
}
