/*
 * Tiles ParentForm's MDI children vertically, doing nothing unless ParentForm is a Form that is an
 * MDI container.
 */
using System.Windows.Forms;

namespace ValnoLio.Frameworks.WindowsUI.Commands.MdiLayout
{
    public class VerticalCommand : FormCommandBase
    {
        public override void Execute()
        {
            Form win = this.ParentForm as Form;
            if (win != null&&win.IsMdiContainer==true)
            {
                win.LayoutMdi(System.Windows.Forms.MdiLayout.TileVertical);
            }
        }
    }
}
