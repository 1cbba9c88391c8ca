/*
 * Base class for the test classes. The constructor resets EngineHost and sets up the program with
 * a fresh temporary data folder, and Dispose resets the host again and deletes that folder. The
 * assembly attribute turns off parallel test runs, since the tests share EngineHost's static
 * state.
 */
using System;
using System.IO;
using System.Linq;
using AlriLin.DI;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlriLin.Tests
{
    /// <summary>
    /// Each test starts from the host's reset; Boot plays the game's start as the example does.
    /// </summary>
    public abstract class World : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance gives every test its own folder.
        /// </summary>
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "AlriLinTests", Guid.NewGuid().ToString("N"));

        protected World()
        {
            EngineHost.Reset();
            Program.Setup(DataPath);
        }

        protected static void Boot(int frames = 3)
        {
            EngineHost.Boot(typeof(BaseManager).Assembly);
            EngineHost.RunFrames(frames);
        }

        protected static string[] Errors()
        {
            // Anything other than Log and Warning counts as an error, including errors, asserts
            // and exceptions.
            return EngineHost.Logs.Where(l => l.Type != LogType.Log && l.Type != LogType.Warning).Select(l => l.Message).ToArray();
        }

        public void Dispose()
        {
            EngineHost.Reset();
            Directory.Delete(DataPath, true);
        }
    }
}
