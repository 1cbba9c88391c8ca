/*
 * Three BaseManager subclasses each pick a lifetime in SetupLifeCycle, and one test moves scenes
 * twice to check it. The active-scene manager dies at the first move. The next-active-scene
 * manager survives that move and dies at the second. The don't-destroy manager, placed in the
 * scene, survives both.
 */
using AlriLin.DI;
using AlriLin.Procedure.Scene;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace AlriLin.Tests
{
    public class LifeCycleTests : World
    {
        private class SceneBound : BaseManager
        {
            protected override void SetupLifeCycle(Scope scope) => scope.LiveActiveScene();
        }

        private class NextSceneBound : BaseManager
        {
            protected override void SetupLifeCycle(Scope scope) => scope.LiveNextActiveScene();
        }

        private class Resident : BaseManager
        {
            protected override void SetupLifeCycle(Scope scope) => scope.DontDestroy();
        }

        /// <summary>
        /// Starts a move and runs two frames, which the test's checks rely on for the move to have
        /// finished.
        /// </summary>
        private void Move(string scene)
        {
            this.GetManager<SceneFlow>().NavigationService.Navigator.MoveNavigate.NavigateAsyncAsObservable(scene, null).Subscribe();
            EngineHost.RunFrames(2);
        }

        [Fact]
        public void ManagersLiveAsLongAsTheirScopeSays()
        {
            Boot();
            var sceneBound = this.GetManager<SceneBound>();
            var nextSceneBound = this.GetManager<NextSceneBound>();
            // A manager placed in the scene is moved under the root.
            var resident = new GameObject("Resident").AddComponent<Resident>();
            Assert.Same(Container.GetRootObject().transform, resident.transform.parent);
            EngineHost.RunFrames(1);

            Move("Game");
            // Unity's bool conversion of an object is false once it is destroyed, so these asserts
            // check whether each manager still exists.
            Assert.False(sceneBound);
            Assert.True(nextSceneBound);

            Move("Title");
            Assert.False(nextSceneBound);
            Assert.True(resident);
            // After the second move the active scene is Title again, with no errors logged.
            Assert.Equal("Title", SceneManager.GetActiveScene().name);
            Assert.Empty(Errors());
        }
    }
}
