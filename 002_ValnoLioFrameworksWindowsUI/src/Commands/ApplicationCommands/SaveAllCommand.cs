/*
 * Forwards save-all to ParentForm's SaveAllCommandExecuted, doing nothing when ParentForm is null.
 */
namespace ValnoLio.Frameworks.WindowsUI.Commands.ApplicationCommands
{
    public class SaveAllCommand : FormCommandBase
    {
        public override void Execute()
        {
            if (this.ParentForm != null)
            {
                this.ParentForm.SaveAllCommandExecuted();
            }
        }
    }
}
