/*
 * Hosts a long-running IService behind a tray icon, using a hidden form that does not appear in
 * the taskbar. Initialize, or the property setters, must supply the service and console window
 * before the form loads. The Load handler then routes the service's messages to tray balloons,
 * hands the service to the console, and initializes and starts it. The tray icon and the console
 * menu item show or hide the console through SetVisible, which marshals onto the console's thread.
 * A user close may require a quit password and then asks for confirmation before the service is
 * stopped, disposed and the application exits.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ValnoLio.Frameworks.Commons.Delegates;
using ValnoLio.Frameworks.Commons.Interfaces;

namespace ValnoLio.Frameworks.WindowsUI.Forms.SystemForms
{
    /// <summary>
    /// 工作窗体基础类
    /// </summary>
    public partial class FormServiceBase : Form
    {
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem 控制台ToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem ExitToolStripMenuItem;
        private NotifyIcon notifyIcon1;
        /// <summary>
        /// Console window that the tray shows and hides; Load throws if it is null.
        /// </summary>
        private IServiceConsole consoleForm;
        /// <summary>
        /// Service hosted by this form. Load throws when it is null, and closing stops and disposes
        /// it.
        /// </summary>
        private IService service;
        private string serviceName;
        /// <summary>
        /// A null or empty quit password means closing needs only the confirmation dialog.
        /// </summary>
        private string quitPassword;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 设置显示状态委托
        /// </summary>
        /// <param name="isVisible"></param>
        private delegate void SetVisibleHandler(bool isVisible);

        /// <summary>
        /// 发送消息委托
        /// </summary>
        /// <param name="paramMessage"></param>
        private delegate void SendMessageHandler(string paramMessage);

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Disposing the container also disposes the tray icon and its context menu, because
            // both were created with it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器生成的代码
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.控制台ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.ExitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.控制台ToolStripMenuItem,
            this.toolStripSeparator1,
            this.toolStripSeparator2,
            this.ExitToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(125, 60);
            this.contextMenuStrip1.Text = "操作";
            // 
            // 控制台ToolStripMenuItem
            // 
            this.控制台ToolStripMenuItem.Name = "控制台ToolStripMenuItem";
            this.控制台ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.控制台ToolStripMenuItem.Text = "控制台";
            this.控制台ToolStripMenuItem.Click += new System.EventHandler(this.控制台ToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(121, 6);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(121, 6);
            // 
            // ExitToolStripMenuItem
            // 
            this.ExitToolStripMenuItem.Name = "ExitToolStripMenuItem";
            this.ExitToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.ExitToolStripMenuItem.Text = "退出服务";
            this.ExitToolStripMenuItem.Click += new System.EventHandler(this.ExitToolStripMenuItem_Click);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Text = "notifyIcon1";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
            // 
            // FormServiceBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Name = "FormServiceBase";
            this.ShowInTaskbar = false;
            this.Text = "FormServiceBase";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.FormServiceBase_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormServiceBase_FormClosing);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public FormServiceBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 控制台
        /// </summary>
        public IServiceConsole ConsoleForm
        {
            get { return consoleForm; }
            set { consoleForm = value; }
        }

        /// <summary>
        /// 服务
        /// </summary>
        public virtual IService Service
        {
            get { return service; }
            set { service = value; }
        }

        /// <summary>
        /// 服务名称
        /// </summary>
        public virtual string ServiceName
        {
            get { return serviceName; }
            set { serviceName = value; }
        }

        /// <summary>
        /// 服务图标
        /// </summary>
        public Icon ServiceIcon
        {
            // Stored directly on the tray icon, so setting it changes the icon shown in the
            // notification area.
            get { return this.notifyIcon1.Icon; }
            set { this.notifyIcon1.Icon = value; }
        }
        
        /// <summary>
        /// 退出窗口所用的密码
        /// </summary>
        public string QuitPassword
        {
            get { return quitPassword; }
            set { quitPassword = value; }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="serviceIcon"></param>
        /// <param name="service"></param>
        /// <param name="consoleForm"></param>
        public virtual void Initialize(Icon serviceIcon, IService service, IServiceConsole consoleForm)
        {
            this.Initialize(serviceIcon, service, consoleForm, null);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="serviceIcon"></param>
        /// <param name="service"></param>
        /// <param name="consoleForm"></param>
        /// <param name="quitPassword"></param>
        public virtual void Initialize(Icon serviceIcon, IService service, IServiceConsole consoleForm,string quitPassword)
        {
            // Reading service.Name throws for a null service, after only the icon has been set.
            // The tray tooltip starts out as the service name.
            this.ServiceIcon = serviceIcon;
            this.ServiceName = service.Name;
            this.Service = service;
            this.ConsoleForm = consoleForm;
            this.QuitPassword = quitPassword;
            this.notifyIcon1.Text = this.ServiceName;
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="paramMessage"></param>
        protected virtual void SendMessage(string paramMessage)
        {
            // When called from another thread, the method re-queues itself onto the form's UI
            // thread with BeginInvoke and returns at once, so callers do not wait for the tray to
            // update.
            if (this.InvokeRequired)
            {
                SendMessageHandler handler = new SendMessageHandler(this.SendMessage);
                this.BeginInvoke(handler, new object[] { paramMessage });
                return;
            }
            lock (this)
            {
                // Messages longer than 240 characters are cut to 240 before the timestamp is
                // appended; a null message throws here.
                if (paramMessage.Length > 240)
                    paramMessage = paramMessage.Substring(0, 240);                
                string tipText = paramMessage + " " + DateTime.Now.ToString();
                // The tooltip keeps only the first 63 characters of message plus timestamp. For
                // example, with a 240-character message the tooltip shows just its first 63
                // characters, while the balloon shows the whole message with the time.
                this.notifyIcon1.Text = tipText.Length > 63 ? tipText.Substring(0, 63) : tipText;
                this.notifyIcon1.BalloonTipTitle = this.ServiceName;
                this.notifyIcon1.BalloonTipText = paramMessage + " " + DateTime.Now.ToString();
                // The balloon is requested with a 1000 ms timeout.
                this.notifyIcon1.ShowBalloonTip(1000);
            }
        }

        /// <summary>
        /// 设置显示状态
        /// </summary>
        /// <param name="isVisible"></param>
        protected void SetVisible(bool isVisible)
        {
            // ConsoleForm must be non-null here. When the call comes from outside the console's
            // thread, it is queued on that thread via BeginInvoke and returns immediately.
            if (this.ConsoleForm.InvokeRequired)
            {
                SetVisibleHandler handler = new SetVisibleHandler(this.SetVisible);
                this.ConsoleForm.BeginInvoke(handler, new object[] { isVisible });
            }
            else
            {
                // Only a real change is acted on: asking to show a console that is already
                // visible, or to hide one that is hidden, does nothing.
                if (this.ConsoleForm.IsVisible == false && isVisible == true)
                {
                    this.ConsoleForm.ShowMe();
                }
                else if (this.ConsoleForm.IsVisible == true && isVisible == false)
                {
                    this.ConsoleForm.HideMe();
                }

            }
        }

        /// <summary>
        /// 加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormServiceBase_Load(object sender, EventArgs e)
        {
            // The host form hides itself as soon as it loads; the tray icon is the visible entry
            // point.
            this.ShowInTaskbar = false;
            this.Hide();
            // These exceptions occur when neither Initialize nor the property setters supplied the
            // service and the console.
            if (this.Service == null)
                throw new Exception("Service 为空！");
            if (this.ConsoleForm == null)
                throw new Exception("控制台窗体为空");

            // Subscribing before Initialize and Start lets messages raised during startup reach
            // the tray balloon.
            this.Service.OnMessage += new OnMessageHandler(Service_OnMessage);
            this.ConsoleForm.Service = this.Service;
            this.Service.Initialize();
            this.Service.Start();
            // An empty service name is shown as a placeholder label in the startup notice.
            SendMessage((!string.IsNullOrEmpty(this.ServiceName) ? this.ServiceName : "[未命名服务]") + " 启动成功！");
        }

        /// <summary>
        /// 服务消息接收
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Service_OnMessage(object sender, OnMessageEventArgs e)
        {
            this.SendMessage(e.Message);
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormServiceBase_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Prompts apply only when the user closes the form. Other close reasons, such as
            // Windows shutting down, close without prompting and without stopping the service
            // here.
            if (e.CloseReason.Equals(CloseReason.UserClosing))
            {
                //判断是否需要密码认证
                if (!string.IsNullOrEmpty(this.QuitPassword))
                {
                    string passwordInput = InputBox.Show("请输入退出密码：", "退出密码");
                    // The entered text must equal the password exactly, as an ordinal,
                    // case-sensitive comparison; a mismatch cancels the close.
                    if (!this.QuitPassword.Equals(passwordInput))
                    {
                        MessageBox.Show("退出密码错误！");
                        e.Cancel = true;
                        return;
                    }
                }
                //确认是否退出
                DialogResult dResult = MessageBox.Show("您确定要关闭" + this.ServiceName + "吗？", "提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (dResult == DialogResult.OK)
                {
                    // Stop runs only for an active service, while Dispose always runs;
                    // Application.Exit then ends the message loop. With a null Service, the form
                    // closes without calling Application.Exit.
                    if (this.Service != null)
                    {
                        if (this.Service.IsActive)
                            this.Service.Stop();
                        this.Service.Dispose();
                        Application.Exit();
                    }
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// 托盘双击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Flips the console's visibility: a hidden console is shown and a shown console is
            // hidden.
            this.SetVisible(!this.ConsoleForm.IsVisible);
        }

        /// <summary>
        /// 控制台菜单点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 控制台ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // This menu item only shows the console; it never hides it.
            if (!this.ConsoleForm.IsVisible)
            {
                this.SetVisible(true);
            }
        }

        /// <summary>
        /// 退出菜单点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, so the quit password and confirmation apply to this menu
            // choice as well.
            this.Close();
        }
    }
}
