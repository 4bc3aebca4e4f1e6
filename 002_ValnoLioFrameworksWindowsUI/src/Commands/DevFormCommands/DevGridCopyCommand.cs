/*
 * Copies from a DevExpress grid view: selected text inside an active text editor cell takes
 * priority, otherwise the grid's own selection goes to the clipboard.
 */
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;

namespace ValnoLio.Frameworks.WindowsUI.Commands.DevFormCommands
{
    /// <summary>
    /// 复制GridView的命令
    /// </summary>
    public class DevGridCopyCommand : DevGridFormCommandBase
    {
        /// <summary>
        /// DevGridCopyCommand
        /// </summary>
        public override void Execute()
        {
            DevExpress.XtraGrid.Views.Grid.GridView gridView = this.GetGridView();
            if (gridView != null)
            {
                if (gridView.ActiveEditor != null && gridView.ActiveEditor is TextEdit)
                {
                    // A text editor with nothing selected falls back to copying the grid
                    // selection, so the editor's Copy is only used when some text is actually
                    // selected.
                    if ((gridView.ActiveEditor as TextEdit).SelectionLength > 0)
                        (gridView.ActiveEditor as TextEdit).Copy();
                    else
                        gridView.CopyToClipboard();
                }
                else
                {
                    gridView.CopyToClipboard();
                }
            }
        }
    }
}
