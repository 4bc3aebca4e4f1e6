// 代替 Emgu CV 3 的 Emgu.CV.Capture（视频读取）：
// 帧数和帧率由 Debian 的 ffprobe 读出，帧图像由 Debian 的 ffmpeg 解码后经管道（BMP）取回。
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using Emgu.CV.CvEnum;

namespace Emgu.CV
{
    /// <summary>
    /// 视频读取
    /// </summary>
    public class Capture : IDisposable
    {
        #region 字段

        private readonly string path;
        private readonly double fps;
        private readonly double frameCount;
        private double position;

        #endregion

        #region 构造

        /// <summary>
        /// 打开视频文件
        /// </summary>
        /// <param name="fileName">视频路径</param>
        public Capture(string fileName)
        {
            path = Path.DirectorySeparatorChar == '/' ? fileName.Replace('\\', '/') : fileName;
            if (!File.Exists(path))
            {
                throw new ArgumentException("Unable to create capture from " + fileName);
            }
            string[] lines = Run("ffprobe", "-v error -select_streams v:0 -show_entries stream=r_frame_rate,nb_frames,duration -of default=nw=1 " + Quote(path), null)
                .Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            double duration = 0;
            foreach (string line in lines)
            {
                string[] kv = line.Split('=');
                if (kv[0] == "r_frame_rate")
                {
                    string[] r = kv[1].Split('/');
                    fps = Number(r[0]) / (r.Length > 1 ? Number(r[1]) : 1);
                }
                else if (kv[0] == "nb_frames")
                {
                    frameCount = Number(kv[1]);
                }
                else if (kv[0] == "duration")
                {
                    duration = Number(kv[1]);
                }
            }
            if (frameCount <= 0)
            {
                frameCount = Math.Round(duration * fps);
            }
        }

        #endregion

        #region 方法

        /// <summary>
        /// 读取属性
        /// </summary>
        public double GetCaptureProperty(CapProp prop)
        {
            switch (prop)
            {
                // Only frame count and frame position are answered here, and any other property,
                // Fps included, gives 0, whereas Emgu CV reports the value from the open video.
                case CapProp.FrameCount: return frameCount;
                case CapProp.PosFrames: return position;
                default: return 0;
            }
        }

        /// <summary>
        /// 设置属性（定位帧）
        /// </summary>
        public bool SetCaptureProperty(CapProp prop, double value)
        {
            // Only frame position can be set in this stub, and any other property returns false
            // with no effect, whereas Emgu CV hands the property to its capture backend.
            if (prop != CapProp.PosFrames)
            {
                return false;
            }
            position = Math.Max(0, value);
            return true;
        }

        /// <summary>
        /// 读取当前帧并前进一帧；视频结束时返回null
        /// </summary>
        public Mat QueryFrame()
        {
            // If ffprobe gave no usable frame rate, fps stays 0 and every read returns null, even
            // for a readable video.
            if (fps <= 0 || position >= frameCount)
            {
                return null;
            }
            // 定位到半帧之前，取出第一帧即为所要的帧
            double seconds = Math.Max(0, (position - 0.5) / fps);
            MemoryStream output = new MemoryStream();
            Run("ffmpeg", "-nostdin -v error -ss " + seconds.ToString("0.######", CultureInfo.InvariantCulture)
                + " -i " + Quote(path) + " -frames:v 1 -f image2pipe -vcodec bmp -", output);
            if (output.Length == 0)
            {
                return null;
            }
            position++;
            output.Position = 0;
            using (Bitmap decoded = new Bitmap(output))
            {
                return new Mat(new Bitmap(decoded));
            }
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
        }

        #endregion

        #region 私有方法

        private static double Number(string text)
        {
            double value;
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        private static string Quote(string text)
        {
            return "\"" + text.Replace("\"", "\\\"") + "\"";
        }

        /// <summary>
        /// 运行外部程序，binary 不为空时把标准输出写入其中，否则返回标准输出文本
        /// </summary>
        private static string Run(string tool, string arguments, Stream binary)
        {
            using (Process p = new Process())
            {
                p.StartInfo.FileName = tool;
                p.StartInfo.Arguments = arguments;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.Start();
                string text = "";
                if (binary != null)
                {
                    p.StandardOutput.BaseStream.CopyTo(binary);
                }
                else
                {
                    text = p.StandardOutput.ReadToEnd();
                }
                p.WaitForExit();
                return text;
            }
        }

        #endregion
    }
}
