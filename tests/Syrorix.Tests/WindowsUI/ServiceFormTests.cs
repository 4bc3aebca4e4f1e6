/*
 * Exercises the tray-hosted service forms FormServiceBase and FormStateServiceBase through Ui.Run.
 * RecordingService logs each lifecycle and run-state call, and ConsoleForm captures which service
 * the host hands to its console. Tray reads the host's private notifyIcon1 by reflection, and
 * TrayItem finds its context-menu items by exact text so tests can click them. Modal dialogs
 * raised while a test body runs, such as the InputBox on exit, are answered from Ui.Run's timer
 * callback, so the dialog handler is passed separately from the body.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ValnoLio.Frameworks.Commons.Delegates;
using ValnoLio.Frameworks.Commons.Interfaces;
using ValnoLio.Frameworks.WindowsUI.Forms;
using ValnoLio.Frameworks.WindowsUI.Forms.SystemForms;
using Xunit;

namespace Syrorix.Tests.WindowsUI
{
    /// <summary>
    /// 记录调用的服务
    /// </summary>
    public class RecordingService : IService, IStateService
    {
        /// <summary>
        /// Appends one entry per call, in order: lifecycle method names or the RunState name. Tests
        /// compare the exact sequence the host produced.
        /// </summary>
        public readonly List<string> Calls = new List<string>();
        public event OnMessageHandler OnMessage;
        public event RunStateChangedHandler RunStateChanged;
        public string Name { get { return "拼接服务"; } }
        public bool IsActive { get; private set; }
        public RunState State { get; private set; }
        public void Initialize() { Calls.Add("Initialize"); }
        public void Start() { Calls.Add("Start"); IsActive = true; }
        public void Stop() { Calls.Add("Stop"); IsActive = false; }
        public void Dispose() { Calls.Add("Dispose"); }
        /// <summary>
        /// Raises OnMessage synchronously on the caller's thread, so a call from a worker thread
        /// reaches the host's handler on that worker.
        /// </summary>
        public void Say(string message) { OnMessage(this, new OnMessageEventArgs(message)); }

        /// <summary>
        /// Logs the state, stores it, then raises RunStateChanged, so State already holds the new
        /// value when handlers run.
        /// </summary>
        public void ChangeRunState(RunState state)
        {
            Calls.Add(state.ToString());
            State = state;
            RunStateChanged(this, state);
        }
    }

    /// <summary>
    /// 控制台窗体
    /// </summary>
    public class ConsoleForm : Form, IServiceConsole, IStateServiceConsole
    {
        public event OnMessageHandler OnMessage;
        public bool IsVisible { get; set; }
        public IService Service { get; set; }
        /// <summary>
        /// The explicit implementation keeps the state console's Service separate from the
        /// IServiceConsole one; StateService exposes it so tests can check what the state host
        /// assigned.
        /// </summary>
        IStateService IStateServiceConsole.Service { get; set; }
        public IStateService StateService { get { return ((IStateServiceConsole)this).Service; } }
        public void ShowMe() { IsVisible = true; }
        public void HideMe() { IsVisible = false; }
    }

    /// <summary>
    /// 托盘中的服务宿主窗体
    /// </summary>
    public class ServiceFormTests
    {
        private static NotifyIcon Tray(Form host)
        {
            Type type = host.GetType();
            // GetField with NonPublic does not return private fields declared on base classes, so
            // the loop climbs the hierarchy until it reaches the type declaring notifyIcon1;
            // derived hosts such as ThreadHost need this.
            while (type.GetField("notifyIcon1", BindingFlags.NonPublic | BindingFlags.Instance) == null)
                type = type.BaseType;
            return (NotifyIcon)type.GetField("notifyIcon1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(host);
        }

        private static ToolStripMenuItem TrayItem(Form host, string text)
        {
            // First throws InvalidOperationException when no top-level menu item has exactly this
            // text.
            return Tray(host).ContextMenuStrip.Items.OfType<ToolStripMenuItem>().First(i => i.Text == text);
        }

        [Fact]
        public void ServiceIsStartedItsMessagesShownAndExitNeedsThePassword()
        {
            RecordingService service = new RecordingService();
            ConsoleForm console = new ConsoleForm();
            List<string> messages = new List<string>();
            Ui.Run(() =>
            {
                FormServiceBase host = new FormServiceBase();
                host.Initialize(SystemIcons.Application, service, console, "123");
                host.Show();
                // Initialize plus Show must have initialised and then started the service, with no
                // other calls.
                Assert.Equal(new[] { "Initialize", "Start" }, service.Calls);
                Assert.Same(service, console.Service);
                service.Say("已拼接 10 帧");
                Assert.StartsWith("已拼接 10 帧", Tray(host).Text);

                TrayItem(host, "控制台").PerformClick();
                Assert.True(console.IsVisible);

                // Clicking exit opens the InputBox, which the handler below answers with "000", a
                // value that differs from the "123" passed to Initialize. The host must therefore
                // stay undisposed and never stop the service.
                TrayItem(host, "退出服务").PerformClick();
                Assert.False(host.IsDisposed);
                Assert.DoesNotContain("Stop", service.Calls);
            }, dialog =>
            {
                if (dialog is InputBox)
                {
                    Ui.Controls(dialog).OfType<TextBox>().Single().Text = "000";
                    Ui.Press(dialog, "确定");
                }
                else
                {
                    // Any other modal dialog is recorded and closed with OK; the test expects
                    // exactly one such dialog over the whole run.
                    messages.Add(dialog.Text);
                    dialog.DialogResult = DialogResult.OK;
                }
            });
            Assert.Single(messages);
        }

        /// <summary>记下每次发送消息所在线程的宿主窗体</summary>
        private class ThreadHost : FormServiceBase
        {
            public readonly List<Thread> Threads = new List<Thread>();
            /// <summary>
            /// Records the thread on which each message arrives before passing it on, so the test
            /// can see where the host delivered it.
            /// </summary>
            protected override void SendMessage(string paramMessage) { Threads.Add(Thread.CurrentThread); base.SendMessage(paramMessage); }
        }

        private class StateThreadHost : FormStateServiceBase
        {
            public readonly List<Thread> Threads = new List<Thread>();
            protected override void SendMessage(string paramMessage) { Threads.Add(Thread.CurrentThread); base.SendMessage(paramMessage); }
        }

        [Fact]
        public void AMessageRaisedOnAnotherThreadReachesTheBalloonOnTheFormsThread()
        {
            RecordingService service = new RecordingService();
            Ui.Run(() =>
            {
                ThreadHost host = new ThreadHost();
                StateThreadHost stateHost = new StateThreadHost();
                host.Initialize(SystemIcons.Application, service, new ConsoleForm(), "123");
                stateHost.Initialize(SystemIcons.Application, service, new ConsoleForm(), true);
                host.Show();
                stateHost.Show();
                // The message is raised from a separate thread; Join ensures it was raised before
                // this UI thread starts waiting.
                Thread worker = new Thread(() => service.Say("已拼接 20 帧"));
                worker.Start();
                worker.Join();
                // Until pumps this thread's message queue, letting any call marshalled from the
                // worker run. It passes only once the last recorded message for both hosts arrived
                // on this UI thread.
                Assert.True(Ui.Until(() => host.Threads.Last() == Thread.CurrentThread && stateHost.Threads.Last() == Thread.CurrentThread));
                Assert.StartsWith("已拼接 20 帧", Tray(host).Text);
                Assert.StartsWith("已拼接 20 帧", Tray(stateHost).Text);
            });
        }

        [Fact]
        public void StateServiceStartsInMainAndTheTrayMenuSwitchesItsState()
        {
            RecordingService service = new RecordingService();
            ConsoleForm console = new ConsoleForm();
            Ui.Run(() =>
            {
                FormStateServiceBase host = new FormStateServiceBase();
                host.Initialize(SystemIcons.Application, service, console, true);
                host.Show();
                // Starting the state host must drive the service to RunState Load and then Main,
                // as logged by ChangeRunState.
                Assert.Equal(new[] { "Load", "Main" }, service.Calls);
                Assert.Same(service, console.StateService);
                ToolStripMenuItem main = TrayItem(host, "切换为主态");
                // The item for the current state is shown checked and disabled.
                Assert.True(main.Checked && !main.Enabled);

                // Switching flips both items: the clicked one becomes checked, and the earlier one
                // is re-enabled and unchecked. Here main is the same item object fetched before
                // the click.
                TrayItem(host, "切换为备态").PerformClick();
                Assert.Equal(RunState.Prepare, service.State);
                Assert.True(TrayItem(host, "切换为备态").Checked);
                Assert.True(main.Enabled && !main.Checked);
            });
        }
    }
}
