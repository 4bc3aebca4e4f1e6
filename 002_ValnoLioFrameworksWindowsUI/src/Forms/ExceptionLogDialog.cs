/*
 * Shows an exception and its message in the system exception form and reports which button the
 * user chose.
 */
using System;
using System.Windows.Forms;

namespace ValnoLio.Frameworks.WindowsUI.Forms
{
    /// <summary>
    /// 异常显示窗体
    /// </summary>
    class ExceptionLogDialog : IExceptionLogDialog
    {
        /// <summary>
        /// 显示异常
        /// </summary>
        /// <param name="message"></param>
        /// <param name="ex"></param>
        /// <returns></returns>
        public DialogResult ShowException(string message, Exception ex)
        {
            SystemForms.FormException frmException = new SystemForms.FormException();
            frmException.ShowException(message, ex);
            // The result comes from a static member of FormException, not from the instance just
            // shown.
            return SystemForms.FormException.MyDialogResult;
        }
    }
}
