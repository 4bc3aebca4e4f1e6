/*
 * Prints the grid: Execute does nothing without a view or when the grid control reports printing
 * unavailable; otherwise it turns on PrintDetails so detail views print too, then prints.
 */
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;

namespace ValnoLio.Frameworks.WindowsUI.Commands.DevFormCommands
{
    public class DevGridPrintCommand : DevGridFormCommandBase
    {
        public override void Execute()
        {
            var gridView = GetGridView();
            if (gridView != null&&gridView.GridControl.IsPrintingAvailable)
            {
                gridView.OptionsPrint.PrintDetails = true;
                gridView.GridControl.Print();
            }
        }
    }
}
