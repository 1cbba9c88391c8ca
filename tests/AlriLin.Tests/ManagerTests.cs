/*
 * Tests of the DI container. GetManager makes a single manager under the root object and
 * instantiates the hook prefab registered for it. Each Hooker then gets the manager's HookPresent
 * object in loading order, and one with CanLoading false is not called. A Database subclass
 * resolves to its Instance. Modules are found or added under a manager, and deleting a manager or
 * module that is absent ends in MissingDeleteException.
 */
using System;
using System.Collections.Generic;
using AlriLin.DI;
using AlriLin.Hook;
using AlriLin.Semantic;
using UniRx;
using UnityEngine;
using Xunit;

namespace AlriLin.Tests
{
    public class ManagerTests : World
    {
        private class Probe : BaseManager
        {
            public readonly List<string> Calls = new List<string>();

            /// <summary>
            /// Every Step receives this list as present, so the calls land where the test can read
            /// them.
            /// </summary>
            protected override object HookPresent() => Calls;
        }

        private class Step : Hooker
        {
            /// <summary>
            /// Appends the hooker's object name and whether the manager passed in is the Probe.
            /// </summary>
            public override void Hook(object present, object manager) => ((List<string>)present).Add(name + " " + (manager is Probe));
        }

        private class Module : MonoBehaviour
        {
        }

        private class Store : Database<Store>
        {
        }

        private static void AddStep(GameObject go, int order, bool canLoading = true)
        {
            var step = go.AddComponent<Step>();
            // The loading order is private and set by reflection.
            EngineHost.SetField(step, "_loadingOrder", order);
            step.CanLoading = canLoading;
        }

        [Fact]
        public void GetManagerMakesOneManagerAndRunsItsHookPrefabInLoadingOrder()
        {
            var hook = EngineHost.CreatePrefab("Steps");
            var child = EngineHost.CreatePrefab("First");
            child.transform.SetParent(hook.transform);
            // Order 2 and order 0 on the root, order 1 on the child. The call list comes out as
            // order 1 then order 2, and the order 0 step with CanLoading false adds nothing.
            AddStep(hook, 2);
            AddStep(hook, 0, false);
            AddStep(child, 1);
            EngineHost.RegisterResource("Hook/Probe/Steps", hook);

            var probe = this.GetManager<Probe>();
            EngineHost.RunFrame();

            Assert.Same(probe, this.GetManager<Probe>());
            Assert.Same(Container.GetRootObject().transform, probe.transform.parent);
            // The root's step reports the name "StepsHooker", the name the instance carries, not
            // the prefab's "Steps".
            Assert.Equal(new[] { "First True", "StepsHooker True" }, probe.Calls);
            var instance = probe.transform.GetChild(0);
            // Of the two Steps the root prefab had, exactly one remains on the instance's own
            // object.
            Assert.Single(instance.GetComponentsInChildren<Step>(), s => s.gameObject == instance.gameObject);
            Assert.Same(Store.Instance, this.GetManager<Store>());
        }

        [Fact]
        public void ModulesAreFoundOrAddedAndDeletingWhatIsAbsentErrors()
        {
            var probe = this.GetManager<Probe>();
            // The first bind adds the module as a child of the manager; the second finds and
            // returns that same module.
            var module = Container.BindToModule<Module>(probe);
            Assert.Same(module, Container.BindToModule<Module>(probe));
            Assert.Same(probe.transform, module.transform.parent);

            var log = new List<string>();
            // Records "deleted" for each value, or the exception's type name for a failure.
            void Delete(IObservable<Unit> deletion) => deletion.Subscribe(_ => log.Add("deleted"), e => log.Add(e.GetType().Name));
            // Unity destroys objects at the end of the frame, so each deletion is checked after
            // RunFrame.
            Delete(Container.DeleteModule<Probe, Module>());
            EngineHost.RunFrame();
            Assert.True(module == null);
            // A module on the manager's own object goes alone.
            var own = probe.gameObject.AddComponent<Module>();
            Delete(Container.DeleteModule<Probe, Module>());
            EngineHost.RunFrame();
            Assert.True(own == null && probe != null);
            Delete(Container.DeleteModule<Probe, Module>());
            Delete(Container.DeleteManager<Probe>());
            EngineHost.RunFrame();
            Assert.True(probe == null);
            Delete(Container.DeleteManager<Probe>());
            Delete(Container.DeleteModule<Probe, Module>());

            var missing = nameof(Container.MissingDeleteException);
            // In order: the child module, the module on the manager's object, none left to delete,
            // the manager, the manager again, and a module of the deleted manager.
            Assert.Equal(new[] { "deleted", "deleted", missing, "deleted", missing, missing }, log);
        }
    }
}
