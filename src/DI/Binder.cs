using UnityEngine;

namespace AlriLin.DI
{
    public class Binder
    {
        private const string DontDestroyedManagerName = "DontDestroyedManager";
        private static GameObject _rootDontDestroyedGameObject;

        public GameObject AutomaticFetchDontDestroyRootObject()
        {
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

        public TModuler AutomaticFetchOfModule<TModuler>(BaseManager manager) where TModuler : Component
        {
            TModuler moduler = manager.GetComponent<TModuler>();
            moduler = moduler ? moduler : manager.GetComponentInChildren<TModuler>();
            return moduler ? moduler : AddModule<TModuler>(manager.gameObject);
        }

        public TManager FetchOfManager<TManager>() where TManager : BaseManager
        {
            var manager = AutomaticFetchDontDestroyRootObject().GetComponent<TManager>();
            return manager ? manager : AutomaticFetchDontDestroyRootObject().GetComponentInChildren<TManager>();
        }

        public TModuler FetchOfModule<TModuler>(BaseManager manager) where TModuler : Component
        {
            TModuler moduler = manager.GetComponent<TModuler>();
            return moduler ? moduler : manager.GetComponentInChildren<TModuler>();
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
