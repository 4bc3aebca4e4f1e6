/*
 * Exports the grid to HTML: Execute passes an .html filter to the inherited OpenFileDialog, and
 * the DoExport override writes the grid control to the given path when a view exists.
 */
using ValnoLio.Frameworks.WindowsUI.Commons;

namespace ValnoLio.Frameworks.WindowsUI.Commands.DevFormCommands
{
    public class DevGridExportHtmlCommand : DevGridFormCommandBase
    {
        public override void Execute()
        {
            OpenFileDialog("网页(*.html)|*.html");
        }

        protected override void DoExport(string keyFileName)
        {
            var gridView = GetGridView();
            if (gridView != null)
            {
                gridView.GridControl.ExportToHtml(keyFileName);
            }
        }
    }
}
