/*
 * Exports the grid view's data to a PDF file. Execute passes the PDF filter to the base class's
 * file dialog, and DoExport writes the whole grid control through ExportToPdf.
 */
using DevExpress.XtraGrid.Views.Grid;
using ValnoLio.Frameworks.Logger;
using ValnoLio.Frameworks.WindowsUI.MessageDialog.DevForms;

namespace ValnoLio.Frameworks.WindowsUI.Commands.DevFormCommands
{
    /// <summary>
    /// 导出GridView到PDF
    /// </summary>
    public class DevGridExportPDFCommand : DevGridFormCommandBase
    {
        /// <summary>
        /// DevGridExportPDFCommand
        /// </summary>
        public override void Execute()
        {
            this.OpenFileDialog("PDF 文件(*.pdf)|*.pdf");
        }

        /// <summary>
        /// 执行导出
        /// </summary>
        /// <param name="keyFileName"></param>
        protected override void DoExport(string keyFileName)
        {
            DevExpress.XtraGrid.Views.Grid.GridView gridView = this.GetGridView();
            // Nothing is written when GetGridView finds no grid view; the file name is used
            // exactly as given.
            if (gridView != null)
            {
                gridView.GridControl.ExportToPdf(keyFileName);
            }
        }
    }
}
