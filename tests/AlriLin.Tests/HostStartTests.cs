/*
 * Boots the host for 60 frames and checks the root object holding each listed manager. It also
 * checks the scene state that SceneFlow's Start leaves, that no errors were logged, and the frame
 * count reached.
 */
using System.Linq;
using AlriLin.DI;
using AlriLin.Procedure.Scene;
using UnityEngine;
using Xunit;

namespace AlriLin.Tests
{
    public class HostStartTests : World
    {
        [Fact]
        public void BootStartsEveryManagerUnderTheRoot()
        {
            Boot(60);

            var root = Container.GetRootObject();
            // The root and each manager under it carry the " (AG)" suffix on their names.
            Assert.Equal("DontDestroyedManager (AG)", root.name);
            var names = root.transform.Cast<Transform>().Select(t => t.name).ToArray();
            foreach (var manager in new[] { "Act", "DebugConsole", "SceneFlow", "SoundSetting", "Sound" })
            {
                Assert.Contains($"{manager} (AG)", names);
            }
            // SceneFlow's Start reloaded the active scene with an anonymous scene before it.
            Assert.Equal("Assets/Scenes/Title.unity", NavigationArgument.LatestScene);
            Assert.Equal(string.Empty, NavigationArgument.OldScene);
            Assert.Empty(Errors());
            // Boot(60) ran at least 60 frames.
            Assert.True(Time.frameCount >= 60);
        }
    }
}
