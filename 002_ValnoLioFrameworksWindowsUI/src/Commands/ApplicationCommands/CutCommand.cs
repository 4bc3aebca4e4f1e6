/*
 * Forwards a cut request to the currently active MDI child form, if any; the child's
 * CutCommandExecuted performs the actual cut.
 */
namespace ValnoLio.Frameworks.WindowsUI.Commands.ApplicationCommands
{
    /// <summary>
    /// 剪切命令
    /// </summary>
    public class CutCommand : FormCommandBase
    {
        /// <summary>
        /// Execu
        /// </summary>
        public override void Execute()
        {
            if (this.CurrentMdiForm != null)
            {
                this.CurrentMdiForm.CutCommandExecuted();
            }
        }
    }
}
