/*
 * Main window built on DevFormMainBase. It loads its menu and toolbar definitions from XML files
 * in the Menus folder beside the executable. The title and the Login/Logout items follow whether
 * DefaultSecurityService has a user name. The constructor gives the base a LoginDialog, then calls
 * ChangeStatus once after the menus and tools exist, so the first title and item states are right
 * before anyone logs in.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ValnoLio.Frameworks.Permissions;
using ValnoLio.Frameworks.WindowsUI.Forms;
using ValnoLio.Frameworks.WindowsUI.Forms.DevForms;

namespace WindowsUIExample
{
    /// <summary>
    /// DevFormMainBase 主窗体：菜单和工具条来自 Menus\DevMenu.xml、Menus\DevTools.xml
    /// </summary>
    public class DevMainForm : DevFormMainBase
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public DevMainForm()
            : base(new LoginDialog())
        {
            this.WindowState = FormWindowState.Maximized;
            // The path is built from the application base directory rather than the current
            // directory, so the XML files are found however the program was started.
            string menus = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Menus");
            InitMenus(Path.Combine(menus, "DevMenu.xml"));
            InitTools(Path.Combine(menus, "DevTools.xml"), "toolroot");
            ChangeStatus();
        }

        /// <summary>
        /// 标题显示登录用户，登录/退出登录菜单按状态可用
        /// </summary>
        public override void ChangeStatus()
        {
            string user = DefaultSecurityService.Instance.UserName;
            this.Text = "WindowsUI 示例（DevExpress）- " + (user != null ? "用户：" + user : "未登录");
            // A null UserName is the only sign of being logged out, so exactly one of Login and
            // Logout is enabled at any time.
            SetBarItemEnable("Login", user == null);
            SetBarItemEnable("Logout", user != null);
        }
    }
}
