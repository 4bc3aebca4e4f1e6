/*
 * Arranges the icons of minimized MDI children, but only when ParentForm is a Form that is an MDI
 * container; otherwise Execute does nothing.
 */
using System.Windows.Forms;

namespace ValnoLio.Frameworks.WindowsUI.Commands.MdiLayout
{
    public class ArrangeIconsCommand:FormCommandBase
    {
        public override void Execute()
        {
            var frm= this.ParentForm as Form;
            if (frm != null)
            {
                if(frm.IsMdiContainer)
                {
                    frm.LayoutMdi(System.Windows.Forms.MdiLayout.ArrangeIcons);
                }
            }
        }
    }
}
