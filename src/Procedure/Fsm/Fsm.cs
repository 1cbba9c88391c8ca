/*
 * Base for state machines driven by an enum. A derived class fills StateList so that each enum
 * value's integer equals the index of its state. ChangeState, IsCurrentState and Update all
 * forward to one StateMachine.
 */
#pragma warning disable S4464
using System;
using System.Collections.Generic;

namespace AlriLin.Procedure.Fsm
{
    public abstract class Fsm<TStateOwner, TEnum>
        where TStateOwner : class
        where TEnum : IConvertible
    {
        public List<State<TStateOwner>> StateList = new List<State<TStateOwner>>();

        protected StateMachine<TStateOwner> StateMachine = new StateMachine<TStateOwner>();

        protected Fsm()
        {
        }

        public virtual void ChangeState(TEnum state)
        {
            if (StateMachine == null)
            {
                return;
            }

            // The enum is turned into an index with ToInt32; a value of 2 selects StateList[2],
            // and a value beyond the list's end throws ArgumentOutOfRangeException.
            StateMachine.ChangeState(StateList[state.ToInt32(null)]);
        }

        public virtual bool IsCurrentState(TEnum state)
        {
            if (StateMachine == null)
            {
                return false;
            }

            return StateMachine.CurrentState == StateList[state.ToInt32(null)];
        }

        public virtual void Update()
        {
            if (StateMachine == null)
            {
                return;
            }

            StateMachine.Update();
        }
    }
}
