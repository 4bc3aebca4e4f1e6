namespace ValnoLio.Frameworks.WindowsUI.Menus
{
    /// <summary>
    /// 菜单项的选中方式（菜单配置的 checkstyle 值）
    /// </summary>
    public static class MenuCheckStyle
    {
        /// <summary>不可选中</summary>
        public const int None = 0;

        /// <summary>可选中，初始未选中</summary>
        public const int UnChecked = 1;

        /// <summary>可选中，初始选中</summary>
        public const int Checked = 2;
    }
}
