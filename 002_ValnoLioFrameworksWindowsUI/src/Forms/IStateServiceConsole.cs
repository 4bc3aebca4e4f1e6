/*
 * Console form bound to an IStateService through a settable Service property.
 */
using System;
using ValnoLio.Frameworks.Commons.Interfaces;

namespace ValnoLio.Frameworks.WindowsUI.Forms
{
    public interface IStateServiceConsole:IConsoleForm,IDisposable
    {
        IStateService Service { get; set; }
    }
}
