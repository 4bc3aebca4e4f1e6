/*
 * Runs the external Tools\Premium.exe to turn a source image into a filled panorama image at the
 * given width and height. Both paths are passed quoted and the sizes as plain integers, for
 * example "in.jpg" "out.jpg" 4096 2048.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Syrorix.Video.Base
{
    public class PremiumOperation
    {
        /// <summary>
        /// 全景贴片
        /// </summary>
        /// <param name="sourcePath">原始图片路径</param>
        /// <param name="targetPath">输出图片路径</param>
        /// <param name="w">proportion==0 输出的宽长, =传入宽度</param>
        /// <param name="h">输出的高长,=传入高度</param>
        /// <returns></returns>
        public static bool GetFillImage(string sourcePath, string targetPath, int width, int height)
        {
            try
            {
                string path = Application.StartupPath + "\\Tools\\Premium.exe";
                string arg = "\"" + sourcePath + "\" \"" + targetPath + "\" " + width + " " + height;
                Process proc = new Process
                {
                    StartInfo = { FileName = path, Arguments = arg, UseShellExecute = false, CreateNoWindow = true, WindowStyle = ProcessWindowStyle.Maximized }
                };
                proc.Start();
                // Waits with no timeout. True only means the process started and exited, since
                // neither the exit code nor the output file is checked; false comes from a failure
                // to launch.
                proc.WaitForExit();
                return true;
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
                return false;
            }
        }
    }
}
