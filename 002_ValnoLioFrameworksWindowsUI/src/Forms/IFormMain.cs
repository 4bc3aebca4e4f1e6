/*
 * Main form contract: the form builds menus, toolbars and popup menus from a data path, with or
 * without a target name. It enables or disables bar items and categories by name and receives the
 * save-all command. PluginsDirectory and MenuEntitysProvider are settable, and LoginDLG exposes
 * the login dialog.
 */
using System;
using ValnoLio.Frameworks.WindowsUI.Menus;

namespace ValnoLio.Frameworks.WindowsUI.Forms
{
    public interface IFormMain : IFormPlugin, IDisposable
    {
        /// <summary>
        /// 插件目录
        /// </summary>
        string PluginsDirectory { get; set; }
        /// <summary>
        /// 菜单提供者
        /// </summary>
        IMenuEntitysProvider MenuEntitysProvider { get; set; }
        LoginDialog LoginDLG { get; }
        void InitMenus(string dataPath, string target);
        void InitMenus(string dataPath);
        void InitTools(string dataPath, string target);
        void InitTools(string dataPath);
        void InitPopupMenus(string dataPath, string target);
        void InitPopupMenus(string dataPath);
        void SetBarItemEnable(string barName, bool enable);
        void SetCategoryEnable(string categoryName,bool enable);
        void ChangeStatus();

        void Show();
        void Hide();
        void SaveAllCommandExecuted();
    }
}
