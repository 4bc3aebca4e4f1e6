/*
 * Builds the list of menu item entities for a data path and target name.
 */
using System.Collections.Generic;
using DevExpress.XtraBars;

namespace ValnoLio.Frameworks.WindowsUI.Menus
{
    public interface IMenuEntitysProvider
    {
        List<IMenuItemEntity> GetMenuItemEntitys(string dataPath, string target);
    }
}
