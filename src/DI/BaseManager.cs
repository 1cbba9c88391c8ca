/*
 * Fixes the start-up order every manager follows in Awake. It creates its inject and scope
 * helpers, makes sure the shared root object exists, and lets the subclass install bindings and
 * set up its life cycle. It then passes HookPresent's object to ManagerHooker and finally calls
 * Hooked. Subclasses override only the steps they need.
 */
using AlriLin.Hook;
using UniRx;
using UnityEngine;

namespace AlriLin.DI
{
    public abstract class BaseManager : MonoBehaviour
    {
        private ModuleInject _inject;
        private Scope _scope;

        private void Awake()
        {
            _inject = new ModuleInject(this);
            _scope = new Scope(this);

            _inject.AddTo(this);

            Container.BindToManager<BaseManager>();

            InstallBindings(_inject);
            SetupLifeCycle(_scope);

            ManagerHooker.Instantiate(this, HookPresent());
            Hooked();
        }

        /// <summary>
        /// DIのバインドを行う
        /// </summary>
        /// <param name="inject"></param>
        protected virtual void InstallBindings(ModuleInject inject)
        {
        }

        protected virtual void SetupLifeCycle(Scope scope)
        {
        }

        protected virtual object HookPresent()
        {
            return this;
        }

        protected virtual void Hooked()
        {
        }
    }
}
