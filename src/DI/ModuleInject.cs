/*
 * Owns a CompositeDisposable that Dispose releases; the constructor stores nothing from the given
 * manager.
 */
using System;
using UniRx;
using UnityEngine;

namespace AlriLin.DI
{
    public class ModuleInject : IDisposable
    {
        private readonly CompositeDisposable _compositeDisposable = new CompositeDisposable();

        public ModuleInject(BaseManager baseManager)
        {
        }

        public void Dispose()
        {
            _compositeDisposable.Dispose();
        }
    }
}
