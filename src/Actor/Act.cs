/*
 * Keeps a registry of live actors: InstallBindings subscribes to the Add and Destroyed events and
 * appends or removes the published actor in the serialized list that Actors exposes directly.
 * ActorBase publishes on these events from Awake and OnDestroy, so the list follows actor
 * lifetimes.
 */
using System.Collections.Generic;
using AlriLin.DI;
using AlriLin.Event;
using UniRx;
using UnityEngine;

namespace AlriLin.Actor {
    public class Act : BaseManager {
        public enum EventEnum {
            Add,
            Destroyed
        }

        [SerializeField] private List<ActorBase> _actors = new List<ActorBase>();

        public readonly AnchorEvent<EventEnum, ActorBase> Add =
            new AnchorEvent<EventEnum, ActorBase>(EventEnum.Add);

        public readonly AnchorEvent<EventEnum, ActorBase> Destroyed =
            new AnchorEvent<EventEnum, ActorBase>(EventEnum.Destroyed);

        public List<ActorBase> Actors {
            get { return _actors; }
        }

        [RuntimeInitializeOnLoadMethod]
        static void Initialize() {
            Container.BindToManager<Act>();
        }

        protected override void InstallBindings(ModuleInject inject) {
            base.InstallBindings(inject);
            // AddTo(this) ties both subscriptions to this component, so they stop when it is
            // destroyed; Remove drops only the first matching entry.
            Add.ReceiveAsObservable.Subscribe(anchor => { _actors.Add(anchor.Argument); }).AddTo(this);
            Destroyed.ReceiveAsObservable.Subscribe(anchor => { _actors.Remove(anchor.Argument); }).AddTo(this);
        }
    }
}
