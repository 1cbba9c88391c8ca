/*
 * Abstract actor for objects handled in the editor. It adds editing permission flags, an area, and
 * a Sleepiness flag whose reactive IsAwake value is set to true by WakeUp and false by Sleep;
 * subclasses implement Play and Edit.
 */
using System;
using AlriLin.DI;
using AlriLin.Utilities.Attribute;
using UniRx;
using UnityEngine;
using Object = UnityEngine.Object;

namespace AlriLin.Actor.Editable {
    /// This class abstracts a GameObject that handles the behavior of an object in the editor.
    [Serializable]
    public abstract class EditableActor : ActorBase, IEditableActor {
        public Operator.Editable Editable;
        public abstract IArea Area { get; protected set; }

        public Sleepiness Sleepiness = new Sleepiness();

        public abstract void Play();
        public abstract void Edit();
    }

    public class Sleepiness {
        /// <summary>
        /// IsAwake starts false, and subscribers are told only of actual changes.
        /// </summary>
        public BoolReactiveProperty IsAwake { get; private set; } = new BoolReactiveProperty();

        public void WakeUp() {
            IsAwake.Value = true;
        }

        public void Sleep() {
            IsAwake.Value = false;
        }
    }
}
