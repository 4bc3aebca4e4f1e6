/*
 * MDI main window that menu builders and plugins work against. The designer code creates a menu
 * strip and a top-docked tool strip panel. InitMenus and InitTools hand these controls, the menu
 * entity provider and the plugins folder to SystemFormsMenusConstructor to fill. The login
 * constructor also links the dialog back to this form. SaveAllCommandExecuted forwards a save to
 * each open child that implements IFormMdi.
 */
using System;
using System.Windows.Forms;
namespace ValnoLio.Frameworks.WindowsUI.Forms.SystemForms
{
    public class FormMainBase : Form, IFormMain, IFormPlugin
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private MenuStrip menuStripMain;
        private ToolStripPanel toolStripPanelMain;

        public FormMainBase()
        {
            InitializeComponent();
            // Set after InitializeComponent and before any InitMenus call. Assign
            // MenuEntitysProvider afterwards to load menus from another source, but do it before
            // calling InitMenus or InitTools.
            MenuEntitysProvider = new ValnoLio.Frameworks.WindowsUI.Menus.XmlMenuEntitysProvider();
        }

        /// <summary>
        /// Runs the default constructor first, so the controls and the XML provider already exist.
        /// loginDialog must not be null and must expose a non-null LoginDlg, because its FrmMain is
        /// set to this form right away.
        /// </summary>
        public FormMainBase(LoginDialog loginDialog)
            : this()
        {
            this.LoginDLG = loginDialog;
            this.LoginDLG.LoginDlg.FrmMain = this;
        }

        /// <summary>
        /// Defaults to a Plugins folder under the application base directory. Change it before
        /// InitMenus or InitTools so they search another folder.
        /// </summary>
        private string pluginsDirectory = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins");
        public string PluginsDirectory
        {
            get { return pluginsDirectory; }
            set { pluginsDirectory = value; }
        }

        private ValnoLio.Frameworks.WindowsUI.Menus.IMenuEntitysProvider menuEntitysProvider;
        public ValnoLio.Frameworks.WindowsUI.Menus.IMenuEntitysProvider MenuEntitysProvider
        {
            get { return menuEntitysProvider; }
            set { menuEntitysProvider = value; }
        }

        private LoginDialog loginDLG;
        public LoginDialog LoginDLG
        {
            get { return loginDLG; }
            // Only this class and subclasses can set it. It stays null when the parameterless
            // constructor is used, and LoginCommand then throws.
            protected set { loginDLG = value; }
        }

        public virtual void InitMenus(string dataPath, string target)
        {
            ValnoLio.Frameworks.WindowsUI.Menus.SystemForms.SystemFormsMenusConstructor.InitMenus(this, this.menuStripMain, dataPath, target, MenuEntitysProvider, PluginsDirectory);
        }
        public virtual void InitMenus(string dataPath)
        {
            // Uses "menuroot" as the default target, the same default InitTools uses.
            this.InitMenus(dataPath, "menuroot");
        }
        public virtual void InitTools(string dataPath, string target)
        {
            ValnoLio.Frameworks.WindowsUI.Menus.SystemForms.SystemFormsMenusConstructor.InitTools(this, this.toolStripPanelMain, dataPath, target, MenuEntitysProvider, PluginsDirectory);
        }
        public virtual void InitTools(string dataPath)
        {
            this.InitTools(dataPath, "menuroot");
        }

        public virtual void InitPopupMenus(string dataPath, string target)
        {

        }
        public virtual void InitPopupMenus(string dataPath)
        {

        }

        public void SetBarItemEnable(string barName, bool enable)
        {

        }

        public void SetCategoryEnable(string categoryName, bool enable)
        {

        }

        public virtual void ChangeStatus()
        {

        }

        /// <summary>
        /// 保存全部子窗体
        /// </summary>
        public virtual void SaveAllCommandExecuted()
        {
            // Children that do not implement IFormMdi are skipped and receive no save.
            foreach (Form child in this.MdiChildren)
            {
                if (child is IFormMdi)
                {
                    ((IFormMdi)child).SaveCommandExecuted();
                }
            }
        }
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStripMain = new System.Windows.Forms.MenuStrip();
            this.toolStripPanelMain = new System.Windows.Forms.ToolStripPanel();
            this.SuspendLayout();
            // 
            // menuStripMain
            // 
            this.menuStripMain.Location = new System.Drawing.Point(0, 0);
            this.menuStripMain.Name = "menuStripMain";
            this.menuStripMain.Size = new System.Drawing.Size(793, 24);
            this.menuStripMain.TabIndex = 0;
            this.menuStripMain.Text = "menuStrip1";
            // 
            // toolStripPanelMain
            // 
            this.toolStripPanelMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolStripPanelMain.Location = new System.Drawing.Point(0, 24);
            this.toolStripPanelMain.Name = "toolStripPanelMain";
            this.toolStripPanelMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.toolStripPanelMain.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.toolStripPanelMain.Size = new System.Drawing.Size(793, 0);
            // 
            // FormMdiBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(793, 586);
            this.Controls.Add(this.toolStripPanelMain);
            this.Controls.Add(this.menuStripMain);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStripMain;
            this.Name = "FormMdiBase";
            this.Text = "FormMdiBase";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        void IFormMain.Show()
        {
            base.Show();
        }

        void IFormMain.Hide()
        {
            this.Hide();
        }

        /// <summary>
        /// Passes straight through to Form.IsMdiContainer, which the designer code sets to true.
        /// </summary>
        bool IFormPlugin.IsMdiContainer
        {
            get
            {
                return base.IsMdiContainer;
            }
            set
            {
                base.IsMdiContainer = value;
            }
        }

        #endregion
    }
}
