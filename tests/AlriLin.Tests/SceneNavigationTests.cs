/*
 * Tests of SceneFlow's navigation service. BootAndListen boots without running a frame and adds a
 * receiver or listener for each sequence and event. Every entry records the step and the active
 * scene at that moment, so each test checks both the order of steps and where the scene switch
 * falls. The tests cover moves by name and by enum with a replaced argument, additive multi-scene
 * loads, the reload from SceneFlow's Start, no-discard reloads, and a failing loading receiver.
 */
using System;
using System.Collections.Generic;
using AlriLin.DI;
using AlriLin.Hook;
using AlriLin.Procedure.Scene;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace AlriLin.Tests
{
    public class SceneNavigationTests : World
    {
        private enum Scenes
        {
            Title,
            Game
        }

        private readonly List<string> _log = new List<string>();

        // Boots without a frame (SceneFlow's Start not run yet) and logs every navigation hook and event.
        private INavigationService BootAndListen()
        {
            Boot(0);
            var service = this.GetManager<SceneFlow>().NavigationService;
            // Each Do receiver returns Note's finished observable, so the sequence goes on at
            // once.
            service.InitializeSequence.Do.Recieve(a => Note("Initialize"));
            service.SceneLoadingSequence.Do.Recieve(a => Note("SceneLoading"));
            service.MovedBefore.AsObservable.Subscribe(a => Note("MovedBefore"));
            service.LoadBefore.AsObservable.Subscribe(a => Note("LoadBefore"));
            service.LoadAfter.AsObservable.Subscribe(a => Note("LoadAfter"));
            service.Navigated.AsObservable.Subscribe(a => Note("Navigated " + a.Argument));
            service.MovedAfter.AsObservable.Subscribe(a => Note("MovedAfter"));
            return service;
        }

        private IObservable<Unit> Note(string step)
        {
            // Records the active scene at the moment the step runs.
            _log.Add(step + " @" + SceneManager.GetActiveScene().name);
            return Observable.ReturnUnit();
        }

        [Fact]
        public void MoveNavigateLoadsTheSceneByNameOrEnumAndRaisesItsEvents()
        {
            var service = BootAndListen();
            // One frame lets SceneFlow's Start run its reload; clearing the log drops those
            // entries.
            EngineHost.RunFrames(1);
            _log.Clear();
            var done = 0;
            service.Navigator.MoveNavigate.NavigateAsyncAsObservable("Game", "given").Subscribe(_ => done++);
            EngineHost.RunFrames(2);

            // MovedBefore, Initialize and LoadBefore run while Title is active and LoadAfter
            // onward in Game, so the switch falls between LoadBefore and LoadAfter; Navigated
            // carries the given argument.
            Assert.Equal(new[] { "MovedBefore @Title", "Initialize @Title", "LoadBefore @Title", "LoadAfter @Game", "SceneLoading @Game", "Navigated given @Game", "MovedAfter @Game" }, _log);
            Assert.Equal(1, done);
            Assert.Equal("Assets/Scenes/Game.unity", SceneManager.GetActiveScene().path);
            // OldScene is a scene path while LatestScene is a scene name.
            Assert.Equal("Assets/Scenes/Title.unity", service.OldScene);
            Assert.Equal("Game", service.LatestScene);

            // A replace hook rewrites the argument that the navigation carries.
            using (NavigationHooker.NavigationArgumentReplaceAsyncEventBus.Recieve(hook =>
                   {
                       hook.ReplaceArgument(hook.Argument + " replaced");
                       return Observable.ReturnUnit();
                   }))
            {
                // The enum value Scenes.Title selects the Title scene just as the name "Game" did
                // above.
                service.Navigator.MoveNavigate.NavigateAsyncAsObservable(Scenes.Title, "back").Subscribe(_ => done++);
                EngineHost.RunFrames(2);
            }

            Assert.Equal(2, done);
            Assert.Equal("Title", SceneManager.GetActiveScene().name);
            Assert.Equal("Assets/Scenes/Game.unity", NavigationArgument.OldScene);
            Assert.Equal("Title", NavigationArgument.LatestScene);
            // The replace hook turned "back" into "back replaced" before Navigated ran, and
            // NavigationArgument holds the latest move's values.
            Assert.Equal("back replaced", NavigationArgument.LatestArgument);
            Assert.Contains("Navigated back replaced @Title", _log);
            Assert.Empty(Errors());
        }

        [Fact]
        public void MultiMoveNavigateLoadsOnlyScenesNotLoadedYet()
        {
            var service = BootAndListen();
            EngineHost.RunFrames(1);
            var title = SceneManager.GetActiveScene();
            _log.Clear();
            var multi = service.Navigator.MultiMoveNavigate;

            // Title is loaded already: nothing to wait for.
            multi.NavigateAsyncAsObservable(new List<Tuple<Enum, LoadSceneMode>> { Tuple.Create((Enum)Scenes.Title, LoadSceneMode.Additive) }, "a").Subscribe();
            // With its scene already loaded the navigation runs at once with no frame: no
            // LoadBefore or LoadAfter, and no MovedAfter entry.
            Assert.Equal(new[] { "MovedBefore @Title", "Initialize @Title", "SceneLoading @Title", "Navigated a @Title" }, _log);

            var list = new List<Tuple<Enum, LoadSceneMode>> { Tuple.Create((Enum)Scenes.Title, LoadSceneMode.Additive), Tuple.Create((Enum)Scenes.Game, LoadSceneMode.Additive) };
            var done = false;
            service.Navigator.MultiMoveNavigate.NavigateAsyncAsObservable(list, "b").Subscribe(_ => done = true);
            // Game is not loaded yet, so nothing is done until a frame runs.
            Assert.False(done);
            EngineHost.RunFrames(1);
            Assert.True(done);
            Assert.True(SceneManager.GetSceneByName("Game").isLoaded);
            // The additive load keeps Title as the active scene, and Navigated runs there.
            Assert.Equal(title, SceneManager.GetActiveScene());
            Assert.Equal("Navigated b @Title", _log[_log.Count - 1]);

            // The loaders of a multi navigation do not load their scenes again on a later move.
            service.Navigator.MoveNavigate.NavigateAsyncAsObservable(Scenes.Game, null).Subscribe();
            // After three frames of the single move, Title is no longer loaded.
            EngineHost.RunFrames(3);
            Assert.False(SceneManager.GetSceneByName("Title").isLoaded);
            Assert.Empty(Errors());
        }

        [Fact]
        public void SceneFlowStartReloadsWithoutLoadingAndNoDiscardReloadRunsBothSequences()
        {
            var service = BootAndListen();
            INavigationArgument navigated = null;
            service.Navigated.AsObservable.Subscribe(a => navigated = a);
            var title = SceneManager.GetActiveScene();
            EngineHost.RunFrames(1);

            // The startup reload runs SceneLoading before Initialize, the reverse of a move. Its
            // argument is empty, hence the two spaces in the Navigated entry.
            Assert.Equal(new[] { "SceneLoading @Title", "Initialize @Title", "Navigated  @Title" }, _log);
            Assert.True(navigated.IsBeforeSceneAnonymous);
            Assert.Equal(title, SceneManager.GetActiveScene());

            var done = 0;
            // With true the reload runs both sequences and completes at once with no frame; the
            // scene before is no longer anonymous and equals the scene after.
            service.Navigator.NoDiscardReloadNavigate.AsyncAsObservable("again", true).Subscribe(_ => done++);
            Assert.Equal(1, done);
            Assert.False(navigated.IsBeforeSceneAnonymous);
            Assert.Equal(navigated.BeforeScene, navigated.AfterScene);
            Assert.Equal(title, SceneManager.GetActiveScene());

            // Without the loading sequence, the initialize sequence alone runs.
            _log.Clear();
            service.Navigator.NoDiscardReloadNavigate.AsyncAsObservable("quiet", false).Subscribe(_ => done++);
            Assert.Equal(2, done);
            // With false only Initialize and Navigated are logged.
            Assert.Equal(new[] { "Initialize @Title", "Navigated quiet @Title" }, _log);
        }

        [Fact]
        public void AFailingSceneLoadingReceiverStopsTheNavigation()
        {
            var service = BootAndListen();
            EngineHost.RunFrames(1);
            var failure = new InvalidOperationException("loading failed");
            // This failing receiver is added after the logging one from BootAndListen, and
            // "SceneLoading @Game" is still logged before the failure.
            service.SceneLoadingSequence.Do.Recieve(a => Observable.Create<Unit>(o =>
            {
                o.OnError(failure);
                return Disposable.Empty;
            }));
            Exception raised = null;
            service.SceneLoadingSequence.OnError.AsObservable.Subscribe(e => raised = e);
            _log.Clear();
            var done = false;
            Exception moveError = null;
            service.Navigator.MoveNavigate.NavigateAsyncAsObservable("Game", null).Subscribe(_ => done = true, e => moveError = e);
            EngineHost.RunFrames(2);

            Assert.Same(failure, raised);
            Assert.Same(failure, moveError);
            Assert.False(done);
            // The failure stops the move after SceneLoading: Navigated and MovedAfter never run,
            // and the subscriber gets the error, not a value.
            Assert.Equal(new[] { "MovedBefore @Title", "Initialize @Title", "LoadBefore @Title", "LoadAfter @Game", "SceneLoading @Game" }, _log);

            // The reload navigation hands the same failure on.
            Exception reloadError = null;
            // With true this reload runs the loading sequence again, so the same exception reaches
            // its subscriber with no frame run.
            service.Navigator.NoDiscardReloadNavigate.AsyncAsObservable(null, true).Subscribe(_ => done = true, e => reloadError = e);
            Assert.Same(failure, reloadError);
            Assert.False(done);
        }
    }
}
