/*
 * Base for a single state that keeps its owner and provides empty start, update and end hooks to
 * override.
 */
namespace AlriLin.Procedure.Fsm
{
    public abstract class State<T>
    {
        protected State(T owner)
        {
            Owner = owner;
        }

        protected T Owner;

        public virtual void OnStart()
        {
        }

        public virtual void OnUpdate()
        {
        }

        public virtual void OnEnd()
        {
        }
    }
}
