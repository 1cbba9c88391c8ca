/*
 * Carries debug console requests as events. Callers publish a ButtonEvent or TextEvent on
 * AddButton or AddText, and the UI side subscribes and builds one node per event key. Each event
 * stays the caller's handle on its node: IsHide shows or hides it, Text on a TextEvent sets its
 * label, and Dispose raises IsDestroied so the UI removes it. IsOpen holds whether the console
 * panel is shown.
 */
using System;
using AlriLin.Event;
using UniRx;

namespace AlriLin.Debugger
{
    /// <summary>
    /// AddButtonやAddTextでEventを生成し,AddButtonやAddTextのReceiveAsObservableで反応する
    /// UI側で状態を管理する
    /// </summary>
    public sealed class DebugConsoleAction
    {
        public interface IActionEvent : IDisposable
        {
            string Key { get; }
            BoolReactiveProperty IsHide { get; }
            ReadOnlyReactiveProperty<bool> IsDestroied { get; }
        }

        public EventBus<ButtonEvent> AddButton { get; } = new EventBus<ButtonEvent>();

        public EventBus<TextEvent> AddText { get; } = new EventBus<TextEvent>();


        /// <summary>
        /// Starts closed; the toggle hook flips it on a double click, and the UI hook shows or
        /// hides its canvas from it.
        /// </summary>
        public readonly BoolReactiveProperty IsOpen = new BoolReactiveProperty(false);

        public class ButtonEvent : IActionEvent
        {
            public ButtonEvent(string key, string displayText, Action action)
            {
                Key = key;
                DisplayText = displayText;
                Action = action;
            }

            public string Key { get; }
            public readonly string DisplayText;
            public Action Action { get; }
            public BoolReactiveProperty IsHide { get; } = new BoolReactiveProperty();
            private readonly BoolReactiveProperty _isDestroied = new BoolReactiveProperty();
            private ReadOnlyReactiveProperty<bool> _readOnlyIsDestroied;
            /// <summary>
            /// Created on first read and then reused, so every reader shares one read-only view of
            /// the private flag.
            /// </summary>
            public ReadOnlyReactiveProperty<bool> IsDestroied => _readOnlyIsDestroied ??= _isDestroied.ToReadOnlyReactiveProperty();

            public void Dispose()
            {
                // Only raises the flag: nothing here is disposed, and removing the node is left to
                // the UI subscriber.
                _isDestroied.Value = true;
            }
        }

        public class TextEvent : IActionEvent
        {
            public TextEvent(string key)
            {
                Key = key;
            }

            public string Key { get; }
            public StringReactiveProperty Text { get; } = new StringReactiveProperty();
            public BoolReactiveProperty IsHide { get; } = new BoolReactiveProperty();
            private readonly BoolReactiveProperty _isDestroied = new BoolReactiveProperty();
            private ReadOnlyReactiveProperty<bool> _readOnlyIsDestroied;
            public ReadOnlyReactiveProperty<bool> IsDestroied => _readOnlyIsDestroied ??= _isDestroied.ToReadOnlyReactiveProperty();

            public void Dispose()
            {
                _isDestroied.Value = true;
            }
        }
    }
}
