/*
 * Tests the grid commands of a DevExpress form: export, print, copy and paste, the filter row and
 * fixing a column. CameraGridForm binds a three-row camera table to a GridControl, with a lookup
 * editor on the lens column and a check editor on the enabled column. Open builds one "表格" menu
 * whose items each name a DevFormCommands.DevGrid command, then shows the form. Tests run commands
 * through Command, which clicks the menu item by text, and inspect the grid through View, the main
 * GridView, and Rows, the single DataGridView among the grid's child controls. Dialogs opened by
 * export and print are answered through the second argument of Ui.Run.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using ValnoLio.Frameworks.WindowsUI.Forms.DevForms;
using Xunit;

namespace Syrorix.Tests.WindowsUI
{
    /// <summary>
    /// 带相机表格的 DevExpress 窗体：编号、名称、镜头（下拉查找）、启用（复选框）
    /// </summary>
    public class CameraGridForm : DevFormBase, IDevGridForm
    {
        /// <summary>
        /// Public so tests can read the grid and check the bound table's rows after a paste.
        /// </summary>
        public readonly GridControl Grid = new GridControl { Dock = DockStyle.Fill };
        public readonly DataTable Cameras = new DataTable();

        public CameraGridForm()
        {
            DataTable lenses = new DataTable();
            lenses.Columns.Add("Id", typeof(int));
            lenses.Columns.Add("Name", typeof(string));
            lenses.Rows.Add(1, "鱼眼");
            lenses.Rows.Add(2, "广角");
            Cameras.Columns.Add("Id", typeof(int));
            Cameras.Columns.Add("Name", typeof(string));
            Cameras.Columns.Add("Lens", typeof(int));
            Cameras.Columns.Add("Enabled", typeof(bool));
            // Row i gets lens i % 2 + 1 and Enabled i != 2: rows 1 and 3 get lens 2 (广角) and true,
            // row 2 gets lens 1 (鱼眼) and false.
            for (int i = 1; i <= 3; i++) Cameras.Rows.Add(i, "Camera " + i, i % 2 + 1, i != 2);
            Grid.DataSource = Cameras;
            // The lookup stores Id and shows Name, so exports and copies show 广角 or 鱼眼 while the
            // table holds 2 or 1.
            View.Columns["Lens"].ColumnEdit = new RepositoryItemLookUpEdit { DataSource = lenses, DisplayMember = "Name", ValueMember = "Id" };
            View.Columns["Enabled"].ColumnEdit = new RepositoryItemCheckEdit();
            // Lets the copy test select two whole rows at once.
            View.OptionsSelection.MultiSelect = true;
            Controls.Add(Grid);
        }

        public GridView View { get { return (GridView)Grid.MainView; } }

        /// <summary>
        /// Single throws if the grid holds no DataGridView or more than one.
        /// </summary>
        public DataGridView Rows { get { return Ui.Controls(Grid).OfType<DataGridView>().Single(); } }

        /// <summary>
        /// Implements IDevGridForm by returning the same Grid field the tests use.
        /// </summary>
        public GridControl GetCurrnetGrid() { return Grid; }

        /// <summary>显示窗体，菜单为各表格命令</summary>
        public static CameraGridForm Open()
        {
            // Each name is appended to this prefix plus "Command", so "Copy" names
            // ...DevFormCommands.DevGridCopyCommand; the menu text is the bare name, which Command
            // looks up.
            string commands = "ValnoLio.Frameworks.WindowsUI.Commands.DevFormCommands.DevGrid";
            StringBuilder xml = new StringBuilder("<menuroot><menu id=\"Grid\" text=\"表格\" type=\"DevExpress.XtraBars.BarSubItem\">");
            foreach (string name in new[] { "ExportExcel", "ExportPDF", "ExportHtml", "ExportText", "Print", "Copy", "Paste", "AutoFilter", "ColumnRight" })
            {
                xml.Append("<menu id=\"" + name + "\" text=\"" + name + "\" type=\"DevExpress.XtraBars.BarButtonItem\" handler=\"" + commands + name + "Command\"/>");
            }
            CameraGridForm form = new CameraGridForm();
            form.InitMenus(Ui.MenuFile(xml.Append("</menu></menuroot>").ToString()));
            form.Show();
            return form;
        }

        public void Command(string command)
        {
            // Finds the item by the text Open gave it, which equals the command name.
            Ui.Item(MainMenuStrip, command).PerformClick();
        }
    }

    /// <summary>
    /// 表格命令：导出、打印、复制粘贴、筛选行、固定列
    /// </summary>
    public class DevGridTests
    {
        [Theory]
        [InlineData("ExportExcel", "xls", "Camera 1\t广角\t1\tChecked")]
        [InlineData("ExportText", "txt", "Camera 3\t广角\t3\tChecked")]
        [InlineData("ExportHtml", "html", "<td>Camera 2</td><td>鱼眼</td><td>2</td><td>Unchecked</td>")]
        [InlineData("ExportPDF", "pdf", "(Camera 2    ) Tj")]
        public void ExportAsksForAFileAndWritesTheGridRows(string command, string extension, string expected)
        {
            // A fresh GUID per case keeps files from different runs and cases apart; the extension
            // follows the export format.
            string file = Path.Combine(Path.GetTempPath(), "windowsui-" + Guid.NewGuid().ToString("N") + "." + extension);
            Ui.Run(() =>
            {
                CameraGridForm form = CameraGridForm.Open();
                // Moving Id to visible index 2 gives exported rows the order name, lens, id,
                // enabled, e.g. "Camera 1\t广角\t1\tChecked".
                form.View.Columns["Id"].VisibleIndex = 2;
                form.Command(command);
            }, dialog => Ui.ChooseFile(dialog, file));
            // The PDF is read byte by byte as ASCII so its text operators can be searched; the
            // other formats are read as text.
            string text = extension == "pdf" ? Encoding.ASCII.GetString(File.ReadAllBytes(file)) : File.ReadAllText(file);
            Assert.Contains(expected, text);
            // No fourth camera exists, so this checks that export writes only the three rows.
            Assert.DoesNotContain("Camera 4", text);
        }

        [Fact]
        public void CopyThenPasteWritesCellsAndAddsRowsWithLookUpAndCheckValues()
        {
            Ui.Run(() =>
            {
                CameraGridForm form = CameraGridForm.Open();
                // Editing cell 1 of row 0 and selecting three characters makes copy take the
                // editor's selection, "Cam", not whole rows.
                form.Rows.CurrentCell = form.Rows.Rows[0].Cells[1];
                form.Rows.BeginEdit(true);
                form.View.ActiveEditor.Select(0, 3);
                form.Command("Copy");
                Assert.Equal("Cam", Clipboard.GetText());
                form.Rows.EndEdit();

                // With two rows selected and no editor open, copy writes each row's display values
                // tab-separated in column order, lookups as names and checks as Checked/Unchecked,
                // each row ending in CRLF.
                form.Rows.ClearSelection();
                form.Rows.Rows[0].Selected = true;
                form.Rows.Rows[1].Selected = true;
                form.Command("Copy");
                Assert.Equal("1\tCamera 1\t广角\tChecked\r\n2\tCamera 2\t鱼眼\tUnchecked\r\n", Clipboard.GetText());

                // With handle 2 focused, the two copied lines overwrite row 2 and add a fourth
                // row; 广角 turns back into 2 and Checked into true.
                form.View.FocusedRowHandle = 2;
                form.Command("Paste");
                Assert.Equal(4, form.Cameras.Rows.Count);
                Assert.Equal(new object[] { 1, "Camera 1", 2, true }, form.Cameras.Rows[2].ItemArray);
                Assert.Equal(new object[] { 2, "Camera 2", 1, false }, form.Cameras.Rows[3].ItemArray);
            });
        }

        [Fact]
        public void PasteLeavesOutValuesTheColumnCannotTake()
        {
            Ui.Run(() =>
            {
                CameraGridForm form = CameraGridForm.Open();
                // "x9" cannot go into the int Id column, so row 1 keeps Id 2 while name, lens and
                // enabled take the pasted values.
                Clipboard.SetText("x9\tCamera 9\t广角\tChecked\r\n");
                form.View.FocusedRowHandle = 1;
                form.Command("Paste");
                Assert.Equal(new object[] { 2, "Camera 9", 2, true }, form.Cameras.Rows[1].ItemArray);
            });
        }

        [Fact]
        public void AutoFilterRowTogglesAndFiltersByDisplayText()
        {
            Ui.Run(() =>
            {
                CameraGridForm form = CameraGridForm.Open();
                form.Command("AutoFilter");
                Assert.True(form.View.OptionsView.ShowAutoFilterRow);
                // One visible filter box per column; index 2 is the lens column, and filtering on
                // the display text 广角 leaves cameras 1 and 3.
                TextBox[] filters = Ui.Controls(form.Grid).OfType<TextBox>().Where(t => t.Visible).ToArray();
                Assert.Equal(4, filters.Length);
                filters[2].Text = "广角";
                Assert.Equal(new[] { "Camera 1", "Camera 3" }, form.Rows.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value));

                // The second click hides the filter row and all three rows show again.
                form.Command("AutoFilter");
                Assert.False(form.View.OptionsView.ShowAutoFilterRow);
                Assert.Equal(3, form.Rows.Rows.Count);
            });
        }

        [Fact]
        public void ColumnRightFixesTheFocusedColumnAtTheRight()
        {
            Ui.Run(() =>
            {
                CameraGridForm form = CameraGridForm.Open();
                // Cell 0 lies in the Id column, so ColumnRight fixes Id to the right and it
                // becomes the last visible column.
                form.Rows.CurrentCell = form.Rows.Rows[0].Cells[0];
                form.Command("ColumnRight");
                GridColumn id = form.View.Columns["Id"];
                Assert.Equal(FixedStyle.Right, id.Fixed);
                Assert.Same(id, form.View.VisibleColumns.Last());
            });
        }

        [Fact]
        public void PrintShowsThePagesWhenNoPrinterIsInstalled()
        {
            int pages = 0;
            // The dialog handler counts PictureBox controls as shown pages; the three rows fit on
            // one.
            Ui.Run(() => CameraGridForm.Open().Command("Print"), dialog =>
            {
                pages = Ui.Controls(dialog).OfType<PictureBox>().Count();
                dialog.Close();
            });
            Assert.Equal(1, pages);
        }
    }
}
