/*
 * Minimizes every MDI child of the parent form by setting each child's WindowState; when
 * ParentForm is not a Form or not an MDI container, Execute changes nothing.
 */
using System.Windows.Forms;

namespace ValnoLio.Frameworks.WindowsUI.Commands.MdiLayout
{
    public class MinAllMdiCommand : FormCommandBase
    {
        public override void Execute()
        {
            var frm = this.ParentForm as Form;
            if(frm!=null)
            {
                if(frm.IsMdiContainer)
                {
                    foreach (Form child in frm.MdiChildren)
                    {
                        child.WindowState = FormWindowState.Minimized;
                    }
                }
            }
        }
    }
}
