/*
 * Gives WinForms tests a dedicated STA thread on which the body runs and modal dialogs are
 * answered, plus helpers that search controls and tool-strip items by text. Run starts a 100 ms
 * timer on that thread. The timer ticks only while the thread pumps messages, for instance inside
 * a modal dialog's own loop or in Until, and each tick hands every visible modal form of the
 * thread to onDialog. Errors thrown by the body are rethrown on the calling thread once the UI
 * thread ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace Syrorix.Tests.WindowsUI
{
    /// <summary>
    /// 在自己的 STA 界面线程上运行窗体代码；模态对话框由 onDialog 在定时器中回答
    /// </summary>
    internal static class Ui
    {
        public static void Run(Action body, Action<Form> onDialog = null)
        {
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    // Application.OpenForms spans all threads, so the InvokeRequired check keeps
                    // only this thread's forms. ToArray snapshots the list because onDialog may
                    // close forms.
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => !f.InvokeRequired && f.Visible && f.Modal).ToArray())
                    {
                        if (onDialog != null) onDialog(dialog);
                    }
                };
                timer.Start();
                try
                {
                    body();
                }
                catch (Exception ex)
                {
                    // Captured rather than thrown, so the finally block still cleans up and the
                    // caller can rethrow it.
                    error = ex;
                }
                finally
                {
                    timer.Dispose();
                    // Disposes only forms created on this thread, leaving forms of tests running
                    // on other threads alone.
                    foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => !f.InvokeRequired).ToArray()) open.Dispose();
                }
            });
            // WinForms controls and dialogs require a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // A hung UI thread, say one stuck on a dialog nobody answers, fails after 60 seconds.
            if (!thread.Join(60000)) throw new TimeoutException("界面线程未结束");
            // ExceptionDispatchInfo keeps the original stack trace of the failure.
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>处理消息直到条件成立（最多 10 秒）</summary>
        public static bool Until(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // The condition is checked once more, so one that turns true at the deadline still
            // counts; otherwise the method returns false after about 10 seconds.
            return condition();
        }

        /// <summary>在临时文件夹中写一个菜单配置文件</summary>
        public static string MenuFile(string xml)
        {
            // A fresh GUID folder per call keeps files from different tests apart, while the file
            // name is always menu.xml.
            string folder = Path.Combine(Path.GetTempPath(), "windowsui-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "menu.xml");
            File.WriteAllText(path, xml);
            return path;
        }

        /// <summary>按文字找菜单或工具条上的项</summary>
        public static ToolStripItem Item(ToolStrip strip, string text)
        {
            // Searches nested drop-downs too and returns null when nothing matches.
            return All(strip.Items).FirstOrDefault(i => i.Text == text);
        }

        public static IEnumerable<ToolStripItem> All(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                // Pre-order: each item is yielded before the items of its drop-down, recursively.
                yield return item;
                ToolStripDropDownItem dropDown = item as ToolStripDropDownItem;
                if (dropDown != null)
                {
                    foreach (ToolStripItem child in All(dropDown.DropDownItems)) yield return child;
                }
            }
        }

        public static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                // Also pre-order, descending through every nested container.
                foreach (Control grandChild in Controls(child)) yield return grandChild;
            }
        }

        /// <summary>在 Mono 的文件对话框里填文件名并确定</summary>
        public static void ChooseFile(Form dialog, string path)
        {
            // The path goes into the dialog's editable combo box; the confirming button is matched
            // by text containing Save or Open.
            Controls(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            Controls(dialog).OfType<Button>().First(b => b.Text.Contains("Save") || b.Text.Contains("Open")).PerformClick();
        }

        /// <summary>按文字点对话框上的按钮</summary>
        public static void Press(Form dialog, string text)
        {
            // Matches the button text exactly; First throws if no button has it.
            Controls(dialog).OfType<Button>().First(b => b.Text == text).PerformClick();
        }
    }
}
