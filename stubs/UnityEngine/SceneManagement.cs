// Stand-in for Unity's UnityEngine.SceneManagement: empty scenes named by the build list the host sets,
// loaded through AsyncOperations that finish on a later frame.
using System;
using System.IO;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    internal sealed class SceneData
    {
        public string Path;
        public string Name;
        public bool Loaded = true;
        public readonly int Handle = ++EngineHost.SceneHandles;

        public SceneData(string path)
        {
            Path = path;
            Name = System.IO.Path.GetFileNameWithoutExtension(path);
        }
    }

    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData Data;

        internal Scene(SceneData data)
        {
            Data = data;
        }

        public string name => Data?.Name;
        public string path => Data?.Path;
        public bool isLoaded => Data != null && Data.Loaded;

        public bool IsValid()
        {
            return Data != null;
        }

        public static bool operator ==(Scene lhs, Scene rhs) => ReferenceEquals(lhs.Data, rhs.Data);
        public static bool operator !=(Scene lhs, Scene rhs) => !(lhs == rhs);
        public bool Equals(Scene other) => this == other;
        public override bool Equals(object other) => other is Scene scene && this == scene;
        public override int GetHashCode() => Data?.Handle ?? 0;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene> sceneUnloaded;

        public static int sceneCountInBuildSettings => EngineHost.BuildScenes.Count;

        public static Scene GetActiveScene()
        {
            return new Scene(EngineHost.ActiveSceneData);
        }

        // Returns false when the scene is not loaded, as Unity does.
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded || !EngineHost.LoadedScenes.Contains(scene.Data)) return false;
            EngineHost.ActiveSceneData = scene.Data;
            return true;
        }

        // Matches the scene name, or the path with or without ".unity".
        public static Scene GetSceneByName(string name)
        {
            return new Scene(EngineHost.LoadedScenes.Find(s => s.Name == name || s.Path == name || s.Path == name + ".unity"));
        }

        public static Scene GetSceneByPath(string scenePath)
        {
            return new Scene(EngineHost.LoadedScenes.Find(s => s.Path == scenePath));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var path = EngineHost.BuildScenes.Find(p => p == sceneName || p == sceneName + ".unity" || Path.GetFileNameWithoutExtension(p) == sceneName);
            if (path == null)
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var operation = new AsyncOperation { ReadyFrame = EngineHost.Frame + 1 };
            operation.Work = () => Load(path, mode);
            EngineHost.Operations.Add(operation);
            return operation;
        }

        // Single: the old scenes' objects are destroyed, each old scene is unloaded (sceneUnloaded raised while
        // the old active scene is still active), then the new scene becomes active.
        private static void Load(string path, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                var old = EngineHost.LoadedScenes.ToArray();
                foreach (var go in EngineHost.Objects.ToArray())
                {
                    if (go.transform.parent == null && Array.IndexOf(old, go.SceneData) >= 0) EngineHost.DestroyNow(go);
                }
                foreach (var scene in old)
                {
                    scene.Loaded = false;
                    EngineHost.LoadedScenes.Remove(scene);
                    RaiseUnloaded(new Scene(scene));
                }
            }
            var loaded = new SceneData(path);
            EngineHost.LoadedScenes.Add(loaded);
            if (mode == LoadSceneMode.Single) EngineHost.ActiveSceneData = loaded;
        }

        private static void RaiseUnloaded(Scene scene)
        {
            if (sceneUnloaded == null) return;
            foreach (UnityAction<Scene> handler in sceneUnloaded.GetInvocationList())
            {
                try
                {
                    handler(scene);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void ClearEvents()
        {
            sceneUnloaded = null;
        }
    }

    public static class SceneUtility
    {
        public static string GetScenePathByBuildIndex(int buildIndex)
        {
            return buildIndex >= 0 && buildIndex < EngineHost.BuildScenes.Count ? EngineHost.BuildScenes[buildIndex] : string.Empty;
        }
    }
}
