/*
 * Tests the Windows Forms menu strip and tool strips that FormBase builds from XML menu files, and
 * the commands their items run. RecordingMdiForm appends the name of each IFormMdi command it
 * receives to Calls; SavingMainForm is an MDI container that counts ChangeStatus calls in Status
 * and passes SaveAll on as Save to each IFormMdi child. Item writes one element whose handler is
 * used as given, so callers pass full type names. Tests click items by text through Ui.Item and
 * answer dialogs through the second argument of Ui.Run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ValnoLio.Frameworks.Permissions;
using ValnoLio.Frameworks.WindowsUI.Commands;
using ValnoLio.Frameworks.WindowsUI.Commons;
using ValnoLio.Frameworks.WindowsUI.Forms;
using ValnoLio.Frameworks.WindowsUI.Forms.SystemForms;
using Xunit;

namespace Syrorix.Tests.WindowsUI
{
    /// <summary>
    /// 记录收到的命令的 MDI 子窗体
    /// </summary>
    public class RecordingMdiForm : Form, IFormMdi
    {
        public readonly List<string> Calls = new List<string>();
        public void NewCommandExecuted() { Calls.Add("New"); }
        public void OpenCommandExecuted() { Calls.Add("Open"); }
        /// <summary>
        /// Also closes the form, so the close test can wait until it leaves MdiChildren.
        /// </summary>
        public void CloseCommandExecuted() { Calls.Add("Close"); Close(); }
        public void SaveCommandExecuted() { Calls.Add("Save"); }
        public void PrintPerviewCommandExecuted() { Calls.Add("PrintPerview"); }
        public void PrintCommandExecuted() { Calls.Add("Print"); }
        public void CopyCommandExecuted() { Calls.Add("Copy"); }
        public void CutCommandExecuted() { Calls.Add("Cut"); }
        public void PasteCommandExecuted(IDataObject data) { Calls.Add("Paste"); }
    }

    /// <summary>
    /// 记入 SaveAll 的主窗体
    /// </summary>
    public class SavingMainForm : FormBase
    {
        /// <summary>
        /// The LoginDialog passed to the base is what the login test answers; IsMdiContainer lets
        /// FormCommand open its target as an MDI child.
        /// </summary>
        public SavingMainForm() : base(new LoginDialog()) { IsMdiContainer = true; }
        public int Status;
        /// <summary>
        /// The login test expects one call per successful login or logout and none after a failed
        /// login.
        /// </summary>
        public override void ChangeStatus() { Status++; }
        public override void SaveAllCommandExecuted()
        {
            // Only children implementing IFormMdi get Save; this is the "Save" entry the command
            // test expects after 全部保存.
            foreach (IFormMdi child in MdiChildren.OfType<IFormMdi>()) child.SaveCommandExecuted();
        }
    }

    /// <summary>
    /// FormBase 的菜单、工具栏和菜单命令
    /// </summary>
    public class MenuTests
    {
        private const string Commands = "ValnoLio.Frameworks.WindowsUI.Commands.";

        private static string Item(string id, string text, string handler, string more = "")
        {
            // Unlike the DevExpress tests, no type attribute and no handler prefix is added, so a
            // test can pass a handler that names no type.
            return "<menu id=\"" + id + "\" text=\"" + text + "\" handler=\"" + handler + "\" " + more + "/>";
        }

        [Fact]
        public void MenusAndToolsAreBuiltFromTheXmlWithIconsShortcutsAndChecks()
        {
            // The Grid item is expected to become CheckOnClick, already checked and disabled, with
            // a separator before it at index 1 of the File drop-down.
            string path = Ui.MenuFile("<menuroot><menu id=\"File\" text=\"文件\">"
                + Item("New", "新建", Commands + "ApplicationCommands.NewCommand", "icon=\"Default\" shortcut=\"Ctrl+Shift+N\"")
                + Item("Grid", "网格", Commands + "ApplicationCommands.NewCommand", "checkstyle=\"2\" begingroup=\"true\" enabled=\"false\"")
                + "</menu><menu id=\"Tools\" text=\"工具\">" + Item("Save", "保存", Commands + "ApplicationCommands.SaveAllCommand", "icon=\"Default\"")
                + "</menu></menuroot>");
            Ui.Run(() =>
            {
                FormBase form = new FormBase();
                form.InitMenus(path);
                form.InitTools(path);

                ToolStripMenuItem newItem = (ToolStripMenuItem)Ui.Item(form.MainMenuStrip, "新建");
                Assert.Equal(Keys.Control | Keys.Shift | Keys.N, newItem.ShortcutKeys);
                Assert.NotNull(newItem.Image);
                ToolStripMenuItem grid = (ToolStripMenuItem)Ui.Item(form.MainMenuStrip, "网格");
                Assert.True(grid.CheckOnClick && grid.Checked && !grid.Enabled);
                Assert.IsType<ToolStripSeparator>(((ToolStripMenuItem)Ui.Item(form.MainMenuStrip, "文件")).DropDownItems[1]);
                // InitTools is expected to put one tool strip per top-level menu into a single
                // ToolStripPanel; the texts are sorted because their order is not asserted.
                ToolStrip[] tools = Ui.Controls(form).OfType<ToolStripPanel>().Single().Controls.OfType<ToolStrip>().ToArray();
                Assert.Equal(new[] { "文件", "工具" }.OrderBy(t => t), tools.Select(t => t.Text).OrderBy(t => t));
                Assert.NotNull(Ui.Item(tools.Single(t => t.Text == "工具"), "保存").Image);
            });
        }

        [Fact]
        public void MenuRootMustBeTheTarget()
        {
            // Any root element other than menuroot is expected to make InitMenus throw.
            string path = Ui.MenuFile("<toolroot/>");
            Ui.Run(() => Assert.Throws<WindowsUIException>(() => new FormBase().InitMenus(path)));
        }

        [Fact]
        public void FormCommandOpensTheTargetAsMdiChildAndTheCommandsReachIt()
        {
            string path = Ui.MenuFile("<menuroot><menu id=\"File\" text=\"文件\">"
                + Item("Open", "打开", Commands + "FormCommand", "target=\"" + typeof(RecordingMdiForm).FullName + "\"")
                + Item("New", "新建", Commands + "ApplicationCommands.NewCommand")
                + Item("Print", "打印", Commands + "ApplicationCommands.PrintCommand")
                + Item("Copy", "复制", Commands + "ApplicationCommands.CopyCommand")
                + Item("Cut", "剪切", Commands + "ApplicationCommands.CutCommand")
                + Item("SaveAll", "全部保存", Commands + "ApplicationCommands.SaveAllCommand")
                + Item("Close", "关闭", Commands + "ApplicationCommands.CloseCommand")
                + Item("Min", "全部最小化", Commands + "MdiLayout.MinAllMdiCommand")
                + Item("Cascade", "层叠", Commands + "MdiLayout.CascadeCommand")
                + Item("Vertical", "垂直平铺", Commands + "MdiLayout.VerticalCommand")
                + Item("Icons", "排列图标", Commands + "MdiLayout.ArrangeIconsCommand")
                + "</menu></menuroot>");
            Ui.Run(() =>
            {
                SavingMainForm form = new SavingMainForm();
                form.InitMenus(path);
                form.Show();
                Action<string> click = text => Ui.Item(form.MainMenuStrip, text).PerformClick();

                // The target names RecordingMdiForm, which opens as the only MDI child, maximized.
                click("打开");
                RecordingMdiForm child = (RecordingMdiForm)form.MdiChildren.Single();
                Assert.Equal(FormWindowState.Maximized, child.WindowState);
                // New, Print, Copy and Cut reach the child directly, 全部保存 reaches it as Save
                // through SavingMainForm, and the layout commands add nothing to Calls.
                foreach (string text in new[] { "新建", "打印", "复制", "剪切", "全部保存", "层叠", "垂直平铺", "排列图标" }) click(text);
                Assert.Equal(new[] { "New", "Print", "Copy", "Cut", "Save" }, child.Calls);

                click("全部最小化");
                Assert.Equal(FormWindowState.Minimized, child.WindowState);
                // Opening the same target again reuses the existing child and maximizes it rather
                // than adding a second one.
                click("打开");
                Assert.Same(child, form.MdiChildren.Single());
                Assert.Equal(FormWindowState.Maximized, child.WindowState);

                click("关闭");
                // The child may close after the click returns, so Ui.Until polls for it.
                Assert.True(Ui.Until(() => form.MdiChildren.Length == 0));
            });
        }

        [Fact]
        public void LoginSignsInThroughTheDialogAndLogoutForgetsTheUser()
        {
            string path = Ui.MenuFile("<menuroot><menu id=\"User\" text=\"用户\">"
                + Item("Login", "登录", Commands + "Security.LoginCommand") + Item("Logout", "退出登录", Commands + "Security.LogoutCommand")
                + "</menu></menuroot>");
            // DefaultSecurityService.Instance is shared static state; the first attempt uses
            // 654321, fails, leaves Status at 0 and shows one message.
            DefaultSecurityService.Instance.AddUser("admin", "123456");
            string password = "654321";
            List<string> messages = new List<string>();
            Ui.Run(() =>
            {
                SavingMainForm form = new SavingMainForm();
                form.InitMenus(path);
                form.Show();
                Ui.Item(form.MainMenuStrip, "登录").PerformClick();
                Assert.False(DefaultSecurityService.Instance.IsAuthorizated);
                Assert.Equal(0, form.Status);
                Assert.Single(messages);

                password = "123456";
                Ui.Item(form.MainMenuStrip, "登录").PerformClick();
                Assert.Equal("admin", DefaultSecurityService.Instance.UserName);
                Assert.Equal(1, form.Status);

                Ui.Item(form.MainMenuStrip, "退出登录").PerformClick();
                Assert.False(DefaultSecurityService.Instance.IsAuthorizated);
                Assert.Equal(2, form.Status);
            }, dialog =>
            {
                // The handler reads password when the dialog appears, so changing it before the
                // second click makes that login succeed; the first text box is the user name, the
                // second the password.
                if (dialog is LoginDlg)
                {
                    TextBox[] boxes = Ui.Controls(dialog).OfType<TextBox>().ToArray();
                    boxes[0].Text = "admin";
                    boxes[1].Text = password;
                    Ui.Press(dialog, "登录");
                }
                else
                {
                    // Every other dialog is recorded and closed with OK.
                    messages.Add(dialog.Text);
                    dialog.DialogResult = DialogResult.OK;
                }
            });
        }

        [Fact]
        public void ApplicationCommandStartsTheTargetProgramWithItsArguments()
        {
            string output = Path.Combine(Path.GetTempPath(), "windowsui-" + Guid.NewGuid().ToString("N") + ".txt");
            string verbose = Path.Combine(Path.GetTempPath(), "windowsui-" + Guid.NewGuid().ToString("N") + ".txt");
            // The target holds the program and its arguments split at the comma; the entities
            // decode to quotes, > and &. The second item writes 100000 lines to each of stdout and
            // stderr before writing its file, so the file appears only if the process gets past
            // all that output.
            string path = Ui.MenuFile("<menuroot><menu id=\"Tools\" text=\"工具\">"
                + Item("Run", "运行", Commands + "ApplicationCommand", "target=\"/bin/sh,-c &quot;echo started &gt; " + output + "&quot;\"")
                + Item("Verbose", "运行并输出", Commands + "ApplicationCommand", "target=\"/bin/sh,-c &quot;seq 100000; seq 100000 &gt;&amp;2; echo started &gt; " + verbose + "&quot;\"")
                + "</menu></menuroot>");
            Ui.Run(() =>
            {
                FormBase form = new FormBase();
                form.InitMenus(path);
                Ui.Item(form.MainMenuStrip, "运行").PerformClick();
                Ui.Item(form.MainMenuStrip, "运行并输出").PerformClick();
            });
            // The program runs on its own after the click, so the test polls until the file holds
            // "started".
            Assert.True(Ui.Until(() => File.Exists(output) && File.ReadAllText(output).Trim() == "started"));
            Assert.True(Ui.Until(() => File.Exists(verbose) && File.ReadAllText(verbose).Trim() == "started"));
        }

        [Fact]
        public void AnItemWhoseHandlerIsNoCommandIsRejected()
        {
            // InitMenus accepts the unknown handler; the WindowsUIException is expected only when
            // the item is clicked.
            string path = Ui.MenuFile("<menuroot><menu id=\"File\" text=\"文件\">" + Item("X", "无命令", "No.Such.Command") + "</menu></menuroot>");
            Ui.Run(() =>
            {
                FormBase form = new FormBase();
                form.InitMenus(path);
                Assert.Throws<WindowsUIException>(() => Ui.Item(form.MainMenuStrip, "无命令").PerformClick());
            });
        }
    }
}
