/*
 * Static helpers over the standard MessageBox with the same type-to-buttons and type-to-icon
 * mapping as the DevExpress dialog class, plus two pickers: GetOutPath asks for a folder and
 * GetFilePath for a single file, each returning the chosen path or null when the user does not
 * confirm with OK.
 */
using System.Windows.Forms;

namespace ValnoLio.Frameworks.WindowsUI.MessageDialog.SystemForms
{
    /// <summary>
    /// 消息
    /// </summary>
    public class MessageDialog
    {
        static public DialogResult ShowDialog(string message)
        {
            return ShowDialog(message, string.Empty, MessageDialogType.Infomation);
        }

        static public DialogResult ShowDialog(string message, string caption)
        {
            return ShowDialog(message, caption, MessageDialogType.Infomation);
        }

        static public DialogResult ShowDialog(string message, string caption, MessageDialogType messageDialogType)
        {
            DialogResult result = DialogResult.None;
            // Question returns Yes or No, Choice adds Cancel, Exception returns Abort, Retry or
            // Ignore; the default branch covers enum values outside the five named ones.
            switch (messageDialogType)
            {
                case MessageDialogType.Infomation:
                    result = MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                case MessageDialogType.Question:
                    result = MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    break;
                case MessageDialogType.Warning:
                    result = MessageBox.Show(message, caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                    break;
                case MessageDialogType.Exception:
                    result = MessageBox.Show(message, caption, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Hand);
                    break;
                case MessageDialogType.Choice:
                    result = MessageBox.Show(message, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    break;
                default:
                    result = MessageBox.Show(message, caption);
                    break;
            }
            return result;
        }

        static public DialogResult ShowDialog(string message, string caption, MessageDialogType messageDialogType,
                                              MessageBoxButtons messageBoxButtons)
        {
            // Only the icon depends on the type; unmatched types keep MessageBoxIcon.None.
            MessageBoxIcon icon = MessageBoxIcon.None;
            switch (messageDialogType)
            {
                case MessageDialogType.Infomation:
                    icon = MessageBoxIcon.Information;
                    break;
                case MessageDialogType.Question:
                    icon = MessageBoxIcon.Question;
                    break;
                case MessageDialogType.Warning:
                    icon = MessageBoxIcon.Warning;
                    break;
                case MessageDialogType.Exception:
                    icon = MessageBoxIcon.Hand;
                    break;
                case MessageDialogType.Choice:
                    icon = MessageBoxIcon.Question;
                    break;
            }
            return MessageBox.Show(message, caption, messageBoxButtons, icon);
        }

        /// <summary>
        /// 取得导出文件的目录
        /// </summary>
        static public string GetOutPath()
        {
            // Stays null whenever the dialog ends with anything but OK.
            string outPath = null;
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.Description = "请选择目录!";
            // The dialog is disposed on both branches before the path is returned.
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                outPath = fbd.SelectedPath;
                fbd.Dispose();
            }
            else
            {
                fbd.Dispose();
            }
            return outPath;
        }

        static public string GetFilePath()
        {
            // Passes an empty filter, so the dialog's Filter is left unset.
            return GetFilePath(string.Empty);
        }

        static public string GetFilePath(string filter)
        {
            string path = null;
            OpenFileDialog ofd = new OpenFileDialog();
            // Filter takes the description|pattern form, for example "Text(*.txt)|*.txt"; an empty
            // or null filter is skipped.
            if (!string.IsNullOrEmpty(filter))
                ofd.Filter = filter;
            // Only one file can be chosen, so FileName holds the single path.
            ofd.Multiselect = false;
            ofd.Title = "请选择文件";
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                path = ofd.FileName;
            }
            ofd.Dispose();
            return path;
        }
    }
}
