/*
 * Base contract for plugin forms: disposable, with a settable IsMdiContainer flag.
 */
namespace ValnoLio.Frameworks.WindowsUI.Forms
{
    using System;

    public interface IFormPlugin : IDisposable
    {
        bool IsMdiContainer { get; set; }
    }
}
