/*
 * Tests the window presenter's screen stack. OpenWindow boots the framework, registers three
 * screen prefabs and subscribes to the window and screen events, writing each event as a line in
 * _log. The tests then open and close screens, running one frame after each close, and compare the
 * log lines in their exact order. Open captures a screen only when it is emitted during Subscribe,
 * so a null result shows that nothing was emitted synchronously.
 */
using System;
using System.Collections.Generic;
using AlriLin.DI;
using AlriLin.URP.Screen;
using AlriLin.URP.Ui;
using AlriLin.URP.Window;
using UniRx;
using UnityEngine;
using Xunit;

namespace AlriLin.Tests
{
    public class WindowTests : World
    {
        private class Window : WindowPresenterBase
        {
        }

        private class Page : ScreenPresenterBase
        {
        }

        private class FreePage : ScreenPresenterBase
        {
            /// <summary>
            /// A free screen is expected to be parented to the window without becoming
            /// ActiveScreen.
            /// </summary>
            private void Awake() => Type = ScreenType.Free;
        }

        /// <summary>
        /// Shared by OpenWindow's handlers and the asserts; xUnit creates a new instance for each
        /// test, so the log starts empty.
        /// </summary>
        private readonly List<string> _log = new List<string>();

        // Boots, registers the screen prefabs and opens a window that logs the window and screen events.
        private Window OpenWindow()
        {
            Boot(1);
            EngineHost.RegisterResource("Screens/First", EngineHost.CreatePrefab("First").AddComponent<Page>().gameObject);
            EngineHost.RegisterResource("Screens/Second", EngineHost.CreatePrefab("Second").AddComponent<Page>().gameObject);
            EngineHost.RegisterResource("Screens/Free", EngineHost.CreatePrefab("Free").AddComponent<FreePage>().gameObject);
            var ui = this.GetManager<Ui>();
            var window = ui.WindowEvent.WindowTrigger;
            var screen = ui.ScreenEvent.ScreenTrigger;
            window.OnOpen.Complete.AsObservable.Subscribe(w => _log.Add("Open " + w.name));
            window.OnScreenWillChange.ReceiveAsObservable().Subscribe(w => _log.Add("WillChange"));
            window.OnScreenDidChanged.ReceiveAsObservable().Subscribe(w => _log.Add("DidChanged"));
            window.OnScreenDestroyed.ReceiveAsObservable().Subscribe(s => _log.Add("Destroyed " + s.name));
            window.OnScreenAllDestroyed.ReceiveAsObservable().Subscribe(w => _log.Add("AllDestroyed"));
            // These two events take a handler that returns an observable, so Note logs the step
            // and returns one that has already completed.
            window.OnForceClose.Recieve(w => Note("ForceClose"));
            window.OnDestroy.ReceiveAsObservable().Subscribe(w => _log.Add("WindowDestroyed"));
            screen.OnMoveIn.Complete.AsObservable.Subscribe(s => _log.Add("MoveIn " + s.name));
            screen.OnMoveOut.Recieve(s => Note("MoveOut " + s.name));
            screen.OnBackIn.Complete.AsObservable.Subscribe(s => _log.Add("BackIn " + s.name));

            var presenter = new GameObject("Window").AddComponent<Window>();
            // Adding the presenter is expected to bring a Canvas with it.
            Assert.NotNull(presenter.GetComponent<Canvas>());
            // "Open Window" is expected as the first log line, so one frame runs before any screen
            // is opened.
            EngineHost.RunFrames(1);
            return presenter;
        }

        private IObservable<Unit> Note(string step)
        {
            _log.Add(step);
            return Observable.ReturnUnit();
        }

        private static ScreenPresenterBase Open(IObservable<ScreenPresenterBase> opening)
        {
            ScreenPresenterBase opened = null;
            // Left null if the source has not emitted by the time Subscribe returns.
            opening.Subscribe(s => opened = s);
            return opened;
        }

