/*
 * Extends the command base with context that the caller assigns before Execute runs: the main
 * form, the current MDI child and the menu item that triggered the command. The properties are
 * plain fields, so a command sees only what its caller set, and any property left unset stays
 * null.
 */
using ValnoLio.Frameworks.WindowsUI.Forms;

namespace ValnoLio.Frameworks.WindowsUI.Commands
{
    /// <summary>
    /// 窗体命令基类：由菜单执行，带主窗体、当前MDI子窗体和菜单项
    /// </summary>
    public abstract class FormCommandBase : CommandBase
    {
        #region 属性

        private IFormMain parentForm;
        private IFormMdi currentMdiForm;
        private object currentMenuItem;

        /// <summary>
        /// 主窗体
        /// </summary>
        public IFormMain ParentForm
        {
            get { return parentForm; }
            set { parentForm = value; }
        }

        /// <summary>
        /// 当前MDI子窗体（菜单目标窗体或活动子窗体）
        /// </summary>
        public IFormMdi CurrentMdiForm
        {
            get { return currentMdiForm; }
            set { currentMdiForm = value; }
        }

        /// <summary>
        /// 触发命令的菜单项
        /// </summary>
        public object CurrentMenuItem
        {
            get { return currentMenuItem; }
            set { currentMenuItem = value; }
        }

        #endregion
    }
}
