/*
 * Provides one lazily found or created instance per component type T that persists across scene
 * loads. Instance calls Initialize, which returns early while a live instance exists; otherwise it
 * runs Awake on a component already in the scene, or creates a GameObject named after T with an
 * (AG) suffix and adds T, whose Awake claims the instance. The first Awake wins and is kept with
 * DontDestroyOnLoad; a later copy on another object removes its own component and logs an error.
 */
using System;
using UnityEngine;

namespace AlriLin.Utilities
{
    public abstract class AutomaticallySingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static bool _initialized;
        private static T _instance;

        protected AutomaticallySingletonMonoBehaviour() { }

        /// <summary>
        /// Also checking _instance means a destroyed instance, which Unity compares equal to null,
        /// starts a new search.
        /// </summary>
        private static bool IsInitialized => _initialized && _instance != null;

        public static T Instance
        {
            get
            {
                Initialize();
                return _instance;
            }
        }

        private static void Initialize()
        {
            if (IsInitialized)
            {
                return;
            }

            AutomaticallySingletonMonoBehaviour<T> findObject;

            // FindObjectOfType fails off Unity's main thread; that failure is logged and rethrown
            // as a plain Exception.
            try
            {
                findObject = FindObjectOfType<AutomaticallySingletonMonoBehaviour<T>>();
            }
            catch
            {
                var e = new Exception("AutomaticallySingletonは生成に失敗しました。メインスレッドから実行してください");
                Debug.LogException(e);
                throw e;
            }

            if (findObject == null)
            {
                var gameObject = new GameObject(string.Format("{0} (AG)", typeof(T).Name));
                gameObject.AddComponent<T>();
            }
            else
            {
                findObject.Awake();
            }
        }

        private void Awake()
        {
            if (_instance == null)
            {
                _instance = gameObject.GetComponent<T>();
                _initialized = true;
                DontDestroyOnLoad(gameObject);
            }
            else if (_instance != this)
            {
                Destroy(this);
                Debug.LogError(
                    typeof(T) +
                    " は既に他のGameObjectにアタッチされているため、コンポーネントを破棄しました." +
                    " アタッチされているGameObjectは " + Instance.gameObject.name + " です."
                );
            }
        }
    }
}
