// Stand-in for Unity's runtime services (Time, Debug, Application, Input, Screen, Resources, AsyncOperation):
// each reads the deterministic state that EngineHost keeps and the host sets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Time
    {
        public static float deltaTime => EngineHost.FrameDelta;
        public static float time => EngineHost.Clock;
        /// <summary>
        /// Reads the same game clock as time; Unity's realtimeSinceStartup counts real seconds,
        /// which Time.timeScale does not scale.
        /// </summary>
        public static float realtimeSinceStartup => EngineHost.Clock;
        public static int frameCount => EngineHost.Frame;
    }

    public static class Debug
    {
        public static bool isDebugBuild => EngineHost.IsDebugBuild;

        public static void Log(object message)
        {
            EngineHost.Write(LogType.Log, message);
        }

        public static void LogWarning(object message)
        {
            EngineHost.Write(LogType.Warning, message);
        }

        public static void LogError(object message)
        {
            EngineHost.Write(LogType.Error, message);
        }

        public static void LogException(Exception exception)
        {
            EngineHost.Write(LogType.Exception, $"{exception.GetType().Name}: {exception.Message}", exception.StackTrace);
        }
    }

    public static class Application
    {
        public static string persistentDataPath => EngineHost.PersistentDataPath;
        public static RuntimePlatform platform => EngineHost.Platform;
    }

    public static class Input
    {
        public static int touchCount => EngineHost.TouchCount;
        public static Vector3 mousePosition => EngineHost.MousePosition;

        public static bool GetMouseButton(int button)
        {
            return EngineHost.MouseButtons.Contains(button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return EngineHost.MouseButtonsUp.Contains(button);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return EngineHost.KeysDown.Contains(key);
        }
    }

    public static class Screen
    {
        public static int width => EngineHost.ScreenWidth;
        public static int height => EngineHost.ScreenHeight;
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            var found = Find(path, typeof(T), false);
            return found.Count == 0 ? null : (T)found[0];
        }

        public static Object[] LoadAll(string path)
        {
            return LoadAll(path, typeof(Object));
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            return Find(path, systemTypeInstance, true).ToArray();
        }

        // A component type finds the matching component of a registered GameObject, as Unity does for prefabs.
        private static List<Object> Find(string path, Type type, bool below)
        {
            path = path.Trim('/');
            var found = new List<Object>();
            foreach (var pair in EngineHost.Assets)
            {
                var match = pair.Key == path || (below && (path.Length == 0 || pair.Key.StartsWith(path + "/")));
                if (!match || Object.IsDead(pair.Value)) continue;
                var asset = type.IsInstanceOfType(pair.Value) ? pair.Value
                    : pair.Value is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
                if (asset != null) found.Add(asset);
            }
            return found;
        }
    }

    public class AsyncOperation
    {
        private Action<AsyncOperation> _completed;
        internal Action Work;
        internal int ReadyFrame;

        public bool isDone { get; private set; }
        public float progress { get; private set; }

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone) value(this);
                else _completed += value;
            }
            remove { _completed -= value; }
        }

        internal void Complete()
        {
            Work?.Invoke();
            // progress stays 0 until this point; in Unity a scene load's progress rises while it
            // loads, reaching 0.9 before activation.
            progress = 1f;
            isDone = true;
            try
            {
                _completed?.Invoke(this);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
