/*
 * Defines the contract for a source that lists the attached portable devices.
 */
using System.Collections.Generic;

namespace Syrorix.Video.Base.WindowsPortableDevice
{
    public interface WindowsPortableDeviceService
    {
        IList<WindowsPortableDevice> Devices { get; }
    }
}
