/*
 * Shows a message with its exception and returns the user's DialogResult.
 */
using System;
using System.Windows.Forms;

namespace ValnoLio.Frameworks.WindowsUI.Forms
{
    public interface  IExceptionLogDialog
    {
        DialogResult ShowException(string message, Exception ex);      
    }
}
