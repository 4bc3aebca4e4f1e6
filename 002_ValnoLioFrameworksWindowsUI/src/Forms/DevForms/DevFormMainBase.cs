/*
 * Main form base that makes itself an MDI container and holds an XtraTabbedMdiManager for showing
 * MDI children as tabs. Both constructors run InitializeComponent, the second only after the base
 * constructor has taken the login dialog. Dispose releases the manager before disposing the base
 * form.
 */
using DevExpress.XtraTabbedMdi;

namespace ValnoLio.Frameworks.WindowsUI.Forms.DevForms
{
    /// <summary>
    /// DevExpress MDI 主窗体父类：可切换选项卡式子窗体
    /// </summary>
    public class DevFormMainBase : DevFormBase
    {
        /// <summary>
        /// 选项卡式 MDI 管理器（MdiParent 为本窗体时以选项卡显示子窗体）
        /// </summary>
        internal XtraTabbedMdiManager xtraTabbedMdiManager;

        /// <summary>
        /// 构造函数
        /// </summary>
        public DevFormMainBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="loginDlg">登录对话框</param>
        public DevFormMainBase(LoginDialog loginDlg)
            : base(loginDlg)
        {
            InitializeComponent();
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Skipped when the manager was never created.
            if (disposing && this.xtraTabbedMdiManager != null)
            {
                this.xtraTabbedMdiManager.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.xtraTabbedMdiManager = new XtraTabbedMdiManager();
            this.IsMdiContainer = true;
            this.Name = "DevFormMainBase";
            this.Text = "DevFormMainBase";
        }
    }
}
