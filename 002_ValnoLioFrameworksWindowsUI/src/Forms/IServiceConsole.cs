/*
 * Console form bound to an IService through a settable Service property.
 */
using System;
using ValnoLio.Frameworks.Commons.Interfaces;

namespace ValnoLio.Frameworks.WindowsUI.Forms
{
    public interface IServiceConsole:IConsoleForm,IDisposable
    {
        IService Service { get; set; }
    }
}
