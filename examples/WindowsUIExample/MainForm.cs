/*
 * MDI main window built on FormBase that loads its menu and toolbar definitions from XML files in
 * the Menus folder beside the executable. Its title joins a MainTitle string resource with the
 * current login state. The save-all command is forwarded to every MDI child that implements
 * IFormMdi. ErrorCommand is a menu command whose Execute always throws an
 * InvalidOperationException.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ValnoLio.Frameworks.Permissions;
using ValnoLio.Frameworks.WindowsUI.Commands;
using ValnoLio.Frameworks.WindowsUI.Commons;
using ValnoLio.Frameworks.WindowsUI.Forms;
using ValnoLio.Frameworks.WindowsUI.Forms.SystemForms;

namespace WindowsUIExample
{
    /// <summary>
    /// FormBase 主窗体：菜单和工具栏来自 Menus\Menu.xml、Menus\Tools.xml
    /// </summary>
    public class MainForm : FormBase
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public MainForm()
            : base(new LoginDialog())
        {
            // This must be set before any child form uses this window as its MdiParent; those
            // children are what MdiChildren returns in SaveAllCommandExecuted.
            this.IsMdiContainer = true;
            this.WindowState = FormWindowState.Maximized;
            string menus = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Menus");
            InitMenus(Path.Combine(menus, "Menu.xml"));
            InitTools(Path.Combine(menus, "Tools.xml"), "toolroot");
            ChangeStatus();
        }

        /// <summary>
        /// 标题显示登录用户
        /// </summary>
        public override void ChangeStatus()
        {
            // The resource is looked up by the key MainTitle in this example's own assembly, not
            // in the framework's.
            string title = ResourceProvider.GetSecurityResource<string>("MainTitle", typeof(MainForm).Assembly);
            string user = DefaultSecurityService.Instance.UserName;
            // A null UserName shows 未登录; otherwise the user name is appended after 用户：.
            this.Text = title + " - " + (user != null ? "用户：" + user : "未登录");
        }

        /// <summary>
        /// 保存全部记事本
        /// </summary>
        public override void SaveAllCommandExecuted()
        {
            // Children are saved in MdiChildren order. Forms that don't implement IFormMdi are
            // skipped. An exception from one save ends the loop, so the children after it are not
            // saved.
            foreach (Form child in this.MdiChildren)
            {
                IFormMdi mdi = child as IFormMdi;
                if (mdi != null) mdi.SaveCommandExecuted();
            }
        }
    }

    /// <summary>
    /// 示例异常命令：交给 ExceptionLogger 记录并显示
    /// </summary>
    public class ErrorCommand : CommandBase
    {
        /// <summary>
        /// 引发异常
        /// </summary>
        public override void Execute()
        {
            // Execute never returns normally, so whatever runs the command receives this exception
            // every time.
            throw new InvalidOperationException("示例异常：由 ExceptionLogger 记录到 Log\\ApplicationLog.log 并显示");
        }
    }
}
