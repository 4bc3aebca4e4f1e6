// 代替 Windows Portable Devices 封装中的设备服务：列出环境变量 SYRORIX_WPD_ROOT 所指目录下的每个文件夹，每个文件夹是一台设备。
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Syrorix.Video.Base.WindowsPortableDevice
{
    /// <summary>
    /// 便携设备服务
    /// </summary>
    public class StandardWindowsPortableDeviceService
    {
        /// <summary>
        /// 设备根目录的环境变量名
        /// </summary>
        private const string RootVariable = "SYRORIX_WPD_ROOT";

        /// <summary>
        /// 已连接的设备（每次读取时重新列出）
        /// </summary>
        public IList<WindowsPortableDevice> Devices
        {
            get
            {
                string root = Environment.GetEnvironmentVariable(RootVariable);
                if (string.IsNullOrEmpty(root) || !Directory.Exists(root))
                {
                    return new List<WindowsPortableDevice>();
                }
                return Directory.GetDirectories(root).OrderBy(d => d, StringComparer.Ordinal)
                    .Select(d => new WindowsPortableDevice(d)).ToList();
            }
        }
    }
}
