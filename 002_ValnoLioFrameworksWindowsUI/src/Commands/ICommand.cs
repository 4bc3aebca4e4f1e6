/*
 * Contract for commands: Execute performs the action, and Tag holds an arbitrary object.
 */
namespace ValnoLio.Frameworks.WindowsUI.Commands
{
    public interface ICommand
    {
        object Tag { get; set; }
        void Execute();
    }
}
