/*
 * Static helpers that show DevExpress XtraMessageBox dialogs and return the user's DialogResult.
 * The short overloads fall back to an empty caption and the Infomation type; the three-argument
 * overload derives both buttons and icon from MessageDialogType, while the four-argument one takes
 * buttons from the caller and uses the type only for the icon.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ValnoLio.Frameworks.WindowsUI.MessageDialog.DevForms
{
    /// <summary>
    /// 消息
    /// </summary>
    public class DevMessageDialog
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
            // Infomation gives OK with Information, Question YesNo, Warning OKCancel, Exception
            // AbortRetryIgnore with Hand, Choice YesNoCancel with Question; for example Question
            // returns DialogResult.Yes or No.
            switch (messageDialogType)
            {
                case MessageDialogType.Infomation:
                    result = XtraMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                case MessageDialogType.Question:
                    result = XtraMessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    break;
                case MessageDialogType.Warning:
                    result = XtraMessageBox.Show(message, caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                    break;
                case MessageDialogType.Exception:
                    result = XtraMessageBox.Show(message, caption, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Hand);
                    break;
                case MessageDialogType.Choice:
                    result = XtraMessageBox.Show(message, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    break;
                default:
                    // Any enum value outside the five named ones shows a box with only message and
                    // caption.
                    result = XtraMessageBox.Show(message, caption);
                    break;
            }
            return result;
        }

        static public DialogResult ShowDialog(string message, string caption, MessageDialogType messageDialogType,
                                              MessageBoxButtons messageBoxButtons)
        {
            // Stays None for a type not matched below, so the box then shows no icon; for example
            // Warning with YesNo gives a warning icon and Yes/No buttons.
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
            return XtraMessageBox.Show(message, caption, messageBoxButtons, icon);
        }
    }
}
