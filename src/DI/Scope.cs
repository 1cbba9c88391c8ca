/*
 * Sets the lifetime of a manager's GameObject. The two Live methods attach a lifecycle component
 * to it and return that component as IDisposable, so disposing it detaches the scene rule.
 * DontDestroy instead moves the manager under the container's root object.
 */
using System;
using AlriLin.DI.LifeCycle;
using AlriLin.Utilities.Extends;
using UnityEngine;

namespace AlriLin.DI
{
    /// <summary>
    /// プレハブ化されたクラスの寿命設定
    /// </summary>
    public class Scope
    {
        private readonly BaseManager _baseManager;

        public Scope(BaseManager baseManager)
        {
            _baseManager = baseManager;
        }

        /// <summary>
        /// シーンがロードされるまで存在する
        /// </summary>
        /// <returns></returns>
        public IDisposable LiveNextActiveScene()
        {
            return _baseManager.gameObject.AddDisallowMultipleComponent<LiveNextActiveScene>();
        }

        /// <summary>
        /// シーンが削除されたら存在しない
        /// </summary>
        /// <returns></returns>
        public IDisposable LiveActiveScene()
        {
            return _baseManager.gameObject.AddDisallowMultipleComponent<LiveActiveScene>();
        }              

        /// <summary>
        /// シーンに依存せず常駐
        /// </summary>
        public void DontDestroy()
        {
            _baseManager.transform.parent = Container.GetRootObject().transform;
        }
    }
}
