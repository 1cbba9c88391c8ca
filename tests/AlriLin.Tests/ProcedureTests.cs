/*
 * Tests of the procedure tools. They cover an Invoker that undoes simple and macro commands in
 * reverse order, and Conditional states computed from bool streams. They cover an Fsm and a Tfsm
 * keyed by an enum, the Tfsm's hooker list, and a LoadProcess driving a load coroutine. They also
 * cover Sequence with its hooks, events and error path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AlriLin.Hook;
using AlriLin.Procedure;
using AlriLin.Procedure.Command;
using AlriLin.Procedure.Conditional;
using AlriLin.Procedure.Fsm;
using AlriLin.Procedure.Load;
using AlriLin.Procedure.Tfsm;
using UniRx;
using UnityEngine;
using Xunit;

namespace AlriLin.Tests
{
    public class ProcedureTests : World
    {
        /// <summary>
        /// Idle and Run pick the states in the order ModeFsm adds them; Missing gets no state in
        /// the Tfsm test.
        /// </summary>
        private enum Mode
        {
            Idle,
            Run,
            Missing
        }

        [Fact]
        public void InvokerDoesAndUndoesInReverseOrder()
        {
            var log = new List<string>();
            var invoker = new Invoker();
            // Undo with nothing done yet logs nothing, as the log shows.
            invoker.Undo();
            var macro = new MacroCommand();
            macro.Add(new SimpleCommand(() => log.Add("a"), () => log.Add("-a")));
            macro.Add(new SimpleCommand(() => log.Add("b"), () => log.Add("-b")));
            invoker.SetCommand(new SimpleCommand(() => log.Add("s"), () => log.Add("-s")));
            invoker.Do();
            invoker.SetCommand(macro);
            invoker.Do();
            invoker.Undo();
            invoker.Undo();
            // Trace: s, then the macro's a and b, then the macro undone as -b and -a, then -s. The
            // third Undo has nothing left and adds no entry.
            invoker.Undo();

            Assert.Equal(new[] { "s", "a", "b", "-b", "-a", "-s" }, log);

            // The same command done twice: each Undo takes back the most recent entry.
            var receiver = new Receiver { Count = 1 };
            var add = new SimpleCommand(() => receiver.Count += 5, () => receiver.Count -= 5);
            // Trace from 1: +5 gives 6, ×2 gives 12, +5 gives 17. Undoing then gives 17 − 5 = 12,
            // 12 / 2 = 6 and 6 − 5 = 1.
            foreach (var command in new[] { add, new SimpleCommand(() => receiver.Count *= 2, () => receiver.Count /= 2), add })
            {
                invoker.SetCommand(command);
                invoker.Do();
            }
            var counts = new List<int>();
            for (var i = 0; i < 3; i++)
            {
                invoker.Undo();
                counts.Add(receiver.Count);
            }
            Assert.Equal(new[] { 12, 6, 1 }, counts);
            // Display logs "Action!", a tab and the current count.
            receiver.Display();
            Assert.Equal("Action!\t1", EngineHost.Logs.Last().Message);
        }

        [Fact]
        public void ConditionalStateFollowsItsStreams()
        {
            var a = new BoolReactiveProperty(true);
            var b = new BoolReactiveProperty(false);
            var all = new Conditional(c => c.WhenEverythingIsTrue(new List<IObservable<bool>> { a, b }));
            var none = new Conditional(c => c.WhenEverythingIsFalse(new List<IObservable<bool>> { a, b }));
            var seen = new List<bool>();
            all.AsObservable.Subscribe(seen.Add);
            // With a true and b false, everything-true is false, and subscribing delivered that
            // false first.
            Assert.False(all.State);
            b.Value = true;
            Assert.True(all.State);
            a.Value = false;
            b.Value = false;
            Assert.True(none.State);
            // Setting b false left the state false, and it added no entry, so only changes reach
            // the stream after the first value.
            Assert.Equal(new[] { false, true, false }, seen);

            var custom = new Conditional();
            // True when exactly one stream is true: after a becomes true, a is true and b is
            // false.
            custom.WhenCustom(new List<IObservable<bool>> { a, b }, bools => bools.Count(x => x) == 1);
            a.Value = true;
            Assert.True(custom.State);
            // WhenBool on the same Conditional sets State to the function's false.
            custom.WhenBool(() => false);
            Assert.False(custom.State);
            all.Dispose();
            b.Value = true;
            // a and b are both true now, yet the disposed Conditional stays false, so it no longer
            // follows its streams.
            Assert.False(all.State);
        }

        private class Owner
        {
            public readonly List<string> Calls = new List<string>();
        }

        /// <summary>
        /// Each callback adds its phase and the state's name to the owner's list.
        /// </summary>
        private class Named : Procedure.Fsm.State<Owner>
        {
            private readonly string _name;

            public Named(Owner owner, string name) : base(owner)
            {
                _name = name;
            }

            public override void OnStart() => Owner.Calls.Add("start " + _name);
            public override void OnUpdate() => Owner.Calls.Add("update " + _name);
            public override void OnEnd() => Owner.Calls.Add("end " + _name);
        }

        private class ModeFsm : Fsm<Owner, Mode>
        {
            public ModeFsm(Owner owner)
            {
                StateList.Add(new Named(owner, "idle"));
                StateList.Add(new Named(owner, "run"));
            }
        }

        [Fact]
        public void FsmEndsTheOldStateStartsTheNewAndUpdatesTheCurrent()
        {
            var owner = new Owner();
            var fsm = new ModeFsm(owner);
            fsm.ChangeState(Mode.Idle);
            fsm.ChangeState(Mode.Run);
            fsm.Update();

            Assert.True(fsm.IsCurrentState(Mode.Run));
            Assert.False(fsm.IsCurrentState(Mode.Idle));
            // The first change only starts idle, with no state to end; the second ends idle before
            // starting run; Update calls only the current state.
            Assert.Equal(new[] { "start idle", "end idle", "start run", "update run" }, owner.Calls);
        }

        [Fact]
        public void TfsmRunsStateSequencesAndStopsWhereItIsTold()
        {
            var tfsm = new Tfsm("player");
            // Creating a Tfsm adds it with its name to TfsmHooker.List; Dispose takes it out
            // again.
            Assert.Contains(TfsmHooker.List, t => t.Item1 == tfsm && t.Item2 == "player");
            var started = new List<object>();
            var idle = new Procedure.Tfsm.State();
            // run is built with true. Once it is current, CanChangeState is false and the later
            // change to Idle starts nothing.
            var run = new Procedure.Tfsm.State(true);
            idle.Sequence.Do.Recieve(start => { started.Add(start); return Observable.ReturnUnit(); });
            run.Sequence.Do.Recieve(start => { started.Add(start); return Observable.ReturnUnit(); });
            tfsm.AddState(Mode.Idle, idle);
            tfsm.AddState(Mode.Run, run);

            // The identity selector passes the argument unchanged to the state's Do receivers, so
            // started gets "i".
            tfsm.ChangeState(Mode.Idle, "i", s => s);
            Assert.True(tfsm.IsCurrentState(Mode.Idle));
            tfsm.ChangeState(Mode.Missing, "m", s => s);
            // A key with no state logs an error naming it, and the following change to Run still
            // works.
            Assert.Contains(EngineHost.Logs, l => l.Type == LogType.Error && l.Message == "no contains key : Missing");
            tfsm.ChangeState(Mode.Run, "r", s => s);
            tfsm.ChangeState(Mode.Idle, "again", s => s);

            Assert.Equal(new object[] { "i", "r" }, started);
            Assert.True(tfsm.IsCurrentState(Mode.Run));
            Assert.False(tfsm.CanChangeState);
            tfsm.RemoveState(Mode.Run);
            // Removing the current state leaves Run no longer current.
            Assert.False(tfsm.IsCurrentState(Mode.Run));
            tfsm.Dispose();
            Assert.DoesNotContain(TfsmHooker.List, t => t.Item1 == tfsm);
        }

        private class Steps : ILoadCoroutine
        {
            /// <summary>
            /// Reports 0.5 and 1 with a frame between them.
            /// </summary>
            public IEnumerator Process(IObserver<float> progress)
            {
                progress.OnNext(0.5f);
                yield return null;
                progress.OnNext(1f);
                yield return null;
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void LoadingReportsBeginProgressAndEndUnlessStopped(bool stop)
        {
            var load = new LoadProcess();
            var events = new List<string>();
            load.OnBeginLoadAsObservable.Subscribe(_ => events.Add("begin"));
            load.OnLoadingAsObservable.Subscribe(p => events.Add(p.ToString()));
            load.OnEndAsObservable.Subscribe(_ => events.Add("end"));
            load.StartLoading(new Steps());
            if (stop)
            {
                load.StopLoading();
            }
            EngineHost.RunFrames(5);

            // StartLoading runs up to the first yield at once, so begin and 0.5 are in the list
            // even when StopLoading follows right away; after a stop neither 1 nor end ever
            // arrives.
            Assert.Equal(stop ? new[] { "begin", "0.5" } : new[] { "begin", "0.5", "1", "end" }, events);
        }

        [Fact]
        public void SequenceRunsItsHooksInOrderAndRaisesItsEvents()
        {
            // Before and Do get the int input, while After and Complete get the string that the
            // selector makes from it.
            var sequence = new Sequence<int, string>();
            var log = new List<string>();
            sequence.Before.Recieve(i => { log.Add("before " + i); return Observable.ReturnUnit(); });
            sequence.Do.Recieve(i => { log.Add("do " + i); return Observable.ReturnUnit(); });
            sequence.After.Recieve(s => { log.Add("after " + s); return Observable.ReturnUnit(); });
            sequence.DoBefore.AsObservable.Subscribe(i => log.Add("DoBefore"));
            sequence.DoAfter.AsObservable.Subscribe(s => log.Add("DoAfter"));
            sequence.Complete.AsObservable.Subscribe(s => log.Add("Complete " + s));
            sequence.Finaly.AsObservable.Subscribe(e => log.Add("Finaly " + (e == null)));
            var done = false;
            sequence.ExecuteAsObservable(1, i => "one").Subscribe(_ => { }, () => done = true);

            Assert.True(done);
            // One run with no frames: before hook, DoBefore, do hook, DoAfter, after hook with
            // "one", Complete, and Finaly with a null error.
            Assert.Equal(new[] { "before 1", "DoBefore", "do 1", "DoAfter", "after one", "Complete one", "Finaly True" }, log);
        }

        [Fact]
        public void SequenceErrorsWhenAHookFails()
        {
            var sequence = new Sequence<int, int>();
            var failure = new InvalidOperationException("hook");
            // The Do receiver fails at subscription with a fixed exception object.
            sequence.Do.Recieve(i => Observable.Create<Unit>(o => { o.OnError(failure); return Disposable.Empty; }));
            var reached = new List<string>();
            sequence.OnError.AsObservable.Subscribe(e => reached.Add("OnError"));
            sequence.Finaly.AsObservable.Subscribe(e => reached.Add("Finaly"));
            sequence.DoAfter.AsObservable.Subscribe(e => reached.Add("DoAfter"));
            Exception error = null;
            sequence.ExecuteAsObservable(1, i => i).Subscribe(_ => { }, e => error = e);

            Assert.Same(failure, error);
            // The error reaches OnError and Finaly but not DoAfter, and the run's subscriber gets
            // the very same exception object.
            Assert.Equal(new[] { "OnError", "Finaly" }, reached);
        }
    }
}
