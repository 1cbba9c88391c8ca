/*
 * Tests of the debug console. The constructor builds a hook prefab and registers it as a resource
 * before any test boots. That prefab holds a console canvas with a scroll view, button and text
 * node prefabs, and a toggle button on its own canvas. The first test opens and closes the console
 * with double clicks on the toggle. It also checks that published button and text events become
 * named nodes under the view's content, that a repeated id only warns, and that hiding or
 * disposing an event hides or removes its node. The other tests cover the EventSystem made for
 * scene moves and a non-debug build.
 */
using System.Linq;
using AlriLin.Debugger;
using AlriLin.DI;
using AlriLin.Procedure.Scene;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static AlriLin.Debugger.DebugConsoleAction;

namespace AlriLin.Tests
{
    public class DebugConsoleTests : World
    {
        /// <summary>
        /// Creates a prefab object named name and puts it under parent, or at the scene root when
        /// parent is null. It returns the object's existing T or adds one. The lookup matters for
        /// Transform, which every GameObject already has, so Part&lt;Transform&gt; returns that one
        /// instead of adding a second.
        /// </summary>
        private static T Part<T>(string name, Component parent) where T : Component
        {
            var go = EngineHost.CreatePrefab(name);
            go.transform.SetParent(parent?.transform);
            return go.GetComponent<T>() != null ? go.GetComponent<T>() : go.AddComponent<T>();
        }

        // What a game's Resources hold under Hook/DebugConsole: the console canvas with its view, and the toggle button.
        public DebugConsoleTests()
        {
            var hook = Part<DebugConsoleUiHook>("Console", null);
            var toggle = hook.gameObject.AddComponent<DebugConsoleToggleHook>();
            var canvas = Part<Canvas>("Canvas", hook);
            var view = Part<DebugConsoleView>("View", canvas);
            // The view's private content holder is set by reflection; the test later reads it back
            // through view.Content to list the published nodes.
            EngineHost.SetField(view, "_content", Part<Transform>("Content", view).gameObject);
            // Both node prefabs stay unparented and each gets a Label Text child; the test reads a
            // node's label through GetComponentInChildren<Text>.
            var buttonNode = Part<Button>("ButtonNode", null);
            var textNode = Part<Transform>("TextNode", null);
            Part<Text>("Label", buttonNode);
            Part<Text>("Label", textNode);
            EngineHost.SetField(hook, "_canvas", canvas);
            EngineHost.SetField(hook, "_scrollView", view);
            EngineHost.SetField(hook, "_buttonNodePrefab", buttonNode.gameObject);
            EngineHost.SetField(hook, "_textNodePrefab", textNode.gameObject);
            // The toggle button sits on its own canvas under the hook, apart from the console
            // canvas it opens and closes.
            var toggleCanvas = Part<Canvas>("ToggleCanvas", hook);
            EngineHost.SetField(toggle, "_canvas", toggleCanvas);
            EngineHost.SetField(toggle, "_toggleButton", Part<Button>("Toggle", toggleCanvas));
            // Registered in the constructor, which xUnit runs for each test, so the resource
            // exists before every Boot call.
            EngineHost.RegisterResource("Hook/DebugConsole/Console", hook.gameObject);
        }

        /// <summary>
        /// Two clicks one frame apart. The 30 frames of waiting first keep the pair apart from any
        /// earlier click; the test's clicks 20 frames apart do not count as a double click.
        /// </summary>
        private static void DoubleClick(Button button)
        {
            EngineHost.RunFrames(30);
            button.onClick.Invoke();
            EngineHost.RunFrame();
            button.onClick.Invoke();
        }

