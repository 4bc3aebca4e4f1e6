/*
 * Shows the login dialog owned by ParentForm, passing an empty string. Throws
 * NullReferenceException when ParentForm has no LoginDLG.
 */
using System;

namespace ValnoLio.Frameworks.WindowsUI.Commands.Security
{
    public class LoginCommand : FormCommand
    {
        public override void Execute()
        {
            if (ParentForm.LoginDLG != null)
            {
                ParentForm.LoginDLG.ShowLoginDialog(string.Empty);
            }
            else
            {
                throw new NullReferenceException("主窗体中的登录类为Null.");
            }
        }
    }
}
