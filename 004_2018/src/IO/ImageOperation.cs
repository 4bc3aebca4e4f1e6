/*
 * Overlays one image on another and saves the result as a JPEG. ImgCombine draws the base image at
 * full size on a white canvas of the same dimensions. It then draws the fill image at its natural
 * size, left-aligned, at a height set by proportion. Errors while drawing or saving are logged and
 * return false, but the two image files are read before the try block, so a missing or unreadable
 * input throws to the caller.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Drawing;


namespace Syrorix.Video.Base.IO
{
    /// <summary>
    /// 图片操作类
    /// </summary>
    public class ImageOperation
    {
        /// <summary>
        /// 图片叠加
        /// </summary>
        /// <param name="oldPath"></param>
        /// <param name="fillPath"></param>
        /// <param name="savePath"></param>
        /// <param name="proportion"></param>
        /// <returns></returns>
        public static bool ImgCombine(string oldPath, string fillPath, string savePath, decimal proportion)
        {
            using Image oldimg = Image.FromStream(new MemoryStream(File.ReadAllBytes(oldPath)));
            using Image fillimg = Image.FromStream(new MemoryStream(File.ReadAllBytes(fillPath)));
            // The canvas takes the base image's size, so any part of the fill image that extends
            // past the right or bottom edge is cut off.
            Bitmap bmp = new Bitmap(oldimg.Width, oldimg.Height);

            try
            {
                using Graphics g = System.Drawing.Graphics.FromImage(bmp);
                g.Clear(Color.White);
                g.DrawImage(oldimg, new Rectangle(0, 0, oldimg.Width, oldimg.Height), 0, 0, oldimg.Width, oldimg.Height, GraphicsUnit.Pixel);
                // The fill image's top edge sits at proportion of the height above the bottom.
                // With a height of 1000 and proportion 0.25, y = 1000 - 250 = 750. Convert.ToInt32
                // rounds a fractional product to the nearest even integer.
                g.DrawImage(fillimg, new Point(0, oldimg.Height - Convert.ToInt32(oldimg.Height * proportion)));
                // File.Delete does not throw when savePath is missing, so the first save also
                // works. Any existing file is replaced.
                File.Delete(savePath);
                using (FileStream fs = File.Create(savePath)) bmp.Save(fs, System.Drawing.Imaging.ImageFormat.Jpeg);
                return true;
            }
            catch(Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
                return false;
            }
            finally
            {
                oldimg.Dispose();
                fillimg.Dispose();
                bmp.Dispose();
            }

        }
    }
}
