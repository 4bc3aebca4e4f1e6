/*
 * Switches MDI display by a toggle bar button: when the button is down, the tabbed MDI manager
 * attaches to the main form and the WindowsLayout category is disabled; when up, the manager
 * detaches and the category is re-enabled.
 */
using System.Windows.Forms;
using DevExpress.XtraBars;
using ValnoLio.Frameworks.WindowsUI.Forms.DevForms;

namespace ValnoLio.Frameworks.WindowsUI.Commands.MdiLayout
{
    public class OptionCardCommand : FormCommandBase
    {
        public override void Execute()
        {
            var cf = this.ParentForm as DevFormMainBase;
            if (cf != null)
            {
                var barButton=this.CurrentMenuItem as BarButtonItem;
                if(barButton!=null)
                {
                    cf.xtraTabbedMdiManager.MdiParent = barButton.Down == true ? cf : null;
                    this.ParentForm.SetCategoryEnable("WindowsLayout", barButton.Down != true);
                }
            }
        }
    }
}
