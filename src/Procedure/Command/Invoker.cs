/*
 * Runs the command last passed to SetCommand and pushes its Unexecute delegate onto a history
 * list. Undo pops and runs the most recent entry first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AlriLin.Procedure.Command
{
    public class Invoker
    {
        private ICommand _cmd;

        private readonly List<Action> _list = new List<Action>();

        public void SetCommand(ICommand cmd)
        {
            _cmd = cmd;
        }

        public void Do()
        {
            // SetCommand must have been called before Do.
            _cmd.Execute();
            _list.Add(_cmd.Unexecute);
        }

        public void Undo()
        {
            // LastOrDefault gives null on an empty history, so Undo with nothing recorded returns
            // at once.
            var action = _list.LastOrDefault();
            if (action == null)
            {
                return;
            }

            action();
            _list.RemoveAt(_list.Count - 1);
        }
    }
}
