// 代替 Windows Portable Devices 封装中的设备：设备就是设备根目录下的一个文件夹，DeviceID 为文件夹名。
using System;
using System.IO;
using System.Linq;

namespace Syrorix.Video.Base.WindowsPortableDevice
{
    /// <summary>
    /// 便携设备
    /// </summary>
    public class WindowsPortableDevice
    {
        #region 属性

        /// <summary>
        /// 设备标识
        /// </summary>
        public string DeviceID { get; private set; }

        private readonly string root;

        #endregion

        internal WindowsPortableDevice(string folder)
        {
            root = folder;
            DeviceID = Path.GetFileName(folder);
        }

        #region 方法

        /// <summary>
        /// 设备根目录的内容
        /// </summary>
        public PortableDeviceFolder GetContents()
        {
            return GetContents(new PortableDeviceFolder(root));
        }

        /// <summary>
        /// 指定文件夹的内容（子文件夹在前，各自按名称排序）
        /// </summary>
        public PortableDeviceFolder GetContents(PortableDeviceFolder parent)
        {
            PortableDeviceFolder folder = new PortableDeviceFolder(parent.FullPath);
            foreach (string dir in Directory.GetDirectories(parent.FullPath).OrderBy(d => d, StringComparer.Ordinal))
            {
                folder.Files.Add(new PortableDeviceFolder(dir));
            }
            foreach (string file in Directory.GetFiles(parent.FullPath).OrderBy(f => f, StringComparer.Ordinal))
            {
                folder.Files.Add(new PortableDeviceFile(file));
            }
            return folder;
        }

        /// <summary>
        /// 把设备文件复制到本机目录
        /// </summary>
        public void GetFile(PortableDeviceFile file, string saveToDir)
        {
            if (Path.DirectorySeparatorChar == '/')
            {
                saveToDir = saveToDir.Replace('\\', '/');
            }
            File.Copy(file.FullPath, Path.Combine(saveToDir, file.Name), true);
        }

        #endregion
    }
}
