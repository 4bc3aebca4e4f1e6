/*
 * Tests WpdCommon against a fake device tree. The constructor builds folders under a fresh
 * MediaFixture root and points SYRORIX_WPD_ROOT at them. Each folder name contains a device id
 * that appears in the sdHt entries. Every file's text is its own name, so a copied file shows
 * which source was picked. Copies made by background threads are found by polling, and cached
 * copies in StartupPath temp are cleared before and after each test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Syrorix.Video.Base.WindowsPortableDevice;
using Xunit;

namespace Syrorix.Tests.Base.Media
{
    /// <summary>
    /// WpdCommon：相机（便携设备）中视频与照片的计数和复制。设备为 SYRORIX_WPD_ROOT 下的文件夹
    /// </summary>
    [Collection("StartupPath")]
    public class WpdCommonTests : IDisposable
    {
        /// <summary>
        /// This initializer runs before the constructor body, so Temp under StartupPath exists
        /// before DeleteCache runs. xUnit builds a new instance, and so a new root, for every test.
        /// </summary>
        private readonly MediaFixture media = new MediaFixture();
        /// <summary>
        /// Two cameras keyed sd1 and sd2. Their copies come out numbered 1 and 2.
        /// </summary>
        private readonly Hashtable sdHt = new Hashtable { { "sd1", "CAM1A,0" }, { "sd2", "CAM2B,1" } };

        /// <summary>
        /// 相机1：平铺（DCIM 下直接是文件）；相机2：DCIM\100MEDIA\F1、F2 两个子文件夹
        /// </summary>
        public WpdCommonTests()
        {
            string root = Path.Combine(media.Root, "devices");
            Put(root, "usb-CAM1A-01/DCIM", "a.jpg", "a.mp4", "b.jpg", "b.mp4");
            Put(root, "usb-CAM2B-01/DCIM/100MEDIA/F1", "c.jpg", "c.mp4");
            Put(root, "usb-CAM2B-01/DCIM/100MEDIA/F2", "d.jpg", "d.mp4");
            Environment.SetEnvironmentVariable("SYRORIX_WPD_ROOT", root);
            DeleteCache();
        }

        public void Dispose()
        {
            // Clearing the variable keeps the fake root from reaching tests that run later.
            Environment.SetEnvironmentVariable("SYRORIX_WPD_ROOT", null);
            DeleteCache();
            media.Dispose();
        }

        private static void Put(string root, string folder, params string[] names)
        {
            string dir = Path.Combine(root, folder);
            Directory.CreateDirectory(dir);
            foreach (string name in names)
            {
                File.WriteAllText(Path.Combine(dir, name), name);
            }
        }

        /// <summary>
        /// 程序写入的 StartupPath\temp\name（不区分大小写时 temp 与 Temp 是同一目录）
        /// </summary>
        private static string CachePath(string name)
        {
            string temp = Path.Combine(Application.StartupPath, "temp", name);
            string other = Path.Combine(Application.StartupPath, "Temp", name);
            // Prefers temp and falls back to Temp only when that file exists and the temp one does
            // not.
            return File.Exists(temp) || !File.Exists(other) ? temp : other;
        }

        private static void DeleteCache()
        {
            foreach (string name in new[] { "1.mp4", "2.mp4" })
            {
                File.Delete(Path.Combine(Application.StartupPath, "temp", name));
                File.Delete(Path.Combine(Application.StartupPath, "Temp", name));
            }
        }

        /// <summary>
        /// 等待后台复制线程写出文件，返回其内容
        /// </summary>
        private static string WaitFor(Func<string> path)
        {
            // Up to 100 checks 100 ms apart, about 10 s in all. The path is re-evaluated each time
            // because CachePath's choice can change once a file appears.
            for (int i = 0; i < 100 && !File.Exists(path()); i++)
            {
                Thread.Sleep(100);
            }
            // An extra 100 ms lets a copy that has just created the file finish writing before it
            // is read.
            Thread.Sleep(100);
            // Returns null if the file never appears, so the comparison fails instead of an
            // exception being thrown.
            return File.Exists(path()) ? File.ReadAllText(path()) : null;
        }

        private static string WaitFor(string path)
        {
            return WaitFor(() => path);
        }

        [Fact]
        public void CheckPhoto_CountsVideosOfTheDevice()
        {
            // Only mp4 files count: camera 1 has a.mp4 and b.mp4, and camera 2 one in each
            // subfolder. An unknown device gives an empty string.
            Assert.Equal("2", WpdCommon.CheckPhoto("CAM1A,0"));
            Assert.Equal("2", WpdCommon.CheckPhoto("CAM2B,1"));
            Assert.Equal("", WpdCommon.CheckPhoto("CAM9Z,0"));
        }

        [Fact]
        public void CopyCache_CopiesTheIndexedVideoOfEachCamera()
        {
            // Index 1 is the second video of each camera: b.mp4 in the flat folder, and d.mp4
            // counting across F1 and then F2.
            WpdCommon.CopyCache(1, sdHt);

            Assert.Equal("b.mp4", WaitFor(() => CachePath("1.mp4")));
            Assert.Equal("d.mp4", WaitFor(() => CachePath("2.mp4")));
        }

        [Fact]
        public void CopySingleCache_CopiesTheIndexedVideoToThePath()
        {
            string root = Path.Combine(media.Root, "devices");
            Put(root, "usb-CAM3C-01/DCIM/100MEDIA/F1", "e.jpg", "e.mp4");
            Put(root, "usb-CAM3C-01/DCIM/100MEDIA/F2", "f.mp4", "g.mp4", "h.mp4");

            // These calls are checked right away, without waiting. Worked case for CAM3C at index
            // 3: e.mp4 in F1 is 0, then f, g and h in F2 are 1…3, so h.mp4 is copied as 3.mp4.
            WpdCommon.CopySingleCache(media.Root, 0, sdHt);
            WpdCommon.CopySingleCache(media.Root, 3, new Hashtable { { "sd3", "CAM3C,1" } });

            Assert.Equal("a.mp4", File.ReadAllText(Path.Combine(media.Root, "1.mp4")));
            Assert.Equal("c.mp4", File.ReadAllText(Path.Combine(media.Root, "2.mp4")));
            Assert.Equal("h.mp4", File.ReadAllText(Path.Combine(media.Root, "3.mp4")));
        }

        [Fact]
        public void CopyBatchCache_CopiesAllPhotos()
        {
            string path = Path.Combine(media.Root, "batch");

            // Each camera's photos go into a numbered subfolder of path, and the last photo of
            // each camera is checked.
            WpdCommon.CopyBatchCache(sdHt, path);

            Assert.Equal("b.jpg", WaitFor(Path.Combine(path, "1", "b.jpg")));
            Assert.Equal("d.jpg", WaitFor(Path.Combine(path, "2", "d.jpg")));
        }

        [Fact]
        public void CopyCache_List_CopiesTheListedPhotos()
        {
            string first = Path.Combine(media.Root, "p0");
            string second = Path.Combine(media.Root, "p1");
            Directory.CreateDirectory(first);
            Directory.CreateDirectory(second);

            // Each entry pairs a photo index with a target folder. Index 1 puts b.jpg from camera
            // 1 and d.jpg from camera 2 into second. Index 0 puts camera 2's c.jpg into first.
            WpdCommon.CopyCache(sdHt, new List<string[]> { new[] { "0", first }, new[] { "1", second } });

            Assert.Equal("b.jpg", WaitFor(Path.Combine(second, "1.~!@#$.JPG")));
            Assert.Equal("d.jpg", WaitFor(Path.Combine(second, "2.~!@#$.JPG")));
            Assert.Equal("c.jpg", WaitFor(Path.Combine(first, "2.~!@#$.JPG")));
        }
    }
}
