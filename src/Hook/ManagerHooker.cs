using System;
using System.Linq;
using AlriLin.DI;
using UnityEngine;

namespace AlriLin.Hook
{
    /// <summary>
    /// Loads every GameObject asset under Resources at Hook/ followed by the manager's runtime type
    /// name. It instantiates each asset as a child of the manager and runs its Hooker components in
    /// LoadingOrder. Sorting happens per instance, so orders do not interleave across prefabs.
    /// </summary>
    internal static class ManagerHooker
    {
        public static readonly string DefaultPath = "Hook";

        public static void Instantiate<T>(T baseManager, object hook)
            where T : BaseManager
        {
            var managerName = baseManager.GetType().Name;
            // Example: a Notice manager loads from Hook/Notice.
            var path = $"{DefaultPath}/{managerName}";

            var gameObjects = Resources.LoadAll(path, typeof(GameObject));
            if (gameObjects == null)
                return;
            foreach (var gameObject in gameObjects.Cast<GameObject>().ToArray())
            {
                //インスタンス生成
                var instance = UnityEngine.Object.Instantiate(gameObject);
                instance.gameObject.transform.SetParent(baseManager.gameObject.transform);
                // A prefab named Foo yields an instance named FooHooker.
                instance.name = instance.name.Replace("(Clone)", "Hooker");
                var hookers = instance.GetComponentsInChildren<Hooker>();
                Array.Sort(hookers);
                foreach (var hooker in hookers)
                {
                    if (!hooker.CanLoading)
                    {
                        // Destroy removes only the Hooker component, at the end of the frame, and
                        // leaves its GameObject in place.
                        UnityEngine.Object.Destroy(hooker);
                        continue;
                    }
                    hooker.Hook(hook, baseManager);
                }
            }
        }
    }
}
