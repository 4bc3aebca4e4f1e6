using System.Collections.Generic;

namespace ValnoLio.Frameworks.WindowsUI.Menus
{
    /// <summary>
    /// 菜单项实体
    /// </summary>
    public class MenuItemEntity : IMenuItemEntity
    {
        #region IMenuItemEntity 成员

        /// <summary>编号</summary>
        public string Id { get; set; }

        /// <summary>文字</summary>
        public string Text { get; set; }

        /// <summary>命令类型名</summary>
        public string Handler { get; set; }

        /// <summary>目标（窗体类型名，或“程序,参数”）</summary>
        public string Target { get; set; }

        /// <summary>图标资源名</summary>
        public string Icon { get; set; }

        /// <summary>DevExpress 菜单项类型名</summary>
        public string Type { get; set; }

        /// <summary>选中方式（见 MenuCheckStyle）</summary>
        public int CheckStyle { get; set; }

        /// <summary>DevExpress 绘制方式</summary>
        public int PaintStyle { get; set; }

        /// <summary>可用</summary>
        public bool Enabled { get; set; }

        /// <summary>之前加分隔线</summary>
        public bool BeginGroup { get; set; }

        /// <summary>快捷键</summary>
        public string Shortcut { get; set; }

        /// <summary>DevExpress 分类</summary>
        public string Category { get; set; }

        /// <summary>工具条停靠位置</summary>
        public int DockStyle { get; set; }

        /// <summary>工具条停靠列</summary>
        public int DockColumn { get; set; }

        /// <summary>工具条停靠行</summary>
        public int DockRow { get; set; }

        /// <summary>上级菜单项</summary>
        public IMenuItemEntity Parent { get; set; }

        /// <summary>子菜单项</summary>
        public List<IMenuItemEntity> Childs { get; set; }

        #endregion
    }
}
