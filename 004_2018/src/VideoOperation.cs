/*
 * Handles one camera whose recording may span several files, listed in order in videoEntity.list,
 * by running ffmpeg and OpenCV helpers. InitVideoInfo fills clipFrames and fps on a background
 * thread. GetClip relies on clipFrames to turn a segment-wide frame number into a file and a frame
 * within it, so splitting and audio extraction need that load to have finished first. The
 * splitting methods raise this camera's flag in the shared CommonOperation.splitVideo object.
 * Failures are reported through ErrorMessageEvent or the log rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Syrorix.Video.DataEntity;

namespace Syrorix.Video.Base
{
    /// <summary>
    /// 单个相机视频操作：帧数、缩略图、声音同步、拆帧与音频
    /// </summary>
    public class VideoOperation
    {
        #region 字段

        /// <summary>
        /// Shared by all instances and built from the application start folder, so ffmpeg.exe must
        /// sit in Tools beside the executable.
        /// </summary>
        private static string toolPath = Application.StartupPath + "\\Tools\\ffmpeg.exe";

        /// <summary>
        /// 缩略图及拆帧图片文件名（如 1.~!@#$.jpg）
        /// </summary>
        private string imgFileName;

        /// <summary>
        /// 视频序号（0开始）
        /// </summary>
        private int videoIndex;

        /// <summary>
        /// 帧率
        /// </summary>
        private double fps = 30;

        /// <summary>
        /// 分段中各视频文件的帧数
        /// </summary>
        private List<long> clipFrames = new List<long>();

        private OpencvOperation opencvOper = new OpencvOperation();

        /// <summary>
        /// Makes thumbnail requests for this camera run one at a time, since each one reuses the
        /// same imgFileName.
        /// </summary>
        private object showLock = new object();

        /// <summary>
        /// 视频分段
        /// </summary>
        public VideoEntity videoEntity;

        /// <summary>
        /// 当前同步帧
        /// </summary>
        public int currentFrame;

        #endregion

        #region 事件

        /// <summary>
        /// 缩略图事件（视频序号，缩略图，总帧数）
        /// </summary>
        public event Action<int, Image, long> ShowVideoEvent;

        /// <summary>
        /// 错误消息事件
        /// </summary>
        public event Action<string> ErrorMessageEvent;

        #endregion

        #region 构造

        /// <summary>
        /// 视频操作
        /// </summary>
        /// <param name="imgFileName">缩略图文件名</param>
        /// <param name="videoIndex">视频序号</param>
        /// <param name="videoEntity">视频分段</param>
        public VideoOperation(string imgFileName, int videoIndex, VideoEntity videoEntity)
        {
            this.imgFileName = imgFileName;
            this.videoIndex = videoIndex;
            this.videoEntity = videoEntity;
        }

        #endregion

        #region 视频信息

        /// <summary>
        /// 后台读取视频信息，完成后填写 videoEntity.FrameCount
        /// </summary>
        public void InitVideoInfo()
        {
            // FrameCount keeps its previous value until LoadVideoInfo completes, and the
            // background thread does not keep the process alive.
            Thread thread = new Thread(LoadVideoInfo);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// One unreadable file stops the whole load and leaves clipFrames and FrameCount unchanged.
        /// </summary>
        private void LoadVideoInfo()
        {
            try
            {
                long frameCount = 0;
                List<long> frames = new List<long>();
                foreach (string clip in videoEntity.list)
                {
                    VideoInfo info = ffmpegOperation.GetVideoInfo(clip);
                    if (info == null)
                    {
                        OnError(string.Format("无法读取视频信息:{0}", clip));
                        return;
                    }
                    if (frames.Count == 0)
                    {
                        // The first file's rate is used for every later conversion between frames
                        // and time.
                        fps = info.Fps;
                    }
                    // The per-file counts used for mapping come from OpenCV, while the total sums
                    // ffmpeg's counts.
                    frames.Add(Convert.ToInt64(OpencvOperation.GetVideoFrameCount(clip)));
                    frameCount += info.FrameCount;
                }
                // Both values are assigned only after the loop succeeds, so readers see either the
                // old list or the complete new one.
                clipFrames = frames;
                videoEntity.FrameCount = frameCount;
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
                OnError(ex.Message);
            }
        }

        /// <summary>
        /// 由声音求起始同步帧：第一段视频开头的第一个响声（拍手、提示音）所在的帧
        /// </summary>
        /// <returns>帧序号，没有响声时为0</returns>
        public double WavSetFrameStart()
        {
            try
            {
                // Decodes the first 60 seconds of the first file at 8000 Hz and scans it in 10 ms
                // windows of 80 samples.
                const int rate = 8000;
                const int window = rate / 100;
                byte[] pcm = DecodeAudio(videoEntity.list[0], rate, 60);
                // Each 16-bit sample takes two bytes, and an odd trailing byte is ignored.
                int samples = pcm.Length / 2;
                int max = 0;
                for (int i = 0; i < samples; i++)
                {
                    max = Math.Max(max, Math.Abs((int)BitConverter.ToInt16(pcm, i * 2)));
                }
                // If the loudest sample is under 1000, the audio counts as silent.
                if (max < 1000)
                {
                    return 0;
                }
                for (int start = 0; start < samples; start += window)
                {
                    int peak = 0;
                    for (int i = start; i < Math.Min(samples, start + window); i++)
                    {
                        peak = Math.Max(peak, Math.Abs((int)BitConverter.ToInt16(pcm, i * 2)));
                    }
                    // The first window that reaches half the overall peak marks the sound. For
                    // example, with a max of 20000, a window peaking at 10000 that starts at
                    // sample 16000 gives 16000/8000 = 2 s, which at 30 fps is frame 60.
                    if (peak * 2 >= max)
                    {
                        return Math.Floor((double)start / rate * fps);
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                // Any failure, including ffmpeg failing to start, is logged and falls back to
                // frame 0.
                CommonOperation.panoramaLogger.Error(ex);
                return 0;
            }
        }

        #endregion

        #region 缩略图

        /// <summary>
        /// 显示指定帧的缩略图
        /// </summary>
        /// <param name="frame">帧序号</param>
        public void ShowVideo(int frame)
        {
            Thread thread = new Thread(() => ShowFrame(frame));
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// 调整同步帧并显示指定帧的缩略图
        /// </summary>
        /// <param name="frame">新的同步帧</param>
        /// <param name="frameIndex">显示的帧</param>
        public void SingleShowVideo(int frame, int frameIndex)
        {
            // currentFrame is only stored here. CopyHsVideoFrame uses it as the cut start when the
            // batch start is not past the largest sync frame.
            currentFrame = frame;
            ShowVideo(frameIndex);
        }

        private void ShowFrame(int frame)
        {
            lock (showLock)
            {
                Image image = null;
                try
                {
                    Directory.CreateDirectory(Application.StartupPath + "\\Temp");
                    // Turns frame in place into the frame within the chosen file.
                    int clip = GetClip(ref frame);
                    string picPath = opencvOper.GetVideoImage(videoEntity.list[clip], imgFileName, frame);
                    if (File.Exists(picPath))
                    {
                        // Loading through a MemoryStream means the Image does not hold the JPEG
                        // file open, so the next request can replace it.
                        image = Image.FromStream(new MemoryStream(File.ReadAllBytes(picPath)));
                    }
                    else
                    {
                        OnError(string.Format("视频{0}第{1}帧截图失败", videoIndex + 1, frame));
                    }
                }
                catch (Exception ex)
                {
                    CommonOperation.panoramaLogger.Error(ex);
                }
                // The event also fires after a failure, with a null image, so handlers must accept
                // null.
                if (ShowVideoEvent != null)
                {
                    ShowVideoEvent(videoIndex, image, videoEntity.FrameCount);
                }
            }
        }

        #endregion

        #region 拆分视频

        /// <summary>
        /// 拆分视频帧到拼接文件夹 Stitch000001… 中（文件名为缩略图文件名）
        /// </summary>
        /// <param name="obj">object[]{起始帧, 截止帧, 缓存路径, 本批帧数, 已建文件夹数}</param>
        public void ApartVideoFrame(object obj)
        {
            try
            {
                object[] parameters = (object[])obj;
                int startFrame = Convert.ToInt32(parameters[0]);
                string backupPath = parameters[2].ToString();
                int takeFrameStep = Convert.ToInt32(parameters[3]);
                int splitFrameCount = Convert.ToInt32(parameters[4]);

                // 本批文件夹 Stitch(first)…Stitch(splitFrameCount)，文件夹k取第 startFrame+k-1 帧；帧图先解到本批自己的临时文件夹
                int first = splitFrameCount - takeFrameStep + 1;
                // first is this batch's first folder. For example, with splitFrameCount 200 and
                // takeFrameStep 50, folders 151 to 200 are filled, starting at frame
                // startFrame+150. The temp folder name includes the camera and the batch, so
                // concurrent cameras and batches use separate folders.
                string framePath = backupPath + "\\Frame" + (videoIndex + 1) + "_" + first;
                int frame = startFrame + first - 1;
                int folder = first;
                // A batch may cross a file boundary. Each pass extracts the frames left in the
                // current file, capped at the number of folders still to fill.
                while (folder <= splitFrameCount)
                {
                    int localFrame = frame;
                    int clip = GetClip(ref localFrame);
                    // For example, if file 0 has 100 frames, localFrame is 90 and 50 folders
                    // remain, count is 10, and the next pass maps to frame 0 of file 1.
                    int count = Math.Min(splitFrameCount - folder + 1, (int)(clipFrames[clip] - localFrame));
                    // count is zero or negative once the frame lies past the end of the last file,
                    // and the remaining folders then get no image from this camera.
                    if (count <= 0)
                    {
                        break;
                    }
                    // The folder is emptied before each pass so images from an earlier pass cannot
                    // be moved into the wrong folder.
                    if (Directory.Exists(framePath))
                    {
                        Directory.Delete(framePath, true);
                    }
                    Directory.CreateDirectory(framePath);
                    ffmpegOperation.GetVideoAllImage(videoEntity.list[clip], framePath, localFrame, count, fps, clip + 1);
                    for (int i = 1; i <= count; i++)
                    {
                        // Images are numbered from 000001 within each pass, so image i belongs to
                        // folder folder+i-1.
                        string image = string.Format("{0}\\Image{1}_{2}.jpg", framePath, i.ToString().PadLeft(6, '0'), clip + 1);
                        string stitchPath = Path.Combine(backupPath, string.Format("Stitch{0}", (folder + i - 1).ToString().PadLeft(6, '0')));
                        // A missing image or folder is skipped without an error.
                        if (File.Exists(image) && Directory.Exists(stitchPath))
                        {
                            File.Move(image, stitchPath + "\\" + imgFileName);
                        }
                    }
                    folder += count;
                    frame += count;
                }
                if (Directory.Exists(framePath))
                {
                    Directory.Delete(framePath, true);
                }
                // The camera is marked complete even when the loop stopped early.
                SetComplete();
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
                OnError(ex.Message);
            }
        }

        /// <summary>
        /// 高速拼接：按同步起始帧切出视频到缓存路径（&lt;n&gt;.mp4，不重新编码），供 hspt 读取
        /// </summary>
        /// <param name="obj">object[]{起始帧, 截止帧, 缓存路径, 同步偏移帧, 最大同步帧}</param>
        public void CopyHsVideoFrame(object obj)
        {
            try
            {
                object[] parameters = (object[])obj;
                int startFrame = Convert.ToInt32(parameters[0]);
                int offset = Convert.ToInt32(parameters[3]);
                // A batch that starts after the largest sync frame begins at startFrame plus this
                // camera's offset, and otherwise at currentFrame. For example, startFrame 500, max
                // 120 and offset 30 give a start of 530.
                int start = startFrame > Convert.ToInt32(parameters[4]) ? startFrame + offset : currentFrame;
                // This is computed before GetClip rebases start. For example, an end frame of 1500
                // with offset 30 and start 530 gives 1000 frames, cut as 1000/fps seconds.
                int length = Convert.ToInt32(parameters[1]) + offset - start;
                int clip = GetClip(ref start);
                // The output is named by the 1-based camera number, so videoIndex 0 writes 1.mp4.
                string outFile = parameters[2].ToString() + "\\" + (videoIndex + 1) + ".mp4";
                //切出的视频从同步起始帧开始
                if (ffmpegOperation.SplitCopyVideo(videoEntity.list[clip], outFile, start, 0, length / fps))
                {
                    SetComplete();
                }
                else
                {
                    OnError(string.Format("视频{0}切割失败", videoIndex + 1));
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
                OnError(ex.Message);
            }
        }

        /// <summary>
        /// 高速拼接：hspt 直接读取原视频（起始帧写在模板中），这里只标记本相机拆分完成
        /// </summary>
        /// <param name="obj">object[]{起始帧, 截止帧, 缓存路径, 同步偏移帧, 最大同步帧}</param>
        public void ApartHsVideoFrame(object obj)
        {
            // Only raises the flag, so a completion check over all cameras still sees this one
            // finish.
            SetComplete();
        }

        #endregion

        #region 音频

        /// <summary>
        /// 取出起止帧之间的音频，按视频文件分为 project_1.wav、project_2.wav… 放在缓存路径中
        /// </summary>
        /// <param name="backupPath">缓存路径</param>
        /// <param name="startFrame">起始帧</param>
        /// <param name="endFrame">截止帧</param>
        /// <param name="worker">所在的后台任务（可取消）</param>
        public void GetVideoWav(string backupPath, int startFrame, int endFrame, BackgroundWorker worker)
        {
            // Walks the range file by file in the same way as ApartVideoFrame, numbering output
            // sections from 1 for each file touched. endFrame is exclusive.
            int frame = startFrame;
            int section = 0;
            while (frame < endFrame)
            {
                // Cancellation is checked only between sections, so an extraction that has started
                // runs to the end.
                if (worker != null && worker.CancellationPending)
                {
                    return;
                }
                int localFrame = frame;
                int clip = GetClip(ref localFrame);
                int count = Math.Min(endFrame - frame, (int)(clipFrames[clip] - localFrame));
                if (count <= 0)
                {
                    break;
                }
                section++;
                ffmpegOperation.GetVideoWav(videoEntity.list[clip], backupPath, localFrame, localFrame + count, fps, section);
                frame += count;
            }
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// 分段帧序号换算为视频文件序号及文件内的帧序号
        /// </summary>
        private int GetClip(ref int frame)
        {
            // Subtracts whole file lengths until the frame falls inside a file, and the last file
            // takes any overflow. For example, with files of 100 and 80 frames, frame 130 maps to
            // file 1 frame 30, and frame 250 maps to file 1 frame 150. An empty list returns 0
            // with the frame unchanged.
            int clip = 0;
            while (clip < clipFrames.Count - 1 && frame >= clipFrames[clip])
            {
                frame -= (int)clipFrames[clip];
                clip++;
            }
            return clip;
        }

        private void SetComplete()
        {
            SplitVideoInfo split = CommonOperation.splitVideo;
            // Indexes 0 to 6 map to the seven flags, and any other index sets nothing.
            switch (videoIndex)
            {
                case 0: split.isVideoComplete1 = true; break;
                case 1: split.isVideoComplete2 = true; break;
                case 2: split.isVideoComplete3 = true; break;
                case 3: split.isVideoComplete4 = true; break;
                case 4: split.isVideoComplete5 = true; break;
                case 5: split.isVideoComplete6 = true; break;
                case 6: split.isVideoComplete7 = true; break;
            }
        }

        /// <summary>
        /// 解出视频开头的音频（单声道16位PCM）
        /// </summary>
        private byte[] DecodeAudio(string videoPath, int rate, int seconds)
        {
            using (Process p = new Process())
            {
                p.StartInfo.FileName = toolPath;
                // Writes raw signed 16-bit little-endian mono PCM to standard output.
                p.StartInfo.Arguments = string.Format("-v error -i \"{0}\" -t {1} -vn -ac 1 -ar {2} -f s16le -", videoPath, seconds, rate);
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.Start();
                MemoryStream pcm = new MemoryStream();
                // Standard output is read to the end before WaitForExit, so a full pipe cannot
                // stall ffmpeg.
                p.StandardOutput.BaseStream.CopyTo(pcm);
                p.WaitForExit();
                return pcm.ToArray();
            }
        }

        /// <summary>
        /// Handlers run on the background thread that hit the error, so UI handlers must marshal
        /// back to the UI thread.
        /// </summary>
        private void OnError(string message)
        {
            if (ErrorMessageEvent != null)
            {
                ErrorMessageEvent(message);
            }
        }

        #endregion
    }
}
