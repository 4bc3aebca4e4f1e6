/*
 * Modal error window that shows a message and the exception's full text and lets the user choose
 * Ignore or Abort. The choice is stored in a static field read through MyDialogResult, so it is
 * shared by every instance and outlives the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ValnoLio.Frameworks.WindowsUI.Forms.SystemForms
{
    /// <summary>
    /// 异常窗体：显示异常信息，由用户选择忽略或退出程序
    /// </summary>
    public class FormException : Form
    {
        private Label labelMessage;
        private TextBox textBoxDetail;
        private Button buttonIgnore;
        private Button buttonAbort;

        /// <summary>
        /// Starts as Ignore, so callers that read it before any error was shown see Ignore.
        /// </summary>
        private static DialogResult myDialogResult = DialogResult.Ignore;

        /// <summary>
        /// 构造函数
        /// </summary>
        public FormException()
        {
            InitializeComponent();
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.labelMessage = new Label();
            this.textBoxDetail = new TextBox();
            this.buttonIgnore = new Button();
            this.buttonAbort = new Button();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            this.labelMessage.Location = new Point(12, 9);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new Size(460, 36);
            this.labelMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // 
            // textBoxDetail
            // 
            this.textBoxDetail.Location = new Point(12, 48);
            this.textBoxDetail.Multiline = true;
            this.textBoxDetail.Name = "textBoxDetail";
            this.textBoxDetail.ReadOnly = true;
            this.textBoxDetail.ScrollBars = ScrollBars.Both;
            this.textBoxDetail.WordWrap = false;
            this.textBoxDetail.Size = new Size(460, 170);
            this.textBoxDetail.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // 
            // buttonIgnore
            // 
            this.buttonIgnore.DialogResult = DialogResult.Ignore;
            this.buttonIgnore.Location = new Point(296, 228);
            this.buttonIgnore.Name = "buttonIgnore";
            this.buttonIgnore.Size = new Size(84, 25);
            this.buttonIgnore.Text = "忽略";
            this.buttonIgnore.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // 
            // buttonAbort
            // 
            this.buttonAbort.DialogResult = DialogResult.Abort;
            this.buttonAbort.Location = new Point(388, 228);
            this.buttonAbort.Name = "buttonAbort";
            this.buttonAbort.Size = new Size(84, 25);
            this.buttonAbort.Text = "退出程序";
            this.buttonAbort.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // 
            // FormException
            // 
            this.AcceptButton = this.buttonIgnore;
            this.CancelButton = this.buttonIgnore;
            this.ClientSize = new Size(484, 262);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.textBoxDetail);
            this.Controls.Add(this.buttonIgnore);
            this.Controls.Add(this.buttonAbort);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormException";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "程序异常";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region 公共成员

        /// <summary>
        /// 用户最近一次的选择（忽略或退出程序）
        /// </summary>
        public static DialogResult MyDialogResult
        {
            get { return myDialogResult; }
        }

        /// <summary>
        /// 模态显示异常，结果记入 MyDialogResult
        /// </summary>
        /// <param name="message">异常消息</param>
        /// <param name="ex">异常（可为null）</param>
        public void ShowException(string message, Exception ex)
        {
            this.labelMessage.Text = message;
            // With a null exception the detail box repeats the message.
            this.textBoxDetail.Text = ex != null ? ex.ToString() : message;
            DialogResult result = this.ShowDialog();
            // Any result other than Abort becomes Ignore; this includes the close button (Cancel)
            // and Escape, which maps to the Ignore button.
            myDialogResult = result == DialogResult.Abort ? DialogResult.Abort : DialogResult.Ignore;
        }

        #endregion
    }
}
