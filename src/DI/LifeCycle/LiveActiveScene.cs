/*
 * Component that destroys its GameObject when an unloaded scene equals the scene active at that
 * moment. Start subscribes to the global unload event, and Dispose detaches that handler and
 * removes this component.
 */
using System;
using AlriLin.Utilities.Extends;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AlriLin.DI.LifeCycle
{
    /// <summary>
    /// シーンが削除されたら破棄される
    /// </summary>
    [DisallowMultipleComponent]
    public class LiveActiveScene : MonoBehaviour,IDisposable
    {
        void Start()
        {
            SceneManager.sceneUnloaded += SceneManagerOnSceneUnloaded;
            // AddTo disposes this object, and so unsubscribes it, when the GameObject is
            // destroyed.
            this.AddTo(this);
        }

        void SceneManagerOnSceneUnloaded(Scene arg0)
        {
            if (SceneManager.GetActiveScene().Equals(arg0))
            {
                this.DestroyWithInactive(gameObject);
            }
        }

        public void Dispose()
        {
            SceneManager.sceneUnloaded -= SceneManagerOnSceneUnloaded;
            Destroy(this);
        }
    }
}
