/*
 * Cascades the MDI children of ParentForm. Execute does nothing when ParentForm is not a Form or
 * is not an MDI container.
 */
using System.Windows.Forms;

namespace ValnoLio.Frameworks.WindowsUI.Commands.MdiLayout
{
    public class CascadeCommand : FormCommandBase
    {
        /// <summary>
        /// 召唤命令
        /// </summary>
        public override void Execute()
        {
            Form form = this.ParentForm as Form;
            if (form != null && form.IsMdiContainer)
            {
                form.LayoutMdi(System.Windows.Forms.MdiLayout.Cascade);
            }
        }
    }
}
