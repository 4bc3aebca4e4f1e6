/*
 * MDI child contract: one callback for each document command (new, open, close, save, print
 * preview, print, copy and cut), and paste receives an IDataObject.
 */
using System;
using System.Windows.Forms;

namespace ValnoLio.Frameworks.WindowsUI.Forms
{
    public interface IFormMdi : IFormPlugin, IDisposable
    {
        void NewCommandExecuted();
        void OpenCommandExecuted();
        void CloseCommandExecuted();
        void SaveCommandExecuted();
        void PrintPerviewCommandExecuted();
        void PrintCommandExecuted();
        void CopyCommandExecuted();
        void CutCommandExecuted();
        void PasteCommandExecuted(IDataObject data);
    }
}
