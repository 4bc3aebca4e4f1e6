/*
 * Exports the grid to plain text: Execute passes a .txt filter to the inherited OpenFileDialog,
 * and the DoExport override writes the grid control to the given path when a view exists.
 */
using ValnoLio.Frameworks.WindowsUI.Commons;

namespace ValnoLio.Frameworks.WindowsUI.Commands.DevFormCommands
{
    public class DevGridExportTextCommand : DevGridFormCommandBase
    {
        public override void Execute()
        {
            OpenFileDialog("文本文件(*.txt)|*.txt");
        }

        protected override void DoExport(string keyFileName)
        {
            var gridView = GetGridView();
            if (gridView != null)
            {
                gridView.GridControl.ExportToText(keyFileName);
            }
        }
    }
}
