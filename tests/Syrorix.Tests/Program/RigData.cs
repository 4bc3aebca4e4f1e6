/*
 * Builds a throwaway camera-rig data set under a fresh temp directory. The constructor writes the
 * info disk files and one card per camera with short generated clips. MoveClipsToDevices then
 * reshapes the data into a portable-device layout, and Dispose removes it all. MoveClipsToDevices
 * needs the constructor's InfoPath, CameraPaths and clips. Camera k appears as the string SDk both
 * in CameraVersion.txt and in its own WIFIMAC.TXT.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Syrorix.Tests.Base.Media;
using Syrorix.Tests.Base.Stitch;

namespace Syrorix.Tests.Program
{
    /// <summary>
    /// 相机组数据：信息盘（CameraVersion.txt、info.txt、CONT.TXT、VideoTemplate.txt、加密模板、MinTemplate）与各相机卡
    /// （MISC\WIFIMAC.TXT、VIDEO\000N\clip.mp4，带声音：第 k 台相机的提示音晚 k*0.1 秒）
    /// </summary>
    internal sealed class RigData : IDisposable
    {
        /// <summary>数据根目录</summary>
        public string Root { get; private set; }

        /// <summary>信息盘目录</summary>
        public string InfoPath { get; private set; }

        /// <summary>各相机卡目录</summary>
        public string[] CameraPaths { get; private set; }

        /// <param name="cameras">相机数（6 或 7）</param>
        /// <param name="sections">视频段数</param>
        /// <param name="seconds">每段视频秒数</param>
        public RigData(int cameras = 6, int sections = 2, double seconds = 3)
        {
            MediaFixture.UseOutputTools();
            // The N format gives 32 hex digits without hyphens, so every instance gets its own
            // root and rigs never share files.
            Root = Path.Combine(Path.GetTempPath(), "syrorix-rig-" + Guid.NewGuid().ToString("N"));
            InfoPath = Path.Combine(Root, "info");
            Directory.CreateDirectory(Path.Combine(InfoPath, "VideoTemplate"));
            // One fixed header line, then one SDk,0 line per camera; a 6-camera rig gets 7 lines.
            File.WriteAllLines(Path.Combine(InfoPath, "CameraVersion.txt"),
                new[] { "TE-SE-6-0001" }.Concat(Enumerable.Range(1, cameras).Select(k => "SD" + k + ",0")));
            // One line per section: its number, V, then one 1 per camera, e.g. 2,V,1,1,1,1,1,1 for
            // section 2 of 6 cameras.
            File.WriteAllLines(Path.Combine(InfoPath, "info.txt"),
                Enumerable.Range(1, sections).Select(n => n + ",V," + string.Join(",", Enumerable.Repeat("1", cameras))));
            // 相机卡不区分大小写：程序以 info.txt、Info.txt、INFO.TXT 读同一文件
            MediaFixture.Run("ln", string.Format("-s info.txt \"{0}/Info.txt\"", InfoPath));
            // Both links use a relative target, so each resolves to info.txt in the same directory
            // as the link.
            MediaFixture.Run("ln", string.Format("-s info.txt \"{0}/INFO.TXT\"", InfoPath));
            // Frames at 30 fps and total seconds over all sections, truncated by the int casts: 2
            // sections of 3 seconds give V,180,6.
            File.WriteAllText(Path.Combine(InfoPath, "CONT.TXT"), "V," + (int)(sections * seconds * 30) + "," + (int)(sections * seconds));
            // The VideoTemplate directory was created above, before the encrypted template and
            // MinTemplate are written into it.
            StitchData.WriteEncryptedTemplate(Path.Combine(InfoPath, "VideoTemplate"), cameras);
            File.WriteAllText(Path.Combine(InfoPath, "VideoTemplate", "MinTemplate"), "");
            File.WriteAllLines(Path.Combine(InfoPath, "VideoTemplate.txt"), new[] { "1,标准模板,Template.pts" });

            CameraPaths = new string[cameras];
            for (int k = 1; k <= cameras; k++)
            {
                // Cameras count from 1 while the array is 0-based, so camera k is stored at index
                // k-1.
                string card = CameraPaths[k - 1] = Path.Combine(Root, "camera" + k);
                Directory.CreateDirectory(Path.Combine(card, "MISC"));
                File.WriteAllText(Path.Combine(card, "MISC", "WIFIMAC.TXT"), "SD" + k + ",0");
                for (int n = 1; n <= sections; n++)
                {
                    string dir = Path.Combine(card, "VIDEO", n.ToString("0000"));
                    Directory.CreateDirectory(dir);
                    string clip = Path.Combine(dir, "clip.mp4");
                    // 其它窗体启动时会结束全部 ffmpeg：未写完的视频重新生成
                    for (int tries = 0; tries < 3 && (!File.Exists(clip) || new FileInfo(clip).Length < 10000); tries++)
                    {
                        // A clip that is missing or under 10000 bytes is made again, at most three
                        // times. The audio stays silent until 0.5 + k*0.1 seconds and then plays a
                        // 1 kHz tone, so camera 1 beeps at 0.6 s and camera 6 at 1.1 s.
                        // InvariantCulture writes these decimals with a point.
                        MediaFixture.Run("ffmpeg", string.Format(CultureInfo.InvariantCulture,
                            "-nostdin -v error -y -f lavfi -i testsrc=size=320x240:rate=30:duration={0} " +
                            "-f lavfi -i \"aevalsrc='if(gte(t,{1}),0.8*sin(2*PI*1000*t),0)':s=48000:d={0}\" " +
                            "-c:v libx264 -preset ultrafast -pix_fmt yuv420p -c:a aac -shortest \"{2}\"",
                            seconds, 0.5 + k * 0.1, clip));
                    }
                }
            }
        }

        /// <summary>
        /// 把各相机第1段的视频移到便携设备目录（SYRORIX_WPD_ROOT 下的 usb-SDk-0001\DCIM），信息盘写上设备相机的序列号；
        /// 程序的 StartupPath\temp 链接到 Temp（Windows 上是同一目录）
        /// </summary>
        public void MoveClipsToDevices(string[] version)
        {
            string temp = Path.Combine(System.Windows.Forms.Application.StartupPath, "temp");
            // A real temp directory is removed so the link can take its place. An existing link (a
            // reparse point) is left for ln -sfn to replace; -n stops ln from creating the new
            // link inside the directory the old one points to.
            if (Directory.Exists(temp) && !File.GetAttributes(temp).HasFlag(FileAttributes.ReparsePoint))
            {
                Directory.Delete(temp, true);
            }
            MediaFixture.Run("ln", string.Format("-sfn Temp \"{0}\"", temp));
            File.WriteAllLines(Path.Combine(InfoPath, "CameraVersion.txt"), version);
            for (int k = 1; k <= CameraPaths.Length; k++)
            {
                string dcim = Directory.CreateDirectory(Path.Combine(Root, "devices", "usb-SD" + k + "-0001", "DCIM")).FullName;
                // Only section 0001 moves, so afterwards every card lacks its first clip; camera
                // k's clip becomes usb-SDk-0001/DCIM/V001.mp4.
                File.Move(Path.Combine(CameraPaths[k - 1], "VIDEO", "0001", "clip.mp4"), Path.Combine(dcim, "V001.mp4"));
            }
            // Set for the whole process after the files are in place, so it stays in effect for
            // later code in the same run.
            Environment.SetEnvironmentVariable("SYRORIX_WPD_ROOT", Path.Combine(Root, "devices"));
        }

        public void Dispose()
        {
            // Only IOException is swallowed, so a file still in use leaves the directory behind
            // rather than failing the test.
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }
}
