/*
 * Uses Emgu CV to read single frames out of video files and save them as JPEG images, and to read
 * a video's frame count. GetVideoImage builds a path under the Temp folder of the startup
 * directory and hands it to GetVideoFrame; GetBackVideoFrame does the same seek-and-save without
 * logging. Each call opens and releases its own Capture, so no state is shared between calls.
 * Failures are reported through return values rather than exceptions.
 */
using Emgu.CV;
using Emgu.CV.CvEnum;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace Syrorix.Video.Base
{
    /// <summary>
    /// OpenCV操作
    /// </summary>
    public class OpencvOperation
    {
        /// <summary>
        /// 通过OpenCV采集视频中的帧
        /// </summary>
        /// <param name="VideoPath">视频路径</param>
        /// <param name="fileName">保存名称</param>
        /// <param name="seconds">采集第N帧的一张图片</param>
        /// <returns>截图路径，截图失败时为空</returns>
        public string GetVideoImage(string videoPath, string fileName, int seconds)
        {
            // seconds is passed straight through as a frame index, not a time. For example,
            // fileName "a.jpg" with seconds 25 saves frame 25 to <startup>\Temp\a.jpg and returns
            // that path, or returns "" if the frame could not be saved.
            string picPath = Application.StartupPath + "\\Temp\\" + fileName;
            return GetVideoFrame(videoPath, picPath, seconds) ? picPath : "";
        }
        /// <summary>
        /// 得到视频后一帧（通过OpenCV实现）
        /// </summary>
        /// <param name="VideoPath">视频路径</param>
        /// <param name="fullPath">保存路径</param>
        /// <param name="frame">帧数</param>
        public bool GetBackVideoFrame(string videoPath, string savePath, int frame)
        {
            try
            {
                using (Capture capture = new Capture(videoPath))
                {
                    // Seeks to the frame index first so that QueryFrame returns the frame at that
                    // position; a null Mat, for example after seeking past the end, returns false
                    // without creating a file.
                    capture.SetCaptureProperty(CapProp.PosFrames, frame);//定位要截取的帧数
                    using (Mat mat = capture.QueryFrame())
                    {
                        if (mat != null)
                        {
                            using (FileStream fs = File.Create(savePath)) mat.Bitmap.Save(fs, ImageFormat.Jpeg);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            catch (Exception)
            {
                // Removes a partly written JPEG so that a failed call does not leave a file that
                // looks like a valid frame.
                File.Delete(savePath);
                return false;
            }
        }
        /// <summary>
        /// 得到视频帧（通过OpenCV实现）
        /// </summary>
        /// <param name="VideoPath">视频路径</param>
        /// <param name="fullPath">保存路径</param>
        /// <param name="frame">帧数</param>
        public bool GetVideoFrame(string videoPath, string savePath, int frame)
        {
            try
            {
                using (Capture capture = new Capture(videoPath))
                {
                    capture.SetCaptureProperty(CapProp.PosFrames, frame);//定位要截取的帧数    
                    using (Mat mat = capture.QueryFrame())
                    {
                        if (mat != null)
                        {
                            using (FileStream fs = File.Create(savePath)) mat.Bitmap.Save(fs, ImageFormat.Jpeg);
                        }
                        else
                        {
                           CommonOperation.panoramaLogger.Debug("得到的图片为空！！！");
                           return false;
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Logs all three inputs before cleaning up, whereas GetBackVideoFrame fails
                // without logging.
                CommonOperation.panoramaLogger.Error(string.Format("视频路径:{0},保存路径:{1},帧数:{2}", videoPath,savePath,frame), ex);
                File.Delete(savePath);
                return false;
            }
        }
        /// <summary>
        ///得到视频的总帧数
        /// </summary>
        /// <param name="VideoPath">视频路径</param>
        /// <returns></returns>
        public static double GetVideoFrameCount(string videoPath)
        {
            try
            {
                Capture capture = new Capture(videoPath);
                // A return of 0 means either that opening the video threw or that the property
                // read as 0, so callers cannot tell the two cases apart.
                double frameCount = capture.GetCaptureProperty(CapProp.FrameCount);//总帧数
                capture.Dispose();
                return frameCount;
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Debug(ex);
                return 0;
            }
        }
    }
}
