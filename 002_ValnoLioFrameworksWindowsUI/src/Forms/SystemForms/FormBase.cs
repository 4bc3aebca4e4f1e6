/*
 * Plain Windows Forms counterpart of the DevExpress base form: the constructor builds a MenuStrip
 * and a ToolStripPanel and installs an XmlMenuEntitysProvider, and InitMenus and InitTools hand
 * the menu strip or the panel, with a data path, a target node, the provider and PluginsDirectory,
 * to SystemFormsMenusConstructor. The enable methods and the IFormMdi command handlers have empty
 * bodies here, so commands routed to this form do nothing unless a subclass overrides the virtual
 * ones.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ValnoLio.Frameworks.WindowsUI.Menus;
using ValnoLio.Frameworks.WindowsUI.Menus.SystemForms;

namespace ValnoLio.Frameworks.WindowsUI.Forms.SystemForms
{
    public class FormBase : Form, IFormMain, IFormMdi, IFormPlugin, IDisposable
    {
        private MenuStrip menuStripMain;
        private ToolStripPanel toolStripPanelMain;

        public FormBase()
        {
            InitializeComponent();
            MenuEntitysProvider = new XmlMenuEntitysProvider();
        }

        public FormBase(LoginDialog loginDialog)
            : this()
        {
            // Links the dialog back to this form through LoginDlg.FrmMain; a null argument throws
            // NullReferenceException after the parameterless constructor has run.
            LoginDLG = loginDialog;
            LoginDLG.LoginDlg.FrmMain = this;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The menu strip, added to Controls last, docks first, so the top-docked tool strip panel
        /// sits below it; the panel starts at zero height and the menu strip becomes MainMenuStrip.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStripMain = new MenuStrip();
            this.toolStripPanelMain = new ToolStripPanel();
            this.SuspendLayout();
            // 
            // menuStripMain
            // 
            this.menuStripMain.Location = new Point(0, 0);
            this.menuStripMain.Name = "menuStripMain";
            this.menuStripMain.Size = new Size(806, 24);
            this.menuStripMain.TabIndex = 0;
            this.menuStripMain.Text = "menuStrip1";
            // 
            // toolStripPanelMain
            // 
            this.toolStripPanelMain.Dock = DockStyle.Top;
            this.toolStripPanelMain.Location = new Point(0, 24);
            this.toolStripPanelMain.Name = "toolStripPanelMain";
            this.toolStripPanelMain.Orientation = Orientation.Horizontal;
            this.toolStripPanelMain.RowMargin = new Padding(3, 0, 0, 0);
            this.toolStripPanelMain.Size = new Size(806, 0);
            // 
            // FormBase
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(806, 604);
            this.Controls.Add(this.toolStripPanelMain);
            this.Controls.Add(this.menuStripMain);
            this.MainMenuStrip = this.menuStripMain;
            this.Name = "FormBase";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "FormBase";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private IContainer components = null;

        /// <summary>
        /// Defaults to the Plugins folder under the application base directory.
        /// </summary>
        private string pluginsDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins");
        public string PluginsDirectory
        {
            get { return this.pluginsDirectory; }
            set { this.pluginsDirectory = value; }
        }

        private IMenuEntitysProvider _menuEntitysProvider;
        public IMenuEntitysProvider MenuEntitysProvider
        {
            get { return _menuEntitysProvider; }
            set { _menuEntitysProvider = value; }
        }

        private LoginDialog _loginDialog;
        public LoginDialog LoginDLG
        {
            get { return _loginDialog; }
            protected set { _loginDialog = value; }
        }

        /// <summary>
        /// 初始化菜单
        /// </summary>
        public virtual void InitMenus(string dataPath, string target)
        {
            SystemFormsMenusConstructor.InitMenus(this, this.menuStripMain, dataPath, target, this.MenuEntitysProvider,
                this.PluginsDirectory);
        }

        /// <summary>
        /// Falls back to the "menuroot" target node; InitTools below does the same.
        /// </summary>
        public virtual void InitMenus(string dataPath)
        {
            InitMenus(dataPath, "menuroot");
        }

        /// <summary>
        /// 初始化工具栏
        /// </summary>
        public virtual void InitTools(string dataPath, string target)
        {
            SystemFormsMenusConstructor.InitTools(this, this.toolStripPanelMain, dataPath, target, this.MenuEntitysProvider,
                this.PluginsDirectory);
        }

        public virtual void InitTools(string dataPath)
        {
            InitTools(dataPath, "menuroot");
        }

        /// <summary>
        /// 初始化菜单
        /// </summary>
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

        #region IFormMdi接口

        public virtual void SaveAllCommandExecuted()
        {
        }

        public virtual void NewCommandExecuted()
        {
        }

        public virtual void OpenCommandExecuted()
        {
        }

        public virtual void CloseCommandExecuted()
        {
        }

        public virtual void SaveCommandExecuted()
        {
        }

        public virtual void PrintPerviewCommandExecuted()
        {
        }

        public virtual void PrintCommandExecuted()
        {
        }

        public virtual void CopyCommandExecuted()
        {
        }

        public virtual void CutCommandExecuted()
        {
        }

        public virtual void PasteCommandExecuted(IDataObject data)
        {
        }

        #endregion

        #region IFormMain接口

        void IFormMain.Show()
        {
            base.Show();
        }

        void IFormMain.Hide()
        {
            // this.Hide() binds to the inherited Control.Hide, not this explicit member, because
            // explicit interface members are reachable only through the interface, so there is no
            // recursion.
            this.Hide();
        }

        #endregion

        #region IFormPlugin Members

        bool IFormPlugin.IsMdiContainer
        {
            get
            {
                // Likewise refers to Form.IsMdiContainer, not this explicit property.
                return IsMdiContainer;
            }
            set
            {
                IsMdiContainer = value;
            }
        }

        #endregion
    }
}
