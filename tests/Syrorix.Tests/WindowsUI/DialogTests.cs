/*
 * Tests the message dialogs, the file chooser, unhandled exception logging and resource icons.
 * Calls that show dialogs run inside Ui.Run, whose second argument answers each dialog, here told
 * apart by caption. The exception test registers the logger's handler, raises a thread exception,
 * reads the shown text and presses "忽略", then checks the recorded result and the log file. Its
 * finally block replaces the logger's MessageDialog with QuietDialog, which returns Ignore without
 * opening a window.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ValnoLio.Frameworks.WindowsUI.Commons;
using ValnoLio.Frameworks.WindowsUI.Forms;
using ValnoLio.Frameworks.WindowsUI.Forms.SystemForms;
using ValnoLio.Frameworks.WindowsUI.MessageDialog;
using ValnoLio.Frameworks.WindowsUI.MessageDialog.DevForms;
using Xunit;
using SystemMessageDialog = ValnoLio.Frameworks.WindowsUI.MessageDialog.SystemForms.MessageDialog;

namespace Syrorix.Tests.WindowsUI
{
    /// <summary>
    /// 消息框、选择文件、异常记录与资源图标
    /// </summary>
    public class DialogTests
    {
        /// <summary>不弹窗的异常对话框</summary>
        private class QuietDialog : IExceptionLogDialog
        {
            /// <summary>
            /// Returns the same answer the exception test gives by pressing "忽略".
            /// </summary>
            public DialogResult ShowException(string message, Exception ex) { return DialogResult.Ignore; }
        }

        [Fact]
        public void MessageDialogsReturnTheAnswerAndTheFileChoice()
        {
            string file = Path.GetTempFileName();
            // Starting at None makes an unanswered dialog fail the assertions below.
            DialogResult question = DialogResult.None, choice = DialogResult.None;
            string chosen = null;
            Ui.Run(() =>
            {
                question = SystemMessageDialog.ShowDialog("继续拼接？", "拼接", MessageDialogType.Question);
                choice = DevMessageDialog.ShowDialog("保存模板？", "模板", MessageDialogType.Choice);
                chosen = SystemMessageDialog.GetFilePath("文本文件(*.txt)|*.txt|所有文件(*.*)|*.*");
            }, dialog =>
            {
                // The captions match the second argument of each ShowDialog call; any other dialog
                // is taken to be the file chooser.
                if (dialog.Text == "拼接") dialog.DialogResult = DialogResult.Yes;
                else if (dialog.Text == "模板") dialog.DialogResult = DialogResult.Cancel;
                else Ui.ChooseFile(dialog, file);
            });
            Assert.Equal(DialogResult.Yes, question);
            Assert.Equal(DialogResult.Cancel, choice);
            Assert.Equal(file, chosen);
        }

        [Fact]
        public void UnhandledUiExceptionIsLoggedAndShown()
        {
            // The logger is expected to write to Log/ApplicationLog.log under the application base
            // directory.
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", "ApplicationLog.log");
            // The GUID makes the marker unique, so a line left in the log by an earlier run cannot
            // satisfy the check.
            string marker = "拼接失败 " + Guid.NewGuid().ToString("N");
            string shown = null;
            try
            {
                Ui.Run(() =>
                {
                    ExceptionLogger.Instance.RegisterExceptionHandler();
                    Application.OnThreadException(new InvalidOperationException(marker));
                }, dialog =>
                {
                    shown = Ui.Controls(dialog).OfType<TextBox>().Single().Text;
                    Ui.Press(dialog, "忽略");
                });
            }
            finally
            {
                // Runs even when Ui.Run fails, so the quiet dialog is in place either way.
                ExceptionLogger.Instance.MessageDialog = new QuietDialog();
            }
            Assert.Contains(marker, shown);
            // FormException.MyDialogResult is expected to hold the button pressed in the exception
            // dialog.
            Assert.Equal(DialogResult.Ignore, FormException.MyDialogResult);
            Assert.Contains(File.ReadAllLines(log), line => line.Contains("ERROR") && line.Contains(marker));
        }

        [Fact]
        public void MenuIconsComeFromTheAssemblyResources()
        {
            // "Default" is expected as a 16 by 16 image; an unknown name gives null; looking up
            // "Default" in the test assembly throws WindowsUIException.
            Image icon = ResourceProvider.GetSecurityResource<Image>("Default", typeof(ResourceProvider).Assembly);
            Assert.Equal(new Size(16, 16), icon.Size);
            Assert.Null(ResourceProvider.GetSecurityResource<Image>("NoSuchIcon", typeof(ResourceProvider).Assembly));
            Assert.Throws<WindowsUIException>(() => ResourceProvider.GetSecurityResource("Default", typeof(DialogTests).Assembly));
        }
    }
}
