/*
 * Keeps its GameObject alive through the unload of the currently active scene and destroys it on a
 * later unload. The first unload whose scene equals the active scene only raises _isNextScene.
 * Every unload event after that triggers destruction. Dispose only unsubscribes and leaves the
 * component attached.
 */
using System;
using AlriLin.Utilities.Extends;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AlriLin.DI.LifeCycle
{
    /// <summary>
    /// シーンが遷移されるまで存続する
    /// </summary>
    [DisallowMultipleComponent]
    public class LiveNextActiveScene : MonoBehaviour,
        IDisposable
    {
        /// <summary>
        /// ActiveSceneの子オブジェクトの場合、最低2回はアンロードイベントが呼ばれるので、立つフラグ
        /// </summary>
        private bool _isNextScene;

        void Start()
        {
            SceneManager.sceneUnloaded += SceneManagerOnSceneUnloaded;
            this.AddTo(this);
        }

        void SceneManagerOnSceneUnloaded(Scene arg0)
        {
            //シーンが遷移済みなら削除
            if (_isNextScene)
            {
                this.DestroyWithInactive(gameObject);
            }
            else
            {
                //ActiveSceneをアンロードした時点でフラグを立てる
                if (SceneManager.GetActiveScene().Equals(arg0))
                {
                    _isNextScene = true;
                }
            }
        }

        public void Dispose()
        {
            SceneManager.sceneUnloaded -= SceneManagerOnSceneUnloaded;
        }
    }
}
