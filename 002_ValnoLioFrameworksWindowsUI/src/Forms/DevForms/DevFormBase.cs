/*
 * Base DevExpress main form that builds menus and toolbars from menu data and answers the standard
 * file and edit commands. The constructor lays out a BarManager with a hidden main-menu bar and
 * installs an XmlMenuEntitysProvider; InitMenus and InitTools then pass the form, that BarManager,
 * a data path, a target node, the provider and PluginsDirectory to DevFormsMenusConstructor, so
 * those two must be set first. SetBarItemEnable and SetCategoryEnable later change Enabled on the
 * created items. Several command handlers are empty virtuals; the clipboard ones act on the
 * focused TextBoxBase.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraBars;
using ValnoLio.Frameworks.WindowsUI.Commands;
using ValnoLio.Frameworks.WindowsUI.Commons;
using ValnoLio.Frameworks.WindowsUI.Menus;
using ValnoLio.Frameworks.WindowsUI.Menus.DevForms;
using DevExpress.XtraEditors;

namespace ValnoLio.Frameworks.WindowsUI.Forms.DevForms
{
    /// <summary>
    /// DevExpress窗口父类
    /// </summary>
    public class DevFormBase : XtraForm, IFormMain, IFormMdi, IFormPlugin, IDisposable
    {
        private BarManager BarMainManager;
        private Bar MenuBar;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;

        public DevFormBase()
        {
            InitializeComponent();
            MenuEntitysProvider = new XmlMenuEntitysProvider();
        }

        /// <summary>
        /// Links the dialog back to this form through LoginDlg.FrmMain; a null loginDlg throws
        /// NullReferenceException after the parameterless constructor has already run.
        /// </summary>
        public DevFormBase(LoginDialog loginDlg)
            : this()
        {
            this.LoginDLG = loginDlg;
            this.LoginDLG.LoginDlg.FrmMain = this;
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
        /// Builds the BarManager with its four dock controls and main-menu bar inside
        /// BeginInit/EndInit; the bar starts hidden (Visible false).
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.BarMainManager = new BarManager(this.components);
            this.MenuBar = new Bar();
            this.barDockControlTop = new BarDockControl();
            this.barDockControlBottom = new BarDockControl();
            this.barDockControlLeft = new BarDockControl();
            this.barDockControlRight = new BarDockControl();
            ((ISupportInitialize)(this.BarMainManager)).BeginInit();
            this.SuspendLayout();
            // 
            // BarMainManager
            // 
            this.BarMainManager.Bars.AddRange(new Bar[] { this.MenuBar });
            this.BarMainManager.DockControls.Add(this.barDockControlTop);
            this.BarMainManager.DockControls.Add(this.barDockControlBottom);
            this.BarMainManager.DockControls.Add(this.barDockControlLeft);
            this.BarMainManager.DockControls.Add(this.barDockControlRight);
            this.BarMainManager.Form = this;
            this.BarMainManager.MainMenu = this.MenuBar;
            this.BarMainManager.MaxItemId = 0;
            // 
            // MenuBar
            // 
            this.MenuBar.BarName = "Main menu";
            this.MenuBar.DockCol = 0;
            this.MenuBar.DockRow = 0;
            this.MenuBar.DockStyle = BarDockStyle.Top;
            this.MenuBar.OptionsBar.MultiLine = true;
            this.MenuBar.OptionsBar.UseWholeRow = true;
            this.MenuBar.Text = "主菜单";
            this.MenuBar.Visible = false;
            // 
            // DevFormBase
            // 
            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(806, 604);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "DevFormBase";
            this.Text = "DevFormBase";
            ((ISupportInitialize)(this.BarMainManager)).EndInit();
            this.ResumeLayout(false);
        }

        private IContainer components = null;

        /// <summary>
        /// Defaults to a Plugins folder under the application base directory, for example C:\App\
        /// gives C:\App\Plugins.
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
        /// <summary>
        /// Set only by this class or subclasses; stays null when the parameterless constructor was
        /// used.
        /// </summary>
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
            DevFormsMenusConstructor.InitMenus(this, this.BarMainManager, dataPath, target, this.MenuEntitysProvider,
                this.PluginsDirectory);
        }

        /// <summary>
        /// Uses "menuroot" as the target node when none is given; InitTools below does the same.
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
            DevFormsMenusConstructor.InitTools(this, this.BarMainManager, dataPath, target, this.MenuEntitysProvider,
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

        /// <summary>
        /// Compares names case-insensitively by lowering both sides, so "FileSave" matches an item
        /// named "filesave"; every matching item changes and nothing happens when none match. A
        /// null barName, or an item with a null Name, throws NullReferenceException.
        /// </summary>
        public void SetBarItemEnable(string barName,bool enable)
        {
            barName = barName.ToLower();
            foreach (BarItem item in this.BarMainManager.Items)
            {
                if(item.Name.ToLower()==barName)
                {
                    item.Enabled = enable;
                }
            }

        }

        /// <summary>
        /// Sets Enabled on every bar item whose CategoryGuid equals the named category's Guid; an
        /// unknown name, when the lookup yields null, raises WindowsUIException rather than being
        /// ignored.
        /// </summary>
        public void SetCategoryEnable(string categoryName, bool enable)
        {
            BarManagerCategory category= this.BarMainManager.Categories[categoryName];
            if(category!=null)
            {
                foreach (BarItem item in this.BarMainManager.Items)
                {
                    if (item.CategoryGuid == category.Guid)
                    {
                        item.Enabled = enable;
                    }
                }
            }
            else
            {
                throw new WindowsUIException(string.Format("不存在此菜单分类：CategoryName{0}", categoryName));
            }
        }

        /// <summary>
        /// Does nothing here; a subclass override supplies behavior, as for the other empty
        /// handlers below.
        /// </summary>
        public virtual void ChangeStatus()
        {
        }

        /// <summary>
        /// Forwards Save to each MDI child that implements IFormMdi, in MdiChildren order; other
        /// children are skipped.
        /// </summary>
        public virtual void SaveAllCommandExecuted()
        {
            foreach (Form child in this.MdiChildren)
            {
                if (child is IFormMdi)
                {
                    ((IFormMdi)child).SaveCommandExecuted();
                }
            } 
        }

        public virtual void NewCommandExecuted()
        {
        }

        public virtual void OpenCommandExecuted()
        {
        }

        /// <summary>
        /// Closes this form itself, not the active MDI child.
        /// </summary>
        public virtual void CloseCommandExecuted()
        {
            this.Close();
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

        /// <summary>
        /// Acts only when the focused control is a TextBoxBase with a non-empty selection;
        /// otherwise the clipboard is left unchanged.
        /// </summary>
        public virtual void CopyCommandExecuted()
        {
            TextBoxBase txt = this.ActiveControl as TextBoxBase;
            if (txt != null)
            {
                if (!string.IsNullOrEmpty(txt.SelectedText))
                {
                    Clipboard.SetText(txt.SelectedText);
                }
            }
        }

        public virtual void CutCommandExecuted()
        {
            TextBoxBase txt = this.ActiveControl as TextBoxBase;
            if (txt != null)
            {
                if (!string.IsNullOrEmpty(txt.SelectedText))
                {
                    // Copies before clearing the selection, since clearing first would leave
                    // nothing to copy.
                    Clipboard.SetText(txt.SelectedText);
                    txt.SelectedText = string.Empty;
                }
            }
        }

        /// <summary>
        /// Reads plain text from data; when it is absent or empty, or no TextBoxBase has focus,
        /// nothing changes, else the text replaces the selection. A null data throws before these
        /// checks.
        /// </summary>
        public virtual void PasteCommandExecuted(IDataObject data)
        {
            TextBoxBase txt = this.ActiveControl as TextBoxBase;
            //判断Data是否是指定的Data格式类型的数据   
            object iData = data.GetData(DataFormats.Text);
            if (iData != null)
            {
                if (!string.IsNullOrEmpty(iData.ToString()) && txt!=null)
                {
                    txt.SelectedText = iData.ToString();
                }
            }
        }

        #region IForm接口

        void IFormMain.Show()
        {
            base.Show();
        }

        void IFormMain.Hide()
        {
            base.Hide();
        }

        #endregion

        #region IFormPlugin Members

        /// <summary>
        /// Passes IFormPlugin.IsMdiContainer straight through to Form.IsMdiContainer.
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
