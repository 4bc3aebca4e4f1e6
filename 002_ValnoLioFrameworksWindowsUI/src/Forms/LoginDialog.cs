/*
 * Shows the login form modally over the main form, checks the entered name and password against
 * the DefaultSecurityService singleton, and on success asks the main form to refresh its status.
 * Returns true only when the form closed with OK and the credentials matched.
 */
using System.Windows.Forms;
using ValnoLio.Frameworks.Permissions;

namespace ValnoLio.Frameworks.WindowsUI.Forms
{
    /// <summary>
    /// 登录对话框：显示登录窗体，由 DefaultSecurityService 核对用户名和密码，登录后刷新主窗体状态
    /// </summary>
    public class LoginDialog
    {
        private readonly LoginDlg loginDlg = new LoginDlg();

        /// <summary>
        /// 登录窗体
        /// </summary>
        public LoginDlg LoginDlg
        {
            get { return loginDlg; }
        }

        /// <summary>
        /// 显示登录窗体，返回是否已登录
        /// </summary>
        /// <param name="userName">预填的用户名</param>
        public bool ShowLoginDialog(string userName)
        {
            loginDlg.UserName = userName;
            // Cancel or closing the form returns false without touching the security service; when
            // FrmMain is null the as-cast passes a null owner.
            if (loginDlg.ShowDialog(loginDlg.FrmMain as IWin32Window) != DialogResult.OK)
            {
                return false;
            }
            // Authorizate writes the user only on success, so a failed attempt leaves any earlier
            // login recorded.
            if (!DefaultSecurityService.Instance.Authorizate(loginDlg.UserName, loginDlg.Password))
            {
                MessageBox.Show("用户名或密码错误！");
                return false;
            }
            if (loginDlg.FrmMain != null)
            {
                loginDlg.FrmMain.ChangeStatus();
            }
            return true;
        }
    }
}
