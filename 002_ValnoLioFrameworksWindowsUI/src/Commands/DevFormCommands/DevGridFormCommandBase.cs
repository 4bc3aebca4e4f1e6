/*
 * Base for commands that act on a grid form's grid. GetGridView locates the grid, and
 * OpenFileDialog asks for a target file and hands its name to DoExport, which subclasses override
 * to write the export; the base DoExport does nothing.
 */
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using ValnoLio.Frameworks.WindowsUI.Forms.DevForms;

namespace ValnoLio.Frameworks.WindowsUI.Commands.DevFormCommands
{
    /// <summary>
    /// 表格窗体命令基类：作用于当前 IDevGridForm 窗体的表格
    /// </summary>
    public abstract class DevGridFormCommandBase : FormCommandBase
    {
        #region 受保护方法

        /// <summary>
        /// 取当前表格窗体的表格视图（当前子窗体，否则主窗体；不是表格窗体时为null）
        /// </summary>
        protected GridView GetGridView()
        {
            // The current MDI child is preferred. The main form is tried only when the child is
            // null or is not an IDevGridForm.
            IDevGridForm gridForm = (this.CurrentMdiForm as IDevGridForm) ?? (this.ParentForm as IDevGridForm);
            if (gridForm == null)
            {
                return null;
            }
            GridControl grid = gridForm.GetCurrnetGrid();
            // Null when the form has no current grid or its main view is not a GridView, so
            // callers must check the result.
            return grid != null ? grid.MainView as GridView : null;
        }

        /// <summary>
        /// 询问导出文件名，确定后导出
        /// </summary>
        /// <param name="filter">文件类型筛选</param>
        protected void OpenFileDialog(string filter)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = filter;
                dialog.Title = "导出";
                // DoExport runs only on OK; cancelling the dialog exports nothing.
                if (dialog.ShowDialog(this.ParentForm as IWin32Window) == DialogResult.OK)
                {
                    DoExport(dialog.FileName);
                }
            }
        }

        /// <summary>
        /// 导出到文件
        /// </summary>
        /// <param name="fileName">文件名</param>
        protected virtual void DoExport(string fileName)
        {
        }

        #endregion
    }
}