        [Fact]
        public void ScreensStackOnTheWindowAndClosingBacksIntoTheOneBelow()
        {
            var window = OpenWindow();
            var first = Open(window.OpenScreenAsObservable("Screens/First"));
            Assert.Same(window.transform, first.transform.parent);
            Assert.True(first.IsInitialized.Value);
            var second = Open(window.OpenScreenAsObservable("Screens/Second"));
            Assert.Same(second, window.ActiveScreen);

            second.CloseAsObservable().Subscribe();
            EngineHost.RunFrames(1);
            Assert.Same(first, window.ActiveScreen);
            first.CloseAsObservable().Subscribe();
            EngineHost.RunFrames(1);
            Assert.Null(window.ActiveScreen);
            window.CloseAsObservable().Subscribe();
            EngineHost.RunFrames(1);

            // Opening a second screen moves the first out; closing the top screen destroys it and
            // backs into the one below; closing the last one also raises AllDestroyed.
            Assert.Equal(new[]
            {
                "Open Window", "WillChange", "MoveIn First(Clone)", "DidChanged",
                "MoveOut First(Clone)", "WillChange", "MoveIn Second(Clone)", "DidChanged",
                "Destroyed Second(Clone)", "WillChange", "BackIn First(Clone)", "DidChanged",
                "Destroyed First(Clone)", "AllDestroyed", "WindowDestroyed"
            }, _log);
            Assert.Empty(Errors());
        }

        [Fact]
        public void BackInFreeMissingAndForceClose()
        {
            var window = OpenWindow();
            var first = Open(window.OpenScreenAsObservable("Screens/First"));
            // A back-in screen is placed beneath the active one, so nothing is emitted and First
            // stays active until it closes, which leaves Second on top and initialized.
            var below = Open(window.OpenBackInScreenAsObservable("Screens/Second"));
            Assert.Null(below);
            Assert.Same(first, window.ActiveScreen);
            first.CloseAsObservable().Subscribe();
            EngineHost.RunFrames(1);
            var second = window.ActiveScreen;
            Assert.Equal("Second(Clone)", second.name);
            Assert.True(second.IsInitialized.Value);

            var free = Open(window.OpenScreenAsObservable("Screens/Free"));
            Assert.Same(window.transform, free.transform.parent);
            Assert.Same(second, window.ActiveScreen);
            // A free screen cannot be opened as back-in and throws ArgumentException.
            Assert.Throws<ArgumentException>(() => window.OpenBackInScreenAsObservable("Screens/Free").Subscribe(_ => { }));
            // An unregistered path throws ScreenPrefabMissingException and leaves the active
            // screen unchanged.
            Assert.Throws<ScreenPrefabMissingException>(() => window.OpenScreenAsObservable("Screens/None").Subscribe(_ => { }));
            Assert.Same(second, window.ActiveScreen);

            // Closing a screen below the top keeps the top active, with no back-in.
            var top = Open(window.OpenScreenAsObservable("Screens/First"));
            // Cleared so that only the events of the next close are compared.
            _log.Clear();
            second.CloseAsObservable().Subscribe();
            EngineHost.RunFrames(1);
            Assert.Same(top, window.ActiveScreen);
            Assert.Equal(new[] { "Destroyed Second(Clone)" }, _log);

            _log.Clear();
            var closed = false;
            window.ForceCloseAsObservable().Subscribe(_ => { }, () => closed = true);
            EngineHost.RunFrames(1);
            Assert.True(closed);
            // Unity's bool conversion is false for destroyed objects.
            Assert.False(top);
            Assert.False(free);
            Assert.Null(window.ActiveScreen);
            // The free screen is destroyed without a Destroyed entry, and Second was already gone.
            Assert.Equal(new[] { "ForceClose", "Destroyed First(Clone)", "AllDestroyed" }, _log);
        }
    }
}
