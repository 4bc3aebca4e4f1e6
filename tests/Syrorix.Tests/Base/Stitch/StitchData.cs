/*
 * Builds fixtures for stitching tests. It makes a unique temp directory, and numbered camera
 * frames rendered once by ffmpeg from a lavfi source and copied for the other cameras. It also
 * writes a PTGui-style template text with one entry per camera, which can be written out
 * DES-encrypted.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Syrorix.Tests.Base.Media;
using Syrorix.Video.Base;

namespace Syrorix.Tests.Base.Stitch
{
    /// <summary>
    /// 拼接测试数据：临时目录、相机图片、模板
    /// </summary>
    internal static class StitchData
    {
        /// <summary>新建临时目录</summary>
        public static string NewDir()
        {
            MediaFixture.UseOutputTools();
            string dir = Path.Combine(Path.GetTempPath(), "syrorix-stitch-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>在目录中生成各相机的帧图片 N.~!@#$.jpg（ffmpeg lavfi 源，如 testsrc、color=black）</summary>
        public static void MakeImages(string dir, int count, string source = "testsrc=size=640x480")
        {
            // The path is embedded in a quoted ffmpeg argument, so backslashes are turned into
            // forward slashes first.
            dir = dir.Replace('\\', '/');
            Directory.CreateDirectory(dir);
            string first = Path.Combine(dir, "1.~!@#$.jpg");
            // Only frame 1 is rendered; with count 6, frames 2 to 6 are byte-for-byte copies, so
            // every camera sees the same picture.
            MediaFixture.Run("ffmpeg", string.Format("-nostdin -v error -y -f lavfi -i {0} -frames:v 1 \"{1}\"", source, first));
            for (int k = 2; k <= count; k++)
            {
                File.Copy(first, Path.Combine(dir, k + ".~!@#$.jpg"), true);
            }
        }

        /// <summary>相机模板文本：8192宽，图片名 camN.jpg，偏航每台错开</summary>
        public static string Template(int count)
        {
            // Header for an 8192×4096 output panorama.
            StringBuilder text = new StringBuilder("# ptGui project file\np w8192 h4096 f2 v360 n\"JPEG q100\"\n");
            for (int k = 1; k <= count; k++)
            {
                // Each camera is a 640×480 image with yaw (k-1)*60; for k=3 the yaw is 120, so six
                // cameras sit at 0, 60 … 300.
                text.AppendFormat("#-imgfile 640 480 \"cam{0}.jpg\"\no f0 y{1} p-10 r0 v120\n", k, (k - 1) * 60);
            }
            return text.ToString();
        }

        /// <summary>写出相机（DES加密）模板</summary>
        public static string WriteEncryptedTemplate(string dir, int count)
        {
            string path = Path.Combine(dir, "Template.pts");
            // The template text is encrypted with a key from DES.GenerateKey before it is written.
            File.WriteAllText(path, DES.DESEncrypt(Template(count), DES.GenerateKey()));
            return path;
        }

        /// <summary>图片尺寸（经内存流读取，路径可含反斜杠）</summary>
        public static Size ImageSize(string path)
        {
            // Reading all bytes first means no file handle stays open on the image while the Image
            // object lives.
            using (Image image = Image.FromStream(new MemoryStream(File.ReadAllBytes(path))))
            {
                return image.Size;
            }
        }
    }
}
