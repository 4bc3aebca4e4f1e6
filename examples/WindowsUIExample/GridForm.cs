/*
 * MDI child window that shows an in-memory camera table in a DevExpress grid, with a text box
 * docked above it. It exposes that grid through IDevGridForm so that grid commands act on it. The
 * constructor builds two DataTables: a lookup of lens kinds keyed by Id, and six camera rows whose
 * 镜头 column stores one of those Ids. The grid is bound first, and only then are the lookup and
 * check editors attached to its columns by field name.
 */
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using ValnoLio.Frameworks.WindowsUI.Forms.DevForms;

namespace WindowsUIExample
{
    /// <summary>
    /// 表格 MDI 子窗体：表格命令作用于它的表格，复制/剪切作用于它的文本框
    /// </summary>
    public class GridForm : DevFormBase, IDevGridForm
    {
        private readonly GridControl grid = new GridControl();
        private readonly TextEdit textEdit = new TextEdit();

        /// <summary>
        /// 构造函数
        /// </summary>
        public GridForm()
        {
            Text = "相机";
            DataTable kinds = new DataTable();
            kinds.Columns.Add("Id", typeof(int));
            kinds.Columns.Add("Name", typeof(string));
            kinds.Rows.Add(1, "鱼眼");
            kinds.Rows.Add(2, "广角");
            DataTable cameras = new DataTable();
            cameras.Columns.Add("编号", typeof(int));
            cameras.Columns.Add("名称", typeof(string));
            cameras.Columns.Add("镜头", typeof(int));
            cameras.Columns.Add("启用", typeof(bool));
            // For camera i, the lens Id is i % 2 + 1. Odd cameras get 2 (广角), even ones get 1
            // (鱼眼); for example, i = 3 gives 2. Only camera 4 has 启用 set to false.
            for (int i = 1; i <= 6; i++) cameras.Rows.Add(i, "Camera " + i, i % 2 + 1, i != 4);
            grid.Dock = DockStyle.Fill;
            // The column lookups below find columns by field name, so the table has to be bound
            // first for 镜头 and 启用 to exist.
            grid.DataSource = cameras;
            GridView view = (GridView)grid.MainView;
            // ValueMember Id matches the int values stored in 镜头, and DisplayMember Name is the
            // text the cell shows. For example, a stored 1 shows as 鱼眼.
            view.Columns["镜头"].ColumnEdit = new RepositoryItemLookUpEdit { DataSource = kinds, DisplayMember = "Name", ValueMember = "Id" };
            view.Columns["启用"].ColumnEdit = new RepositoryItemCheckEdit();
            view.OptionsSelection.MultiSelect = true;
            textEdit.Dock = DockStyle.Top;
            textEdit.Text = "备注：六台相机";
            Controls.Add(grid);
            Controls.Add(textEdit);
            // Keeps the grid at index 0 of Controls, which WinForms docks last. The Fill grid
            // therefore takes only the space left below the Top text box.
            Controls.SetChildIndex(grid, 0);
        }

        /// <summary>
        /// 当前表格
        /// </summary>
        public GridControl GetCurrnetGrid()
        {
            // Always returns the same grid, so every grid command on this form acts on the one
            // camera table.
            return grid;
        }
    }
}
