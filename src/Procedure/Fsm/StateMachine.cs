/*
 * Holds the current state. On a change it ends the old state before starting the new one, and
 * Update forwards to whichever state is current.
 */
namespace AlriLin.Procedure.Fsm
{
    public class StateMachine<T>
    {
        public StateMachine()
        {
            CurrentState = null;
        }

        public State<T> CurrentState { get; private set; }

        public void ChangeState(State<T> state)
        {
            CurrentState?.OnEnd();

            CurrentState = state;

            // state must not be null here, although CurrentState itself starts as null.
            CurrentState.OnStart();
        }

        public void Update()
        {
            CurrentState?.OnUpdate();
        }
    }
}
