/*
 * Logs the user out by revoking authorization in the shared security service, then has the parent
 * form refresh its status to match.
 */
using ValnoLio.Frameworks.Permissions;

namespace ValnoLio.Frameworks.WindowsUI.Commands.Security
{
    /// <summary>
    /// 退出登录命令
    /// </summary>
    public class LogoutCommand:FormCommand
    {
        /// <summary>
        /// 执行
        /// </summary>
        public override void Execute()
        {
            DefaultSecurityService.Instance.UnAuthorizate();
            this.ParentForm.ChangeStatus();
        }
    }
}
