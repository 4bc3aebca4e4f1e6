/*
 * Bundles the menu item entity, the main form and the plugins directory that belong to one menu
 * command; each property wraps its field with no checks, so any may be null.
 */
using ValnoLio.Frameworks.WindowsUI.Menus;
using ValnoLio.Frameworks.WindowsUI.Forms;

namespace ValnoLio.Frameworks.WindowsUI.Commands
{
    internal class MenuCommandInfo
    {
        private IMenuItemEntity _menuItemEntity;

        public IMenuItemEntity MenuItemEntity
        {
            get { return _menuItemEntity; }
            set { _menuItemEntity = value; }
        }

        private IFormMain _formMain;

        public IFormMain FormMain
        {
            get { return _formMain; }
            set { _formMain = value; }
        }

        private string _pluginsDirectory;

        public string PluginsDirectory
        {
            get { return _pluginsDirectory; }
            set { _pluginsDirectory = value; }
        }
    }
}
