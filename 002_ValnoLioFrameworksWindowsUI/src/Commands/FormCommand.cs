/*
 * Opens the form held in CurrentMdiForm inside ParentForm when ParentForm is an MDI container, and
 * otherwise as a free-standing window. Nothing happens when CurrentMdiForm is not a Form.
 */
using System;
using System.Windows.Forms;

namespace ValnoLio.Frameworks.WindowsUI.Commands
{
    public class FormCommand : FormCommandBase
    {
        public override void Execute()
        {
            System.Windows.Forms.Form currentForm = CurrentMdiForm as System.Windows.Forms.Form;
            System.Windows.Forms.Form form = ParentForm as System.Windows.Forms.Form;

            if (form != null && currentForm != null && form.IsMdiContainer)
            {
                foreach (Form f in form.MdiChildren)
                {
                    // Matching uses the exact runtime type, so only one child of each form class
                    // stays open. The existing child is reused, and the new instance is left
                    // unshown.
                    if (f.GetType().Equals(currentForm.GetType())) //如果当前窗口已经打开过
                    {
                        f.Activate();
                        f.WindowState = FormWindowState.Maximized;
                        return;
                    }
                }

                currentForm.MdiParent = form; //置为父窗口为当前活动的MDI窗口
                currentForm.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                currentForm.Show();
            }
            else if (currentForm != null)
            {
                currentForm.Show();
            }
        }
    }
}
