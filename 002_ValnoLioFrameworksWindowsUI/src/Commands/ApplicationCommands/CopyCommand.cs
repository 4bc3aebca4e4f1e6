/*
 * Forwards the copy command to CurrentMdiForm's CopyCommandExecuted, doing nothing when
 * CurrentMdiForm is null.
 */
namespace ValnoLio.Frameworks.WindowsUI.Commands.ApplicationCommands
{
    public class CopyCommand : FormCommandBase
    {
        public override void Execute()
        {
            if (this.CurrentMdiForm != null)
            {
                this.CurrentMdiForm.CopyCommandExecuted();
            }
        }
    }
}
