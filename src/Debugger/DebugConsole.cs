/*
 * Debug console manager, bound through the Container by a runtime-initialize method at start-up.
 * While installing bindings it fetches the SceneFlow manager. On every MovedBefore event of that
 * manager's navigation service, it makes sure an EventSystem and a StandaloneInputModule exist,
 * adding only the parts that are missing. It also holds the ConsoleAction that the hooks and UI
 * actions use to add buttons and texts and to open or close the console.
 */
using AlriLin.DI;
using AlriLin.Procedure.Scene;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;

namespace AlriLin.Debugger
{
    public class DebugConsole : BaseManager
    {
        [RuntimeInitializeOnLoadMethod]
        private static void Initialize()
        {
            Container.BindToManager<DebugConsole>();
        }

        protected override void InstallBindings(ModuleInject inject)
        {
            base.InstallBindings(inject);

            var sceneFlow = this.GetManager<SceneFlow>();
            sceneFlow.NavigationService.MovedBefore.AsObservable
                .Subscribe(argument =>
                {
                    CreateEventSystem();
                });
        }

        private void CreateEventSystem()
        {
            var eventSystem = FindObjectOfType<EventSystem>();
            var existEvent = eventSystem != null;
            var existInputModule = FindObjectOfType<StandaloneInputModule>() != null;
            // Nothing is added when both are already present in the loaded scenes.
            if (existEvent && existInputModule) return;

            // The input module goes beside an existing event system, since it requires one on its object.
            DefaultEventSystem = existEvent ? eventSystem.gameObject : new GameObject {name = "EventSystem"};
            if (!existEvent)
            {
                DefaultEventSystem.AddComponent<EventSystem>();
            }

            if (!existInputModule)
            {
                DefaultEventSystem.AddComponent<StandaloneInputModule>();
            }
        }

        public GameObject DefaultEventSystem;
        public DebugConsoleAction ConsoleAction = new DebugConsoleAction();
    }
}
