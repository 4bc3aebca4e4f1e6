/*
 * Hosts an IStateService in the tray and drives it through the run states Load, Main, Prepare and
 * UnLoad. The Load handler subscribes to the service's messages and state changes, hands the
 * service to the console, and switches the service to Load. When IsAutoStart is set, it then moves
 * the service on to Main. Context-menu items request state changes, and each RunStateChanged
 * notification updates, on the menu's thread, which item is checked and enabled. A user close may
 * demand a password and asks for confirmation, then moves the service to UnLoad if needed,
 * disposes it and exits the application.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ValnoLio.Frameworks.Commons.Delegates;
using ValnoLio.Frameworks.Commons.Interfaces;
using IContainer = System.ComponentModel.IContainer;

namespace ValnoLio.Frameworks.WindowsUI.Forms.SystemForms
{
    /// <summary>
    /// 状态服务窗口基础窗体
    /// </summary>
    public partial class FormStateServiceBase : Form
    {
        private NotifyIcon notifyIcon1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem 控制台ToolStripMenuItem;
        /// <summary>
        /// Menu item that requests the Load state; its click handler is toolStripMenuItem2_Click.
        /// </summary>
        private ToolStripMenuItem LoadToolStripMenuItem2;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem MainToolStripMenuItem;
        /// <summary>
        /// Menu item that requests the Prepare state, handled by StandbyToolStripMenuItem_Click.
        /// </summary>
        private ToolStripMenuItem PrepareToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        /// <summary>
        /// Quit item; its handler closes the form, which runs the closing prompts.
        /// </summary>
        private ToolStripMenuItem StopToolStripMenuItem;
        private IContainer components = null;
        /// <summary>
        /// Console window that the tray shows or hides; Load throws if it is null.
        /// </summary>
        private IStateServiceConsole consoleForm;
        /// <summary>
        /// Service whose run state the menu tracks; Load throws if it is null.
        /// </summary>
        private IStateService service;
        private string serviceName;
        /// <summary>
        /// When true, Load moves the service from Load straight on to Main.
        /// </summary>
        private bool isAutoStart;
        /// <summary>
        /// A null or empty value disables the password prompt on close.
        /// </summary>
        private string quitPassword;

        /// <summary>
        /// 服务状态改变委托
        /// </summary>
        /// <param name="currentState"></param>
        private delegate void ServiceStateChangedHandler(RunState currentState);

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
        /// 构造函数
        /// </summary>
        public FormStateServiceBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The container owns the tray icon and the context menu, so both are disposed with it.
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
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.控制台ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.LoadToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.MainToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PrepareToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.StopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Text = "notifyIcon1";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.控制台ToolStripMenuItem,
            this.toolStripSeparator1,
            this.LoadToolStripMenuItem2,
            this.MainToolStripMenuItem,
            this.PrepareToolStripMenuItem,
            this.toolStripSeparator2,
            this.StopToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(153, 148);
            // 
            // 控制台ToolStripMenuItem
            // 
            this.控制台ToolStripMenuItem.Name = "控制台ToolStripMenuItem";
            this.控制台ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.控制台ToolStripMenuItem.Text = "控制台";
            this.控制台ToolStripMenuItem.Click += new System.EventHandler(this.ConsoleToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(149, 6);
            // 
            // LoadToolStripMenuItem2
            // 
            this.LoadToolStripMenuItem2.Name = "LoadToolStripMenuItem2";
            this.LoadToolStripMenuItem2.Size = new System.Drawing.Size(152, 22);
            this.LoadToolStripMenuItem2.Text = "切换为装载态";
            this.LoadToolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            // 
            // MainToolStripMenuItem
            // 
            this.MainToolStripMenuItem.Name = "MainToolStripMenuItem";
            this.MainToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.MainToolStripMenuItem.Text = "切换为主态";
            this.MainToolStripMenuItem.Click += new System.EventHandler(this.MainToolStripMenuItem_Click);
            // 
            // PrepareToolStripMenuItem
            // 
            this.PrepareToolStripMenuItem.Name = "PrepareToolStripMenuItem";
            this.PrepareToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.PrepareToolStripMenuItem.Text = "切换为备态";
            this.PrepareToolStripMenuItem.Click += new System.EventHandler(this.StandbyToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(149, 6);
            // 
            // StopToolStripMenuItem
            // 
            this.StopToolStripMenuItem.Name = "StopToolStripMenuItem";
            this.StopToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.StopToolStripMenuItem.Text = "退出服务";
            this.StopToolStripMenuItem.Click += new System.EventHandler(this.CloseToolStripMenuItem_Click);
            // 
            // FormStateServiceBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.Name = "FormStateServiceBase";
            this.ShowInTaskbar = false;
            this.Text = "FormStateServiceBase";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.FormStateServiceBase_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormStateServiceBase_FormClosing);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// 控制台窗口
        /// </summary>
        public IStateServiceConsole ConsoleForm
        {
            get { return consoleForm; }
            set { consoleForm = value; }
        }

        /// <summary>
        /// 状态服务
        /// </summary>
        public virtual IStateService Service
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
            // Reads and writes the tray icon's image directly.
            get { return this.notifyIcon1.Icon; }
            set { this.notifyIcon1.Icon = value; }
        }

        /// <summary>
        /// 是否自动切换到主态
        /// </summary>
        public bool IsAutoStart
        {
            get { return isAutoStart; }
            set { isAutoStart = value; }
        }

        /// <summary>
        /// 退出服务需要输入的密码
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
        /// <param name="isAutoStart"></param>
        public virtual void Initialize(Icon serviceIcon, IStateService service, IStateServiceConsole consoleForm, bool isAutoStart)
        {
            this.Initialize(serviceIcon, service, consoleForm, isAutoStart, null);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="serviceIcon"></param>
        /// <param name="service"></param>
        /// <param name="consoleForm"></param>
        /// <param name="isAutoStart"></param>
        /// <param name="quitPassword"></param>
        public virtual void Initialize(Icon serviceIcon, IStateService service, IStateServiceConsole consoleForm, bool isAutoStart, string quitPassword)
        {
            // A null service throws at service.Name, after only the icon has been set. The tooltip
            // starts out as the service name.
            this.ServiceIcon = serviceIcon;
            this.ServiceName = service.Name;
            this.Service = service;
            this.ConsoleForm = consoleForm;
            this.IsAutoStart = isAutoStart;
            this.QuitPassword = quitPassword;
            this.notifyIcon1.Text = this.ServiceName;
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="paramMessage"></param>
        protected virtual void SendMessage(string paramMessage)
        {
            // When called off the UI thread, the method re-posts itself to that thread with
            // BeginInvoke and returns without waiting.
            if (this.InvokeRequired)
            {
                SendMessageHandler handler = new SendMessageHandler(this.SendMessage);
                this.BeginInvoke(handler, new object[] { paramMessage });
                return;
            }
            lock (this)
            {
                // Messages are capped at 240 characters before the timestamp is appended; a null
                // message throws here.
                if (paramMessage.Length > 240)
                    paramMessage = paramMessage.Substring(0, 240);
                string tipText = paramMessage + " " + DateTime.Now.ToString();
                // Only the first 63 characters of message plus timestamp fit the tooltip. For
                // example, a 100-character message loses its tail and the time in the tooltip,
                // while the balloon still shows both.
                this.notifyIcon1.Text = tipText.Length > 63 ? tipText.Substring(0, 63) : tipText;
                this.notifyIcon1.BalloonTipTitle = this.ServiceName;
                this.notifyIcon1.BalloonTipText = paramMessage + " " + DateTime.Now.ToString();
                this.notifyIcon1.ShowBalloonTip(1000);
            }
        }

        /// <summary>
        /// 设置控制台的显示状态
        /// </summary>
        /// <param name="isVisible"></param>
        protected void SetVisible(bool isVisible)
        {
            // Marshals onto the console's own thread when needed and returns; the queued call
            // re-enters this method on that thread.
            if (this.ConsoleForm.InvokeRequired)
            {
                SetVisibleHandler handler = new SetVisibleHandler(this.SetVisible);
                this.ConsoleForm.BeginInvoke(handler, new object[] { isVisible });
            }
            else
            {
                // A request that matches the current visibility is ignored.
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
        /// Form Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormStateServiceBase_Load(object sender, EventArgs e)
        {
            // The host form hides itself as soon as it loads; the tray icon is the visible entry
            // point.
            this.ShowInTaskbar = false;
            this.Hide();
            if (this.Service == null)
                throw new Exception("Service 为空！");
            if (this.ConsoleForm == null)
                throw new Exception("控制台窗体为空");
            // Both handlers are attached before the first state change, so the Load transition
            // below already updates the menu and any messages reach the tray.
            this.Service.OnMessage += new OnMessageHandler(Service_OnMessage);
            this.Service.RunStateChanged += new RunStateChangedHandler(Service_RunStateChanged);
            this.ConsoleForm.Service = this.Service;
            // Every start enters Load first. When IsAutoStart is true, a second transition moves
            // the service to Main; otherwise it waits in Load for a menu choice.
            this.Service.ChangeRunState(RunState.Load);
            if (this.IsAutoStart)
                this.Service.ChangeRunState(RunState.Main);

            // Falls back to a placeholder label when the service has no name.
            SendMessage((!string.IsNullOrEmpty(this.ServiceName) ? this.ServiceName : "[未命名服务]") + " 启动成功！");
        }

        /// <summary>
        /// Winform Form FormClosing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormStateServiceBase_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only closes started by the user are guarded. Other close reasons close the form
            // without prompts and without unloading the service here.
            if (e.CloseReason.Equals(CloseReason.UserClosing))
            {
                //判断是否需要密码认证
                if (!string.IsNullOrEmpty(this.QuitPassword))
                {
                    string passwordInput = InputBox.Show("请输入退出密码：", "退出密码");
                    // The entry must match exactly and case-sensitively; a wrong entry shows an
                    // error and keeps the form open.
                    if (!this.QuitPassword.Equals(passwordInput))
                    {
                        MessageBox.Show("退出密码错误！");
                        e.Cancel = true;
                        return;
                    }
                }
                //确认是否退出
                DialogResult dResult = MessageBox.Show("您确定要关闭" + this.ServiceName + "吗？", "提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                // Only OK proceeds; Cancel leaves the form and the service as they are.
                if (dResult == DialogResult.OK)
                {
                    if (this.Service != null)
                    {
                        // UnLoad is requested only when the service is not already in it; the
                        // service is then disposed and the message loop ended. With a null
                        // Service, the form closes without Application.Exit.
                        if (!this.Service.State.Equals(RunState.UnLoad))
                            this.Service.ChangeRunState(RunState.UnLoad);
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
        /// 服务运行状态改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="currentState"></param>
        private void Service_RunStateChanged(object sender, RunState currentState)
        {
            // Forwards to ServiceStateChanged, which handles calls arriving from any thread.
            this.ServiceStateChanged(currentState);
        }

        /// <summary>
        /// 处理服务状态改变
        /// </summary>
        /// <param name="currentState"></param>
        private void ServiceStateChanged(RunState currentState)
        {
            // Menu items are updated on the thread that owns the context menu, so calls from other
            // threads are posted there with BeginInvoke and this call returns.
            if (contextMenuStrip1.InvokeRequired)
            {
                ServiceStateChangedHandler handler = new ServiceStateChangedHandler(ServiceStateChanged);
                contextMenuStrip1.BeginInvoke(handler, currentState);
            }
            else
            {
                // Each case first clears all checks and re-enables all items, then marks the
                // current state. Main and Prepare become checked and disabled, so the active
                // state's item cannot be clicked again. Load is checked but stays enabled. Any
                // other state, such as UnLoad, leaves nothing checked.
                switch (currentState)
                {
                    case RunState.Main:
                        this.ResetToolStripMenuItems();
                        this.MainToolStripMenuItem.Checked = true;
                        this.MainToolStripMenuItem.Enabled = false;
                        break;
                    case RunState.Prepare:
                        this.ResetToolStripMenuItems();
                        this.PrepareToolStripMenuItem.Checked = true;
                        this.PrepareToolStripMenuItem.Enabled = false;
                        break;
                    case RunState.Load:
                        this.ResetToolStripMenuItems();
                        this.LoadToolStripMenuItem2.Checked = true;
                        break;
                    default:
                        this.ResetToolStripMenuItems();
                        break;
                }
            }
        }

        /// <summary>
        /// 重置ToolStripMenuItem
        /// </summary>
        private void ResetToolStripMenuItems()
        {
            // Enables and unchecks the three state items; the console and quit items are left
            // alone.
            this.MainToolStripMenuItem.Enabled = true;
            this.PrepareToolStripMenuItem.Enabled = true;
            this.LoadToolStripMenuItem2.Enabled = true;
            this.MainToolStripMenuItem.Checked = false;
            this.PrepareToolStripMenuItem.Checked = false;
            this.LoadToolStripMenuItem2.Checked = false;
        }

        /// <summary>
        /// 服务接收到消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Service_OnMessage(object sender, OnMessageEventArgs e)
        {
            this.SendMessage(e.Message);
        }

        /// <summary>
        /// 控制台菜单点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConsoleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shows the console if it is hidden; this item never hides it.
            if (!this.ConsoleForm.IsVisible)
            {
                this.SetVisible(true);
            }
        }

        /// <summary>
        /// 主态菜单点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Requests Main; the menu changes only when the service reports the change through
            // RunStateChanged.
            this.Service.ChangeRunState(RunState.Main);
        }

        /// <summary>
        /// 备态菜单点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StandbyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Requests Prepare; the menu follows the service's RunStateChanged notification.
            this.Service.ChangeRunState(RunState.Prepare);
        }

        /// <summary>
        /// 关闭菜单点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, so the password and confirmation prompts still apply.
            this.Close();
        }

        /// <summary>
        /// 装载态菜单点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            // Requests Load. This item stays enabled while Load is active, so it can be clicked
            // again in that state.
            this.Service.ChangeRunState(RunState.Load);
        }

        /// <summary>
        /// 托盘响应鼠标双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-clicking the tray icon flips the console between shown and hidden.
            this.SetVisible(!this.ConsoleForm.IsVisible);
        }
    }
}
