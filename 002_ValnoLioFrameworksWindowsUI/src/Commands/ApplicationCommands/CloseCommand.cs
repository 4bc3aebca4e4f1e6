/*
 * Forwards a close request to the currently active MDI child form, if one exists, by calling its
 * CloseCommandExecuted handler.
 */
namespace ValnoLio.Frameworks.WindowsUI.Commands.ApplicationCommands
{
    /// <summary>
    /// 关闭命令
    /// </summary>
    public class CloseCommand : FormCommandBase
    {
        /// <summary>
        /// Execu
        /// </summary>
        public override void Execute()
        {
            if (this.CurrentMdiForm != null)
            {
                this.CurrentMdiForm.CloseCommandExecuted();
            }
        }
    }
}
