/*
 * Finds managers and modules, and creates them when they are absent. Managers live on or under one
 * root object that is kept across scene loads; the root is cached in a static field and made on
 * first request. A missing manager gets a new child object of that root, named after its type.
 * Modules are looked up on the manager's object and then in its children, and a missing module
 * gets a new child object of the manager. The Fetch methods only look, while the AutomaticFetch
 * methods add whatever the look fails to find.
 */
using UnityEngine;

namespace AlriLin.DI
{
    public class Binder
    {
        private const string DontDestroyedManagerName = "DontDestroyedManager";
        private static GameObject _rootDontDestroyedGameObject;

        public GameObject AutomaticFetchDontDestroyRootObject()
        {
            // Unity's overloaded null check is also true for a destroyed object, so a root
            // destroyed elsewhere is made again and marked to survive scene loads.
            if (_rootDontDestroyedGameObject != null) return _rootDontDestroyedGameObject;
            _rootDontDestroyedGameObject = CreateRootGameObject(DontDestroyedManagerName);
            Object.DontDestroyOnLoad(_rootDontDestroyedGameObject);
            return _rootDontDestroyedGameObject;
        }

        private GameObject CreateRootGameObject(string managerTag)
        {
            return new GameObject($"{managerTag} (AG)");
        }

        public TManager AutomaticFetchOfManager<TManager>() where TManager : BaseManager
        {
            var manager = FetchOfManager<TManager>();
            return manager ? manager : AddManager<TManager>();
        }

        public TModule AutomaticFetchOfModule<TModule>(BaseManager manager) where TModule : Component
        {
            TModule module = manager.GetComponent<TModule>();
            // GetComponentInChildren also checks the manager's own object, so in effect this
            // second look adds only its descendants.
            module = module ? module : manager.GetComponentInChildren<TModule>();
            return module ? module : AddModule<TModule>(manager.gameObject);
        }

        public TManager FetchOfManager<TManager>() where TManager : BaseManager
        {
            var manager = AutomaticFetchDontDestroyRootObject().GetComponent<TManager>();
            return manager ? manager : AutomaticFetchDontDestroyRootObject().GetComponentInChildren<TManager>();
        }

        public TModule FetchOfModule<TModule>(BaseManager manager) where TModule : Component
        {
            TModule module = manager.GetComponent<TModule>();
            return module ? module : manager.GetComponentInChildren<TModule>();
        }

        private T AddManager<T>() where T : BaseManager
        {
            var manager = new GameObject($"{typeof(T).Name} (AG)");
            manager.transform.SetParent(AutomaticFetchDontDestroyRootObject().transform);
            return manager.AddComponent<T>();
        }

        private T AddModule<T>(GameObject manager) where T : Component
        {
            var module = new GameObject($"{typeof(T).Name} (AG)");
            module.transform.SetParent(manager.transform);
            return module.AddComponent<T>();
        }
    }
}
