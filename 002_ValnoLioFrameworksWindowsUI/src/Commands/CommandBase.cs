/*
 * Base for commands: subclasses supply Execute and may read Tag, a data object assigned by whoever
 * creates the command, documented as the menu item entity.
 */
namespace ValnoLio.Frameworks.WindowsUI.Commands
{
    /// <summary>
    /// 命令基类
    /// </summary>
    public abstract class CommandBase : ICommand
    {
        #region ICommand 成员

        private object tag;

        /// <summary>
        /// 命令附带的数据（菜单项实体）
        /// </summary>
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// 执行命令
        /// </summary>
        public abstract void Execute();

        #endregion
    }
}
