/*
 * Toggles the grid view's ShowAutoFilterRow option: Execute reads its current value through
 * SetOptions by property name and writes back the negation, so each run flips it; without a view
 * nothing changes.
 */
using DevExpress.Utils;

namespace ValnoLio.Frameworks.WindowsUI.Commands.DevFormCommands
{
    public class DevGridAutoFilterCommand : DevGridFormCommandBase
    {
        public override void Execute()
        {
            var view = GetGridView();
            if (view != null)
            {
                bool value=SetOptions.OptionValueByString("ShowAutoFilterRow", view.OptionsView);
                SetOptions.SetOptionValueByString("ShowAutoFilterRow", view.OptionsView, !value);
            }
        }
    }
}
