/*
 * Single-line text prompt form that implements IInputBoxForm. ShowInputBox fills the prompt and
 * caption and shows the form modally, and GetResultText afterwards reads the text only if the form
 * closed with OK. The static Show wraps that sequence in a using block for one-off use.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ValnoLio.Frameworks.WindowsUI.Forms.SystemForms
{
    /// <summary>
    /// 输入框：提示用户输入一行文字
    /// </summary>
    public class InputBox : Form, IInputBoxForm
    {
        private Label labelTip;
        private TextBox textBoxInput;
        private Button buttonOK;
        private Button buttonCancel;

        /// <summary>
        /// 构造函数
        /// </summary>
        public InputBox()
        {
            InitializeComponent();
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.labelTip = new Label();
            this.textBoxInput = new TextBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // labelTip
            // 
            this.labelTip.Location = new Point(12, 9);
            this.labelTip.Name = "labelTip";
            this.labelTip.Size = new Size(300, 20);
            // 
            // textBoxInput
            // 
            this.textBoxInput.Location = new Point(12, 32);
            this.textBoxInput.Name = "textBoxInput";
            this.textBoxInput.Size = new Size(300, 21);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(156, 64);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 25);
            this.buttonOK.Text = "确定";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(237, 64);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 25);
            this.buttonCancel.Text = "取消";
            // 
            // InputBox
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(324, 100);
            this.Controls.Add(this.labelTip);
            this.Controls.Add(this.textBoxInput);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InputBox";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region IInputBoxForm 成员

        /// <summary>
        /// 模态显示输入框
        /// </summary>
        /// <param name="paramTip">提示</param>
        public void ShowInputBox(string paramTip)
        {
            // The one-argument overload leaves the window title empty.
            ShowInputBox(paramTip, string.Empty);
        }

        /// <summary>
        /// 模态显示输入框
        /// </summary>
        /// <param name="paramTip">提示</param>
        /// <param name="paramCaption">标题</param>
        public void ShowInputBox(string paramTip, string paramCaption)
        {
            this.labelTip.Text = paramTip;
            this.Text = paramCaption;
            this.ShowDialog();
        }

        /// <summary>
        /// 输入的文字（取消时为null）
        /// </summary>
        public string GetResultText()
        {
            // Reads the DialogResult set when the form closed, so it returns null before any
            // display, after Cancel or after the close button; an accepted empty box returns ""
            // rather than null, which keeps OK-with-nothing apart from a cancel.
            return this.DialogResult == DialogResult.OK ? this.textBoxInput.Text : null;
        }

        #endregion

        #region 静态方法

        /// <summary>
        /// 显示输入框，返回输入的文字（取消时为null）
        /// </summary>
        /// <param name="prompt">提示</param>
        /// <param name="caption">标题</param>
        public static string Show(string prompt, string caption)
        {
            // The result is read before the using block disposes the form.
            using (InputBox inputBox = new InputBox())
            {
                inputBox.ShowInputBox(prompt, caption);
                return inputBox.GetResultText();
            }
        }

        #endregion
    }
}
