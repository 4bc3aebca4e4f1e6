/*
 * Fixed-size modal form with a user-name box, a masked password box and OK/Cancel buttons whose
 * DialogResult values close it. OK stays disabled until the trimmed user name is non-empty. Its
 * properties give LoginDialog the trimmed name, the raw password and the owning main form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ValnoLio.Frameworks.WindowsUI.Forms
{
    /// <summary>
    /// 登录窗体：输入用户名和密码
    /// </summary>
    public class LoginDlg : Form
    {
        private Label labelUser;
        private Label labelPassword;
        private TextBox textBoxUser;
        private TextBox textBoxPassword;
        private Button buttonOK;
        private Button buttonCancel;
        private IFormMain frmMain;

        /// <summary>
        /// 构造函数
        /// </summary>
        public LoginDlg()
        {
            InitializeComponent();
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.labelUser = new Label();
            this.labelPassword = new Label();
            this.textBoxUser = new TextBox();
            this.textBoxPassword = new TextBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // labelUser
            // 
            this.labelUser.Location = new Point(12, 15);
            this.labelUser.Name = "labelUser";
            this.labelUser.Size = new Size(60, 20);
            this.labelUser.Text = "用户名：";
            // 
            // labelPassword
            // 
            this.labelPassword.Location = new Point(12, 45);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new Size(60, 20);
            this.labelPassword.Text = "密码：";
            // 
            // textBoxUser
            // 
            this.textBoxUser.Location = new Point(78, 12);
            this.textBoxUser.Name = "textBoxUser";
            this.textBoxUser.Size = new Size(180, 21);
            this.textBoxUser.TextChanged += new EventHandler(this.textBoxUser_TextChanged);
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new Point(78, 42);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new Size(180, 21);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Enabled = false;
            this.buttonOK.Location = new Point(102, 76);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 25);
            this.buttonOK.Text = "登录";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(183, 76);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 25);
            this.buttonCancel.Text = "取消";
            // 
            // LoginDlg
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(272, 112);
            this.Controls.Add(this.labelUser);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.textBoxUser);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "登录";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region 属性

        /// <summary>
        /// 主窗体
        /// </summary>
        public IFormMain FrmMain
        {
            get { return frmMain; }
            set { frmMain = value; }
        }

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName
        {
            // The name is trimmed, so "  admin " reads as "admin"; the password below is returned
            // exactly as typed, spaces included.
            get { return this.textBoxUser.Text.Trim(); }
            // Clearing the password here means a prefilled name is never shown with an earlier
            // password.
            set { this.textBoxUser.Text = value; this.textBoxPassword.Text = string.Empty; }
        }

        /// <summary>
        /// 密码
        /// </summary>
        public string Password
        {
            get { return this.textBoxPassword.Text; }
        }

        #endregion

        #region 事件

        /// <summary>
        /// 有用户名才能登录
        /// </summary>
        private void textBoxUser_TextChanged(object sender, EventArgs e)
        {
            // Whitespace-only input counts as empty, so "   " keeps OK disabled.
            this.buttonOK.Enabled = this.textBoxUser.Text.Trim().Length > 0;
        }

        #endregion
    }
}