        [Fact]
        public void PublishedNodesAppearUnderTheContentAndDoubleClickTogglesTheCanvas()
        {
            Boot();
            var console = this.GetManager<DebugConsole>();
            // The console canvas starts closed: the toggle is the only live button.
            var toggle = console.GetComponentInChildren<Button>();
            // These two clicks are 20 frames apart and do not count as a double click, so IsOpen
            // stays false.
            toggle.onClick.Invoke();
            EngineHost.RunFrames(20);
            toggle.onClick.Invoke();
            Assert.False(console.ConsoleAction.IsOpen.Value);
            DoubleClick(toggle);
            var canvas = console.GetComponentInChildren<Canvas>().gameObject;
            var content = console.GetComponentInChildren<DebugConsoleView>().Content.transform;
            // After the double click the first active Canvas found is the console canvas, whose
            // name was given as "Canvas" in the constructor.
            Assert.True(console.ConsoleAction.IsOpen.Value && canvas.name == "Canvas");

            var clicks = 0;
            // The button node's name combines the id and label as "b:Press Button", and the text
            // node's as "t: Text", as the order check below shows.
            var button = new ButtonEvent("b", "Press", () => clicks++);
            var text = new TextEvent("t");
            console.ConsoleAction.AddButton.Publish(button);
            console.ConsoleAction.AddText.Publish(text);
            // A second TextEvent with the id "t" adds no node; instead a warning ending in " t" is
            // logged, checked below.
            console.ConsoleAction.AddText.Publish(new TextEvent("t"));
            // A value set after publishing reaches the node's label once a frame has run.
            text.Text.Value = "hello";
            EngineHost.RunFrame();
            Assert.Equal(new[] { "b:Press Button", "t: Text" }, content.Cast<Transform>().Select(t => t.name));
            var node = content.GetChild(0);
            node.GetComponent<Button>().onClick.Invoke();
            Assert.Equal(1, clicks);
            Assert.Equal("Press", node.GetComponentInChildren<Text>().text);
            Assert.Equal("hello", content.GetChild(1).GetComponentInChildren<Text>().text);
            Assert.Contains(EngineHost.Logs, l => l.Type == LogType.Warning && l.Message.EndsWith(" t"));

            // Hiding deactivates the node at once, with no frame run in between.
            button.IsHide.Value = true;
            Assert.False(node.gameObject.activeSelf);
            // Disposing the text event removes its node after a frame, so only the button node is
            // left under the content.
            text.Dispose();
            EngineHost.RunFrame();
            Assert.Equal(new[] { node }, content.Cast<Transform>());
            DoubleClick(toggle);
            // The second double click sets IsOpen back to false and deactivates the same canvas
            // object.
            Assert.False(console.ConsoleAction.IsOpen.Value || canvas.activeSelf);
            Assert.Empty(Errors());
        }

        [Fact]
        public void AnEventSystemIsMadeBeforeEachSceneMove()
        {
            Boot();
            var console = this.GetManager<DebugConsole>();
            // Each move uses the same navigator taken from SceneFlow.
            var navigate = this.GetManager<SceneFlow>().NavigationService.Navigator.MoveNavigate;
            foreach (var scene in new[] { "Game", "Title" })
            {
                // No EventSystem exists at the start of either pass, so the one made for the
                // previous move is gone once that move has finished.
                Assert.Null(Object.FindObjectOfType<EventSystem>());
                navigate.NavigateAsyncAsObservable(scene, null).Subscribe();
                // Right after the navigation is subscribed, with no frame run, the console's
                // DefaultEventSystem already carries an EventSystem and a StandaloneInputModule
                // exists.
                Assert.NotNull(console.DefaultEventSystem.GetComponent<EventSystem>());
                Assert.NotNull(Object.FindObjectOfType<StandaloneInputModule>());
                // Five frames let the move finish before the active scene is checked.
                EngineHost.RunFrames(5);
                Assert.Equal(scene, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            }
        }

        [Fact]
        public void ANonDebugBuildDestroysTheHooks()
        {
            // Set before Boot so the console sees a non-debug build from the start; it then ends
            // up with no child objects at all.
            EngineHost.IsDebugBuild = false;
            Boot();

            Assert.Equal(0, this.GetManager<DebugConsole>().transform.childCount);
        }
    }
}
