/*
 * Implements the IFormMdi command methods for a text note shown as an MDI child, and every command
 * acts on the one multiline text box that fills the form. Each note takes a numbered name from a
 * counter shared by all instances. That name is the window title, the file name used by Save and
 * the print job name. Open reads a file picked through MessageDialog into the box. Save writes the
 * box to a Notes folder beside the program. Preview and print first check that a printer is
 * installed.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using ValnoLio.Frameworks.WindowsUI.Forms;
using ValnoLio.Frameworks.WindowsUI.MessageDialog;
using ValnoLio.Frameworks.WindowsUI.MessageDialog.SystemForms;

namespace WindowsUIExample
{
    /// <summary>
    /// 记事本 MDI 子窗体：响应新建、保存、打印、关闭、复制、剪切命令
    /// </summary>
    public class NoteForm : Form, IFormMdi
    {
        /// <summary>
        /// Incremented once per constructor and never decreased, so closing a note does not free
        /// its number.
        /// </summary>
        private static int count;
        private readonly TextBox textBox = new TextBox();
        private readonly Button buttonOpen = new Button();
        /// <summary>
        /// Numbering restarts with each run, so a note with the same number in a later run saves to
        /// the same file and replaces it.
        /// </summary>
        private readonly string noteName;

        /// <summary>
        /// 构造函数
        /// </summary>
        public NoteForm()
        {
            // Pre-increment makes numbering start at 1: the first note is 记事本1, the second 记事本2.
            noteName = "记事本" + (++count);
            Text = noteName;
            textBox.Multiline = true;
            textBox.Dock = DockStyle.Fill;
            textBox.Text = "星拓全景视频拼接软件";
            buttonOpen.Text = "打开文件…";
            buttonOpen.Dock = DockStyle.Top;
            buttonOpen.Click += delegate { OpenFile(); };
            // The Fill text box is added before the Top button because WinForms docks from the end
            // of the collection. The button takes its strip first and the box fills the rest; in
            // the reverse order the box would cover the whole area under the button.
            Controls.Add(textBox);
            Controls.Add(buttonOpen);
        }

        /// <summary>
        /// 用 MessageDialog 选择文件并读入
        /// </summary>
        private void OpenFile()
        {
            // The filter string is description|pattern pairs; null means no file was chosen.
            string path = MessageDialog.GetFilePath("文本文件(*.txt)|*.txt|所有文件(*.*)|*.*");
            if (path != null)
            {
                // Replaces the whole content of the box rather than appending to it.
                textBox.Text = File.ReadAllText(path);
            }
        }

        #region IFormMdi 成员

        /// <summary>新建：确认后清空</summary>
        public void NewCommandExecuted()
        {
            // Only a Yes answer clears the box; any other answer leaves the text as it is.
            if (MessageDialog.ShowDialog("清空" + noteName + "？", "新建", MessageDialogType.Question) == DialogResult.Yes)
            {
                textBox.Clear();
            }
        }

        /// <summary>打开文件</summary>
        public void OpenCommandExecuted()
        {
            OpenFile();
        }

        /// <summary>关闭</summary>
        public void CloseCommandExecuted()
        {
            Close();
        }

        /// <summary>保存到程序目录的 Notes 文件夹</summary>
        public void SaveCommandExecuted()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Notes");
            // Does nothing if the folder already exists, so it can run on every save.
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, noteName + ".txt"), textBox.Text);
            Text = noteName + "（已保存）";
        }

        /// <summary>打印预览</summary>
        public void PrintPerviewCommandExecuted()
        {
            // Without an installed printer the preview would have no printer settings to lay out
            // pages with, so the user is warned and nothing is opened.
            if (PrinterSettings.InstalledPrinters.Count == 0)
            {
                MessageDialog.ShowDialog("没有安装打印机，无法预览" + noteName + "。", "打印预览", MessageDialogType.Warning);
                return;
            }
            using (PrintDocument document = new PrintDocument())
            using (PrintPreviewDialog preview = new PrintPreviewDialog())
            {
                document.DocumentName = noteName;
                // HasMorePages is never set, so only one page is produced, and text that does not
                // fit inside the margin rectangle is cut off.
                document.PrintPage += (sender, e) => e.Graphics.DrawString(textBox.Text, textBox.Font, Brushes.Black, e.MarginBounds);
                preview.Document = document;
                // Modal and owned by this note; both using blocks dispose the dialog and document
                // once it closes.
                preview.ShowDialog(this);
            }
        }

        /// <summary>打印到默认打印机</summary>
        public void PrintCommandExecuted()
        {
            if (PrinterSettings.InstalledPrinters.Count == 0)
            {
                MessageDialog.ShowDialog("没有安装打印机，无法打印" + noteName + "。", "打印", MessageDialogType.Warning);
                return;
            }
            using (PrintDocument document = new PrintDocument())
            {
                document.DocumentName = noteName;
                document.PrintPage += (sender, e) => e.Graphics.DrawString(textBox.Text, textBox.Font, Brushes.Black, e.MarginBounds);
                // Prints with the new document's default settings straight to the default printer,
                // without a print dialog.
                document.Print();
            }
        }

        /// <summary>复制</summary>
        public void CopyCommandExecuted()
        {
            textBox.Copy();
        }

        /// <summary>剪切</summary>
        public void CutCommandExecuted()
        {
            textBox.Cut();
        }

        /// <summary>粘贴</summary>
        public void PasteCommandExecuted(IDataObject data)
        {
            textBox.Paste();
        }

        #endregion
    }
}
