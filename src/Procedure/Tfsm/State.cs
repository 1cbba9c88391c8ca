/*
 * Keyed state machine built on Sequence: each State runs its own sequence when entered and cancels
 * that run when left. Tfsm stores states under the string form of an enum value, gates transitions
 * with CanChangeState, publishes the entered pair, and hands the end-then-start switch to
 * StateMachine. It registers with Hook.TfsmHooker on construction and removes itself on Dispose.
 */
using System;
using UniRx;

namespace AlriLin.Procedure.Tfsm
{

    public sealed class State : IDisposable
    {
        private IDisposable _disposable;

        private readonly Sequence<object, object> _sequence = new Sequence<object, object>();

        public State(bool autoStopChangeState = false)
        {
            AutoStopChangeState = autoStopChangeState;
        }

        /// <summary>
        /// When true, entering this state through Tfsm sets CanChangeState to false, which blocks
        /// further changes until it is set back to true.
        /// </summary>
        public bool AutoStopChangeState { get; private set; }

        public Sequence<object, object> Sequence => _sequence;

        /// <summary>
        /// Disposing the last run's subscription stops any stage still pending; the field is kept,
        /// so a later call disposes it again.
        /// </summary>
        public void OnEnd()
        {
            if (_disposable == null) return;

            _disposable.Dispose();
        }

        public void OnStart(object start, Func<object, object> end)
        {
            // The empty error handler swallows failures here; they are still reported through the
            // sequence's OnError and Finaly.
            _disposable = _sequence.ExecuteAsObservable(start, end).Subscribe(_ => { }, e => { });
        }

        public void Dispose()
        {
            if (_disposable == null) return;

            _disposable.Dispose();
        }

    }

    public class StateMachine
    {

        public StateMachine()
        {
            CurrentState = null;
            Key = null;
        }

        public State CurrentState { get; private set; }
        public String Key { get; private set; }

        /// <summary>
        /// The old state ends before the new one starts, even when both are the same instance, so
        /// re-entering a state restarts its sequence. The state must not be null, because OnStart
        /// is called on it.
        /// </summary>
        public void ChangeState(string key, State state, object start, Func<object, object> end)
        {
            CurrentState?.OnEnd();
            CurrentState = state;

            Key = key;

            CurrentState.OnStart(start, end);
        }

    }

    public sealed class Tfsm : IDisposable
    { 
        /// <summary>
        /// Keys are enum.ToString(), so same-named members of different enum types share one slot.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, State> _states = new System.Collections.Generic.Dictionary<string, State>();

        private readonly StateMachine _stateMachine = new StateMachine();

        public bool CanChangeState { get; set; } = true;

        public Tfsm(string tfsmName)
        {
            Hook.TfsmHooker.Create(tfsmName, this);
        }

        private readonly UniRx.ReactiveProperty<Tuple<Enum, State>> _currentState = new UniRx.ReactiveProperty<Tuple<Enum, State>>();
        public UniRx.IReadOnlyReactiveProperty<Tuple<Enum, State>> CurrentState => _currentState;



        /// <summary>
        /// Ignored while CanChangeState is false, and an unknown key only logs an error. The new
        /// pair is published before the state's sequence starts.
        /// </summary>
        public void ChangeState(Enum state, object start, Func<object, object> end)
        {
            if (CanChangeState == false) return;

            var key = state.ToString();

            if (_states.ContainsKey(key) == false)
            {
                UnityEngine.Debug.LogError(string.Format("no contains key : {0}", key));

                return;
            }

            _currentState.Value = new Tuple<Enum, State>(state, _states[key]);

            _stateMachine.ChangeState(key, _states[key], start, end);

            if (_states[key].AutoStopChangeState == true)
                CanChangeState = false;
        }

        /// <summary>
        /// Compares by name only, and returns false once the state has been removed, even if the
        /// machine is still in it.
        /// </summary>
        public bool IsCurrentState(Enum state)
        {
            var key = state.ToString();

            if ((_stateMachine == null) ||
                (_states.ContainsKey(key) == false))
                return false;

            return (_stateMachine.Key == key);
        }

        /// <summary>
        /// Duplicate keys are ignored, so the first state added under a name stays.
        /// </summary>
        public void AddState(Enum @enum, State state)
        {
            var key = @enum.ToString();

            if (_states.ContainsKey(key) == true)
                return;

            _states.Add(key, state);
        }

        public void RemoveState(Enum @enum)
        {
            var key = @enum.ToString();

            if (_states.ContainsKey(key) == false)
                return;

            _states.Remove(key);
        }

        

        public void Dispose()
        {
            Hook.TfsmHooker.Remove(this);

            foreach (var v in _states.Values) 
            {
                v.Dispose();
            }
        }

    }

}
