/*
 * A command that Invoker runs: Execute does the work and Unexecute reverts it.
 */
namespace AlriLin.Procedure.Command
{
    public interface ICommand
    {
        void Execute();

        void Unexecute();
    }
}
