/*
 * Pins the grid view's focused column to the right edge by setting its Fixed style to
 * FixedStyle.Right. Nothing happens when GetGridView returns null or no column has focus.
 */
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;

namespace ValnoLio.Frameworks.WindowsUI.Commands.DevFormCommands
{
    public class DevGridColumnRightCommand : DevGridFormCommandBase
    {
        public override void Execute()
        {
            GridView currentView = this.GetGridView();
            if (currentView != null)
            {
                GridColumn column = currentView.FocusedColumn;
                if (column != null) column.Fixed = FixedStyle.Right;
            }
        }
    }
}
