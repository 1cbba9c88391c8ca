/*
 * Wraps a pair of delegates as an ICommand: Execute runs the first and Unexecute runs the second.
 * A null delegate makes the matching call return without doing anything.
 */
using System;

namespace AlriLin.Procedure.Command
{
    public class SimpleCommand : ICommand
    {
        private readonly Action _execute;

        private readonly Action _unexecute;

        /// <summary>
        /// unexecute may be left out for commands with no undo; Unexecute then does nothing.
        /// </summary>
        public SimpleCommand(Action execute, Action unexecute = null)
        {
            _execute = execute;
            _unexecute = unexecute;
        }

        public void Execute()
        {
            if (_execute == null)
            {
                return;
            }

            _execute();
        }

        public void Unexecute()
        {
            if (_unexecute == null)
            {
                return;
            }

            _unexecute();
        }
    }
}
