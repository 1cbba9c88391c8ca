/*
 * Base component that gives each actor a lazily created id and reports its lifetime to Act. Awake
 * runs the OverWriteInformation hook and then publishes on Act.Add, and OnDestroy publishes on
 * Act.Destroyed, so overrides must call the base method to stay registered.
 */
using System;
using AlriLin.DI;
using AlriLin.Utilities.Attribute;
using UnityEngine;

namespace AlriLin.Actor {
    ///  basis of the actor.
    [Serializable]
    public abstract class ActorBase : MonoBehaviour {
        [ReadOnlyField] [ SerializeField] string _generationId;

        [SerializeField] protected Operator.CommonInformation Information = new Operator.CommonInformation();

        public string GenerationId {
            // A null or empty id is replaced on first read by a fresh GUID string with its dashes
            // removed (32 hex digits), and that value is kept for later reads.
            get { return string.IsNullOrEmpty(_generationId) ? _generationId = GenerateGuid() : _generationId; }
            set { _generationId = value; }
        }

        static string GenerateGuid() {
            return Guid.NewGuid().ToString().Replace("-", string.Empty);
        }

        public Operator.CommonInformation CommonInformation {
            set { Information = value; }
            get { return Information; }
        }

        protected virtual void Awake() {
            OverWriteInformation();
            this.GetManager<Act>().Add.Publish(this);
        }

        protected virtual void OnDestroy () {
            this.GetManager<Act>().Destroyed.Publish(this);
        }

        protected virtual void OverWriteInformation() {
        }
    }
}
