/*
 * Lets a form hand out its current DevExpress GridControl.
 */
using DevExpress.XtraGrid;

namespace ValnoLio.Frameworks.WindowsUI.Forms.DevForms
{
    public interface IDevGridForm
    {
        GridControl GetCurrnetGrid();
    }
}
