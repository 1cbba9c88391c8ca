/*
 * Groups commands into a single ICommand. Execute runs them in the order they were added, and
 * Unexecute reverts them in reverse order.
 */
using System.Collections.Generic;
using System.Linq;

namespace AlriLin.Procedure.Command
{
    public class MacroCommand : ICommand
    {
        private readonly List<ICommand> _cmds = new List<ICommand>();

        public void Add(ICommand cmd)
        {
            _cmds.Add(cmd);
        }

        public void Remove(ICommand cmd)
        {
            _cmds.Remove(cmd);
        }

        public void Execute()
        {
            _cmds.ForEach(action => action.Execute());
        }

        public void Unexecute()
        {
            // AsEnumerable selects LINQ Reverse, which yields a reversed copy and leaves _cmds in
            // order; with [A,B,C], undo calls C, then B, then A.
            _cmds.AsEnumerable().Reverse().ToList().ForEach(action => action.Unexecute());
        }
    }
}
