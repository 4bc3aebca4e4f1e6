// 代替 Windows Portable Devices 封装中的设备对象（文件与文件夹的基类）：对应设备文件夹中的一个路径。
using System.Collections.Generic;
using System.IO;

namespace Syrorix.Video.Base.WindowsPortableDevice
{
    /// <summary>
    /// 设备对象
    /// </summary>
    public class PortableDeviceObject
    {
        /// <summary>
        /// 对象在本机上的路径
        /// </summary>
        internal string FullPath { get; private set; }

        internal PortableDeviceObject(string fullPath)
        {
            FullPath = fullPath;
        }
    }

    /// <summary>
    /// 设备文件夹
    /// </summary>
    public class PortableDeviceFolder : PortableDeviceObject
    {
        /// <summary>
        /// 文件夹内容（由 WindowsPortableDevice.GetContents 填充）
        /// </summary>
        public IList<PortableDeviceObject> Files { get; private set; }

        internal PortableDeviceFolder(string fullPath) : base(fullPath)
        {
            Files = new List<PortableDeviceObject>();
        }
    }

    /// <summary>
    /// 设备文件
    /// </summary>
    public class PortableDeviceFile : PortableDeviceObject
    {
        /// <summary>
        /// 文件名
        /// </summary>
        public string Name { get; private set; }

        internal PortableDeviceFile(string fullPath) : base(fullPath)
        {
            Name = Path.GetFileName(fullPath);
        }
    }
}
