/*
 * Kinds of message dialog, backed by the int values 0 through 4.
 */
using System;

namespace ValnoLio.Frameworks.WindowsUI.MessageDialog
{
    public enum MessageDialogType : int
    {
        Infomation,
        Question,
        Warning,
        Exception,
        Choice,
    }  
}
