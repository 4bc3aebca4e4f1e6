/*
 * Forwards the New command to CurrentMdiForm's NewCommandExecuted; when CurrentMdiForm is null,
 * Execute does nothing.
 */
using System.Windows.Forms;

namespace ValnoLio.Frameworks.WindowsUI.Commands.ApplicationCommands
{
    public class NewCommand : FormCommandBase
    {
        public override void Execute()
        {
            if (this.CurrentMdiForm != null)
            {
                this.CurrentMdiForm.NewCommandExecuted();
            }
        }
    }
}
