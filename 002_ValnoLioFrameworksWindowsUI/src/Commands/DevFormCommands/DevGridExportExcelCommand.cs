/*
 * Exports the grid view's data to an .xls file. Execute passes the Excel filter to the base
 * class's file dialog, and DoExport writes the grid control to the chosen file name.
 */
using DevExpress.XtraGrid.Views.Grid;

namespace ValnoLio.Frameworks.WindowsUI.Commands.DevFormCommands
{
    /// <summary>
    /// 导出GridView数据到Excel命令
    /// </summary>
    public class DevGridExportExcelCommand : DevGridFormCommandBase
    {
        /// <summary>
        /// DevGridExportExcelCommand
        /// </summary>
        public override void Execute()
        {
            this.OpenFileDialog("Excel 文件(*.xls)|*.xls");
        }

        /// <summary>
        /// 执行导出
        /// </summary>
        /// <param name="keyFileName"></param>
        protected override void DoExport(string keyFileName)
        {
            DevExpress.XtraGrid.Views.Grid.GridView gridView = this.GetGridView();
            // When there is no grid view, nothing is written.
            if (gridView != null)
            {
                gridView.GridControl.ExportToXls(keyFileName);
            }
        }
    }
}
