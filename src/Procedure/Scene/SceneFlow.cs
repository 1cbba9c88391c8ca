/*
 * Manager that owns a NavigationService, exposes it through two interfaces, and on Start triggers
 * a reload-style navigation of the active scene with the loading sequence enabled.
 */
using AlriLin.DI;
using System;
using UniRx;
using UnityEngine;

namespace AlriLin.Procedure.Scene
{

    public class SceneFlow : BaseManager, ISceneFlow, IPropertySceneFlow
    {
        #region 

        private readonly NavigationService _navigationService = new NavigationService();

        public SceneFlow() { }

        public INavigationService NavigationService => _navigationService;
        public IPropertyNavigationService PropertyNavigationService => _navigationService;

        #endregion

        protected override void InstallBindings(ModuleInject inject)
        {
            base.InstallBindings(inject);

            // Empty handlers subscribe to the error notifications and are tied to this manager's
            // lifetime; Repeat resubscribes the loading one whenever its source completes.
            NavigationService.InitializeSequence.OnError.AsObservable.Subscribe(exception => { }).AddTo(this);
            NavigationService.SceneLoadingSequence.OnError.AsObservable.Repeat().Subscribe(exception => { }).AddTo(this);
        }

        void Start()
        {
            NavigationService.Navigator.NoDiscardReloadNavigate.AsyncAsObservable(string.Empty, true, true).Subscribe();
        }

    }

}
