/*
 * Runs one form on its own STA background thread and lets tests act on it and observe it. A 200 ms
 * WinForms timer on that thread scans the open forms. Mono message boxes have their text read
 * through a private field and are closed with the next queued answer, or OK when none is queued;
 * any other new dialog is passed once to OnDialog. The constructor blocks until the form is shown
 * or its message loop ends. Invoke, Post and WaitUntil marshal work onto that thread, and Dispose
 * closes the form, falling back to ExitThread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Syrorix.Tests.Base.Media;

namespace Syrorix.Tests.Program
{
    /// <summary>
    /// 在自己的界面线程上运行程序的窗体：按顺序回答弹出的消息框并记下其文字，其它对话框交给 OnDialog
    /// </summary>
    internal sealed class FormDriver : IDisposable
    {
        /// <summary>
        /// Looks up Mono's private MessageBoxForm type and its msgbox_text field once, when this
        /// class is first used.
        /// </summary>
        private static readonly FieldInfo MessageText = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic)
            .GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>
        /// The test thread fills this queue through Answer(params) while the timer on the window
        /// thread drains it, so both sides take its lock.
        /// </summary>
        private readonly Queue<DialogResult> answers = new Queue<DialogResult>();
        /// <summary>
        /// Records dialogs already passed to OnDialog, so each one is passed only once; it is
        /// touched only on the window thread.
        /// </summary>
        private readonly HashSet<Form> seen = new HashSet<Form>();
        private readonly Thread thread;
        /// <summary>
        /// Set on Shown, or when Application.Run returns, so the constructor never waits for a form
        /// that closed during Load.
        /// </summary>
        private readonly ManualResetEvent shown = new ManualResetEvent(false);

        /// <summary>弹出过的消息框文字</summary>
        public readonly List<string> Messages = new List<string>();

        /// <summary>打开的其它对话框（如 ClientMainForm），在界面线程上调用</summary>
        public Action<Form> OnDialog;

        /// <summary>程序窗体</summary>
        public Form Form { get; private set; }

        /// <summary>界面线程是否已结束（窗体关闭、Application.Exit）</summary>
        public bool Exited { get { return !thread.IsAlive; } }

        public FormDriver(Func<Form> create, params DialogResult[] answers)
        {
            MediaFixture.UseOutputTools();
            foreach (DialogResult answer in answers)
            {
                this.answers.Enqueue(answer);
            }
            thread = new Thread(() =>
            {
                // Mono 的 WindowsFormsSynchronizationContext 经第一个界面线程上的静态控件投递（BackgroundWorker 的完成等）：改用本线程的控件
                FieldInfo invoke = typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static);
                // Running the static constructor first keeps a later type initialisation from
                // overwriting the control stored here, which is created on this thread so posts
                // land on it.
                if (invoke != null)
                {
                    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(WindowsFormsSynchronizationContext).TypeHandle);
                    Control control = new Control();
                    control.CreateControl();
                    invoke.SetValue(null, control);
                }
                Form = create();
                // A WinForms timer ticks on this thread's message loop, so Answer runs on the
                // window thread.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) => Answer();
                timer.Start();
                Form.Shown += (s, e) => shown.Set();
                Application.Run(Form);
                timer.Dispose();
                // 在 Load 中就关闭的窗体不显示
                shown.Set();
            });
            // WinForms needs an STA thread, and as a background thread it cannot keep the test
            // process alive.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            // Throws TimeoutException if the form is neither shown nor finished within 60 s.
            Assert(shown.WaitOne(60000), "窗体未显示");
        }

        /// <summary>追加消息框的回答</summary>
        public void Answer(params DialogResult[] more)
        {
            lock (answers)
            {
                foreach (DialogResult answer in more)
                {
                    answers.Enqueue(answer);
                }
            }
        }

        private void Answer()
        {
            // OpenForms is copied first because closing a box inside the loop changes the
            // collection.
            foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
            {
                // Skips the main form and any hidden form.
                if (open == Form || !open.Visible)
                {
                    continue;
                }
                if (open.GetType().Name == "MessageBoxForm")
                {
                    lock (answers)
                    {
                        Messages.Add((string)MessageText.GetValue(open));
                        // Setting DialogResult closes the modal box; with an empty queue the
                        // answer is OK.
                        open.DialogResult = answers.Count > 0 ? answers.Dequeue() : DialogResult.OK;
                    }
                }
                else if (seen.Add(open) && OnDialog != null)
                {
                    // seen.Add returns false for a dialog already passed on, so OnDialog runs once
                    // per dialog.
                    OnDialog(open);
                }
            }
        }

        /// <summary>在界面线程上执行</summary>
        public T Invoke<T>(Func<T> func)
        {
            // Runs func on the window thread and blocks until it returns.
            return (T)Form.Invoke(func);
        }

        /// <summary>在界面线程上执行（不等待，用于会弹出模态框的操作）</summary>
        public void Post(Action action)
        {
            // BeginInvoke returns at once, so a modal dialog opened by action does not block the
            // caller.
            Form.BeginInvoke(action);
        }

        /// <summary>等待条件成立（在界面线程上检查）</summary>
        public bool WaitUntil(Func<bool> condition, int milliseconds = 60000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Polls every 200 ms. It returns false on timeout, or as soon as the window thread has
            // ended, because Invoke could no longer run there.
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                if (Exited)
                {
                    return false;
                }
                if (Invoke(condition))
                {
                    return true;
                }
                Thread.Sleep(200);
            }
            return false;
        }

        /// <summary>等待界面线程结束</summary>
        public bool WaitExit(int milliseconds = 30000)
        {
            // Returns false if the thread is still running after the timeout.
            return thread.Join(milliseconds);
        }

        public void Dispose()
        {
            // Queues Yes for any close confirmation, posts Close and waits 20 s. If the thread is
            // still alive, it posts ExitThread and waits 10 s more.
            if (!Exited)
            {
                Answer(DialogResult.Yes);
                Post(() => Form.Close());
                if (!thread.Join(20000))
                {
                    Post(() => Application.ExitThread());
                    thread.Join(10000);
                }
            }
        }

        private static void Assert(bool condition, string message)
        {
            if (!condition)
            {
                // A form that never appears surfaces as a TimeoutException.
                throw new TimeoutException(message);
            }
        }
    }
}
