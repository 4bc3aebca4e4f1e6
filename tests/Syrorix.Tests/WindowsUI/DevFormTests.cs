/*
 * Tests that a DevExpress form builds bar items, a main menu strip and bars from an XML menu file,
 * enables or disables them by name or by category, switches a tabbed MDI view, and copies, cuts
 * and pastes through its active editor. Item writes one button element, Menu wraps the items in a
 * single "Window" sub item and passes the XML to Ui.MenuFile, and the returned path goes to
 * InitMenus and InitTools. Every test runs its form code inside Ui.Run. Manager reads the form's
 * private bar manager by reflection, so the tests depend on that field's name.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTabbedMdi;
using ValnoLio.Frameworks.WindowsUI.Commons;
using ValnoLio.Frameworks.WindowsUI.Forms.DevForms;
using Xunit;

namespace Syrorix.Tests.WindowsUI
{
    /// <summary>
    /// DevFormBase 的工具条、菜单命令与自身的复制/剪切/粘贴
    /// </summary>
    public class DevFormTests
    {
        /// <summary>
        /// Prefixed to each handler, so "MdiLayout.CascadeCommand" becomes the full type name
        /// ValnoLio.Frameworks.WindowsUI.Commands.MdiLayout.CascadeCommand.
        /// </summary>
        private const string Commands = "ValnoLio.Frameworks.WindowsUI.Commands.";
        private const string Button = "DevExpress.XtraBars.BarButtonItem";

        private static string Menu(string items)
        {
            return Ui.MenuFile("<menuroot><menu id=\"Window\" text=\"窗口\" type=\"DevExpress.XtraBars.BarSubItem\">" + items + "</menu></menuroot>");
        }

        /// <summary>
        /// The more text is inserted as written just before "/&gt;", so it must be well-formed
        /// attribute text; id, text and handler are not escaped either.
        /// </summary>
        private static string Item(string id, string text, string handler, string more = "")
        {
            return "<menu id=\"" + id + "\" text=\"" + text + "\" type=\"" + Button + "\" handler=\"" + Commands + handler + "\" " + more + "/>";
        }

        private static BarManager Manager(DevFormBase form)
        {
            // GetField returns null if no non-public instance field named BarMainManager exists on
            // DevFormBase, and GetValue then throws, failing the test before any assertion.
            return (BarManager)typeof(DevFormBase).GetField("BarMainManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void BarsAndMenusAreBuiltFromTheXmlAndCanBeEnabledByNameOrCategory()
        {
            string path = Menu(Item("Cascade", "层叠", "MdiLayout.CascadeCommand", "category=\"WindowsLayout\" icon=\"Default\" shortcut=\"Ctrl+L\"")
                + Item("Login", "登录", "Security.LoginCommand", "begingroup=\"true\""));
            Ui.Run(() =>
            {
                DevFormBase form = new DevFormBase();
                // Both calls read the same file, so the bars checked below come from the same
                // items as the menu strip.
                form.InitMenus(path);
                form.InitTools(path);
                BarManager manager = Manager(form);

                BarItem cascade = manager.Items.First(i => i.Name == "Cascade");
                // The shortcut text "Ctrl+L" is expected to become Control | L on the bar item
                // here and on the menu strip item below.
                Assert.Equal(Keys.Control | Keys.L, cascade.ItemShortcut.Key);
                Assert.NotNull(cascade.Glyph);
                // The super tip is expected to carry the item's text attribute.
                Assert.Equal("层叠", cascade.SuperTip.ToString());
                Assert.Equal(manager.Categories["WindowsLayout"].Guid, cascade.CategoryGuid);
                ToolStripMenuItem menuItem = (ToolStripMenuItem)Ui.Item(form.MainMenuStrip, "层叠");
                Assert.Equal(Keys.Control | Keys.L, menuItem.ShortcutKeys);
                // The last bar is expected to be the one built for the "Window" sub item, holding
                // links to both buttons.
                Assert.Equal("窗口", manager.Bars.Last().Text);
                Assert.Equal(2, manager.Bars.Last().ItemLinks.Count);

                form.SetCategoryEnable("WindowsLayout", false);
                Assert.False(menuItem.Enabled);
                // The name is passed as "login" while the id is "Login", so the lookup is expected
                // to ignore case; every bar item named Login is checked.
                form.SetBarItemEnable("login", false);
                Assert.All(manager.Items.Where(i => i.Name == "Login"), i => Assert.False(i.Enabled));
                // An unknown category is expected to throw WindowsUIException rather than be
                // ignored.
                Assert.Throws<WindowsUIException>(() => form.SetCategoryEnable("None", false));
            });
        }

        [Fact]
        public void OptionCardSwitchesTheTabbedMdiViewAndTheLayoutCommands()
        {
            // The card item is clicked twice below, so the test expects each click to flip the
            // tabbed view on or off.
            string path = Menu(Item("Card", "选项卡", "MdiLayout.OptionCardCommand", "checkstyle=\"1\"")
                + Item("Cascade", "层叠", "MdiLayout.CascadeCommand", "category=\"WindowsLayout\""));
            Ui.Run(() =>
            {
                DevFormMainBase form = new DevFormMainBase();
                form.InitMenus(path);
                form.Show();
                // Reads the private field xtraTabbedMdiManager declared on DevFormMainBase; a
                // renamed field makes GetValue throw.
                XtraTabbedMdiManager tabs = (XtraTabbedMdiManager)typeof(DevFormMainBase)
                    .GetField("xtraTabbedMdiManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                ToolStripItem card = Ui.Item(form.MainMenuStrip, "选项卡");

                // First click: the tabbed manager takes this form as its MDI parent and items in
                // the WindowsLayout category are disabled; the second click undoes both.
                card.PerformClick();
                Assert.Same(form, tabs.MdiParent);
                Assert.False(Ui.Item(form.MainMenuStrip, "层叠").Enabled);
                card.PerformClick();
                Assert.Null(tabs.MdiParent);
                Assert.True(Ui.Item(form.MainMenuStrip, "层叠").Enabled);
            });
        }

        [Fact]
        public void CopyCutAndPasteWorkOnTheActiveEditor()
        {
            Ui.Run(() =>
            {
                DevFormBase form = new DevFormBase();
                TextEdit edit = new TextEdit { Text = "全景视频" };
                form.Controls.Add(edit);
                form.Show();
                // The commands act on the form's active control, so the editor must be active
                // before copying.
                form.ActiveControl = edit;

                // Select(0, 2) marks "全景", which copy places on the clipboard; cutting (2, 2) then
                // takes "视频" and leaves "全景".
                edit.Select(0, 2);
                form.CopyCommandExecuted();
                Assert.Equal("全景", Clipboard.GetText());
                edit.Select(2, 2);
                form.CutCommandExecuted();
                Assert.Equal("视频", Clipboard.GetText());
                Assert.Equal("全景", edit.Text);

                edit.Select(0, 2);
                // Paste reads the text from this data object, not from the clipboard; with both
                // characters selected the editor ends up holding only "拼接".
                DataObject data = new DataObject(DataFormats.Text, "拼接");
                form.PasteCommandExecuted(data);
                Assert.Equal("拼接", edit.Text);
            });
        }
    }
}
