/*
 * Gives media tests a temp root of their own, ffmpeg-made clips whose picture brightness encodes
 * the frame number, and helpers that read that number back or ask ffprobe for stream facts.
 * External tools run as child processes and return only their standard output, so callers parse
 * text. Disposing removes the root together with everything made in it.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace Syrorix.Tests.Base.Media
{
    /// <summary>
    /// 媒体测试的公用准备：临时目录、用 ffmpeg 生成的测试视频、帧号识别
    /// </summary>
    public sealed class MediaFixture : IDisposable
    {
        /// <summary>临时目录</summary>
        public string Root { get; private set; }

        public MediaFixture()
        {
            UseOutputTools();
            Root = Path.Combine(Path.GetTempPath(), "syrorix-media-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Root);
        }

        public void Dispose()
        {
            // An IOException during deletion is swallowed; other exceptions still propagate.
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }

        /// <summary>
        /// 程序从 Application.StartupPath\Tools 调用工具：dotnet test 的测试宿主不在输出目录时，
        /// 让那里的 Tools 指向测试输出目录的 Tools（已有时不动），并准备 Temp 目录
        /// </summary>
        public static void UseOutputTools()
        {
            // The trailing slash is trimmed so the link target is built as output/Tools.
            string output = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
            string startup = Application.StartupPath;
            // Temp is created on every call, even when Tools is already in place.
            Directory.CreateDirectory(Path.Combine(startup, "Temp"));
            if (Path.GetFullPath(startup) != Path.GetFullPath(output) && !Directory.Exists(Path.Combine(startup, "Tools")))
            {
                // The link is made with the ln command, so this step needs ln on the PATH. -sfn
                // replaces an existing link of that name.
                Run("ln", string.Format("-sfn \"{0}/Tools\" \"{1}/Tools\"", output, startup));
            }
        }

        /// <summary>
        /// 生成测试视频：32x16，30fps，第N帧的亮度表示帧号 first+N；音频在 beepAt 秒前静音，之后为1kHz提示音
        /// </summary>
        public string MakeClip(string name, double seconds, double beepAt = 0.5, int first = 0)
        {
            string path = Path.Combine(Root, name);
            // InvariantCulture keeps 0.5 as "0.5" in the filter text. Luma is 16+3*(N+first), so
            // frame 10 gets 46. -qp 0 makes libx264 lossless so that value survives, and -g 15
            // places a keyframe every 15 frames.
            Run("ffmpeg", string.Format(CultureInfo.InvariantCulture,
                "-nostdin -v error -y -f lavfi -i \"nullsrc=s=32x16:r=30:d={0},geq=lum='16+3*(N+{1})':cb=128:cr=128\" " +
                "-f lavfi -i \"aevalsrc='if(gte(t,{2}),0.8*sin(2*PI*1000*t),0)':s=48000:d={0}\" " +
                "-c:v libx264 -qp 0 -g 15 -pix_fmt yuv420p -c:a aac -shortest \"{3}\"", seconds, first, beepAt, path));
            return path;
        }

        /// <summary>
        /// 由图像亮度读出帧号
        /// </summary>
        public static int FrameOf(string imagePath)
        {
            using (Bitmap bitmap = new Bitmap(imagePath))
            {
                return FrameOf(bitmap);
            }
        }

        public static int FrameOf(Image image)
        {
            Color c = ((Bitmap)image).GetPixel(image.Width / 2, image.Height / 2);
            // Inverts the luma code through limited-range RGB. Luma 46 shows as R≈35, and
            // 35*219/255/3 ≈ 10.02 rounds to frame 10. The code stays within the 235 luma ceiling
            // only up to frame 73.
            return (int)Math.Round(c.R * 219.0 / 255 / 3);
        }

        /// <summary>
        /// ffprobe 读出的一项（如 stream=nb_frames、format=duration）
        /// </summary>
        public static string Probe(string path, string entry, string stream = "v:0")
        {
            // nw=1:nk=1 prints bare values one per line, and Trim drops the final newline.
            return Run("ffprobe", string.Format("-v error -select_streams {0} -show_entries {1} -of default=nw=1:nk=1 \"{2}\"", stream, entry, path)).Trim();
        }

        public static double Duration(string path, string stream = "a:0")
        {
            // Defaults to the first audio stream and parses with the invariant culture, matching
            // ffprobe's decimal point.
            return double.Parse(Probe(path, "stream=duration", stream), CultureInfo.InvariantCulture);
        }

        public static string Run(string tool, string arguments)
        {
            using (Process p = new Process())
            {
                p.StartInfo.FileName = tool;
                p.StartInfo.Arguments = arguments;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = true;
                p.Start();
                // Standard output is read to the end before WaitForExit, so a full pipe cannot
                // stall the child. Standard error is not captured, and the exit code is not looked
                // at.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }
    }
}
