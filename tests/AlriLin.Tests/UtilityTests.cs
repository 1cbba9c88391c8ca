/*
 * Exercises the utility helpers against EngineHost: the Android back key, camera clamping and
 * aspect fitting, Commander and BoolSwitch, the automatic singleton, the automatic delete manager,
 * attribute lookup and DebugRuntime logging. Frame-driven behaviour is stepped with
 * EngineHost.RunFrame or RunFrames, and error output is read through World's Errors.
 */
using System;
using System.Linq;
using AlriLin.Utilities;
using AlriLin.Utilities.Android;
using AlriLin.Utilities.Attribute;
using AlriLin.Utilities.Cameras;
using AlriLin.Utilities.Debugging;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace AlriLin.Tests
{
    public class UtilityTests : World
    {
        private class Single : AutomaticallySingletonMonoBehaviour<Single>
        {
        }

        // Reads Instance from its Awake, before the Single placed after it on the same object has woken.
        private class EarlyReader : MonoBehaviour
        {
            /// <summary>
            /// Holds what Instance returned during EarlyReader's Awake.
            /// </summary>
            internal Single Seen;

            private void Awake()
            {
                Seen = Single.Instance;
            }
        }

        [Dependent(typeof(Single))]
        private class Dependent
        {
        }

        [Fact]
        public void BackKeyEmitsOnEscapeOnlyOnAndroidWhileEnabled()
        {
            var count = 0;
            using (BackKeyHelper.BackKeyAsObservable().Subscribe(_ => count++))
            {
                // Of the three cases (Linux player enabled, Android disabled, Android enabled),
                // only the last is expected to count, so the total must be 1.
                foreach (var (platform, enabled) in new[] { (RuntimePlatform.LinuxPlayer, true), (RuntimePlatform.Android, false), (RuntimePlatform.Android, true) })
                {
                    EngineHost.Platform = platform;
                    BackKeyHelper.Enabled.Value = enabled;
                    EngineHost.KeysDown.Add(KeyCode.Escape);
                    EngineHost.RunFrames(2);
                }
            }

            Assert.Equal(1, count);
        }

        [Fact]
        public void CamerasAreFittedAndKeptInTheArea()
        {
            var area = new Area();
            var eye = new GameObject("eye").transform;
            eye.position = new Vector3(10f, -20f, -10f);
            area.ModifyCameraInRange(eye, 8f);
            // Both x and y are pulled in, while z stays at -10.
            Assert.Equal(new Vector3(4.5f, -8f, -10f), eye.position);

            // A screen twice as wide for its height as the 750 x 1334 design halves the size.
            EngineHost.ScreenWidth = 1500;
            EngineHost.ScreenHeight = 1334;
            var camera = new GameObject("MainCamera").AddComponent<Camera>();
            camera.orthographicSize = 16f;
            camera.gameObject.AddComponent<AspectFit>();
            Assert.Equal(8f, camera.orthographicSize, 4);
            Assert.Equal(-4f, camera.transform.position.y, 4);
            // AspectFit is expected to add a Physics2DRaycaster to the camera.
            var raycaster = camera.GetComponent<Physics2DRaycaster>();
            // The default event mask has every bit set except bit 2.
            Assert.Equal(~(1 << 2), raycaster.eventMask.value);
            // ChangeMask replaces the whole mask rather than adding bits to it.
            camera.GetComponent<Physics2DRaycasterSettings>().ChangeMask(1 << 5);
            Assert.Equal(1 << 5, raycaster.eventMask.value);
        }

        [Fact]
        public void CommanderCompletesOnceAndBoolSwitchFallsBack()
        {
            var commander = new Commander();
            var values = 0;
            var completed = 0;
            // Done gives this subscriber one value and one completion.
            commander.Subscribe(_ => values++, () => completed++);
            Assert.False(commander.IsCompleted.Value);
            commander.Done();
            // The second Done is expected to emit nothing more.
            commander.Done();
            // A subscriber that arrives after completion still gets one value and the completion,
            // which brings both counts to 2.
            commander.Subscribe(_ => values++, () => completed++);
            Assert.Equal((2, 2), (values, completed));
            Assert.True(commander.IsCompleted.Value);

            // The first read returns the first argument, and every later read returns the second.
            var flag = new BoolSwitch(true, false);
            Assert.Equal(new[] { true, false, false }, new[] { flag.Value, flag.Value, flag.Value });
        }

        [Fact]
        public void SingletonIsFoundOrMadeAndASecondOneIsDestroyed()
        {
            var placed = new GameObject("first");
            // The object is kept inactive so that both components wake together on SetActive, in
            // the order added, with EarlyReader first; Seen equal to first shows that Instance
            // finds the component already placed instead of making a new one.
            placed.SetActive(false);
            var reader = placed.AddComponent<EarlyReader>();
            var first = placed.AddComponent<Single>();
            placed.SetActive(true);
            Assert.Same(first, reader.Seen);
            // Uses Unity's overloaded equality, which reports destroyed objects as null.
            Assert.False(first == null);
            Assert.Same(first, Single.Instance);
            Assert.Empty(Errors());
            var second = new GameObject("second").AddComponent<Single>();
            EngineHost.RunFrame();
            // After one frame the duplicate is destroyed, and the single error it raises names the
            // first object.
            Assert.True(second == null);
            Assert.Contains("first", Assert.Single(Errors()));
            UnityEngine.Object.Destroy(first.gameObject);
            EngineHost.RunFrame();
            // Once the first object is gone, Instance makes a new object with this name.
            Assert.Equal("Single (AG)", Single.Instance.name);
        }

        [Fact]
        public void AutomaticDeleteManagerDeletesWhatWasRegistered()
        {
            var manager = new GameObject("manager").AddComponent<AutomaticDeleteManager>();
            var holder = new GameObject("holder");
            // Sets a private field by name, so registered objects are parented under holder.
            EngineHost.SetField(manager, "_automaticDelectionGameObject", holder);
            var target = new GameObject("target");
            manager.RegisterToAutomaticDeletion(target);
            Assert.Same(holder.transform, target.transform.parent);
            manager.DoDeleteAutomaticObjects();
            // Two frames are run before checking that the target has been destroyed.
            EngineHost.RunFrames(2);
            Assert.True(target == null);
        }

        [Fact]
        public void AttributesAreReadAndDebugRuntimeNamesItsCaller()
        {
            Assert.Equal(new[] { typeof(Single) }, CustomAttributer.GetAttribute<DependentAttribute>(typeof(Dependent)).DependentTypes);
            // A type that does not carry the attribute gives null.
            Assert.Null(CustomAttributer.GetAttribute<DependentAttribute>(typeof(Single)));

            DebugRuntime.LogWarning("warning");
            DebugRuntime.LogError("error");
            var caller = "Caller : " + typeof(UtilityTests) + "/" + nameof(AttributesAreReadAndDebugRuntimeNamesItsCaller);
            Assert.Equal(new[] { LogType.Warning, LogType.Error }, EngineHost.Logs.Select(l => l.Type));
            // Each message is expected to start with the lowercased log type, a newline and the
            // caller text built above.
            Assert.All(EngineHost.Logs, l => Assert.StartsWith(l.Type.ToString().ToLower() + Environment.NewLine + caller, l.Message));
        }
    }
}
