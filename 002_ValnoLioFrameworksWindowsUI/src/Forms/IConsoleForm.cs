/*
 * Console window contract: the window shows or hides itself and raises OnMessage. It exposes
 * InvokeRequired and BeginInvoke, mirroring Control, for calls from other threads.
 */
using System;
using System.Windows.Forms;

namespace ValnoLio.Frameworks.WindowsUI.Forms
{
    public interface IConsoleForm:IDisposable
    {
        event ValnoLio.Frameworks.Commons.Interfaces.OnMessageHandler OnMessage;

        bool IsVisible { get; set; }
        bool InvokeRequired { get; }
        void ShowMe();
        void HideMe();
        IAsyncResult BeginInvoke(Delegate method, params object[] args);
    }
}
