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
                GridView view = gridView.GridControl.MainView as GridView;
                view.OptionsPrint.PrintDetails = true;
                gridView.GridControl.Print();
            }
        }
    }
}
