/*
 * Runs ffmpeg.exe from the Tools folder beside the executable to cut clips, extract frames and
 * audio, build video from numbered JPEGs, overlay a fill image and join pieces. Each method builds
 * an argument string, starts the process with no window, and blocks until it exits. Files are
 * passed between steps by fixed names in a working folder. StitchVideo writes video.mp4, which
 * FillVideo and ChangeVideo read. GetVideoWav with a section number writes project_N.wav files,
 * which JoinAudioWav joins into project.wav. SyntheticAudioAndVideo then muxes project.wav with a
 * video*.mp4 file. Most methods judge success by whether the expected output file exists
 * afterwards.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using Syrorix.Video.DataEntity;

namespace Syrorix.Video.Base
{
    /// <summary>
    /// ffmpeg视频操作
    /// </summary>
    public class ffmpegOperation
    {
        /// <summary>
        /// The path is built once from Application.StartupPath, so ffmpeg.exe must sit in Tools
        /// under the application folder.
        /// </summary>
        static string toolPath = Application.StartupPath + "\\Tools\\ffmpeg.exe";
        /// <summary>
        /// 获取运动视频所有图片
        /// </summary>
        /// <param name="videoPath"></param>
        /// <param name="fileName"></param>
        /// <param name="startFrame"></param>
        /// <param name="frameNumber"></param>
        /// <param name="fps"></param>
        /// <returns></returns>
        public static string GetVideoAllImage(string videoPath, string fileName, int startFrame, int frameNumber, double fps, int section = 1)
        {
            // The duration covers frameNumber plus 30 extra frames from startFrame. Output frames
            // are named with a six-digit counter and the section suffix, such as Image000001_1.jpg
            // in folder fileName.
            string arguments = string.Format("-ss {0} -t {1} -i \"{2}\" -sameq \"{3}\\Image%6d_" + section + ".jpg\"", CommonOperation.GetDatetime(startFrame, fps), CommonOperation.GetDatetime(frameNumber + 30, fps), videoPath, fileName);
            using Process myProcess = new Process
            {
                StartInfo =
                {
                    FileName = toolPath,
                    Arguments = arguments,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Maximized
                }
            };
            myProcess.Start();
            myProcess.WaitForExit();
            // fileName is returned whatever ffmpeg's exit code is, so the caller cannot tell from
            // this whether any frames were written.
            return fileName;
        }
        /// <summary>
        /// 切割视频
        /// </summary>
        /// <param name="videoPath"></param>
        /// <param name="fileName"></param>
        /// <param name="startFrame"></param>
        /// <param name="maxSyncFrame"></param>
        /// <param name="videoTimeLength"></param>
        /// <returns></returns>
        public static bool SplitCopyVideo(string videoPath, string fileName, int startFrame, int maxSyncFrame, double videoTimeLength)
        {       
            try
            {
                string arguments = string.Empty;
                string startTime = "";
                string framestarttime = "";
                // The frame-to-time conversion here always uses 30 fps, not the video's own rate.
                CommonOperation.GetStartTime(startFrame, 30, out startTime, out framestarttime);
                if (startFrame <= maxSyncFrame)
                {
                    // Starting frames at or below maxSyncFrame are cut from the start of the file.
                    // The video stream is copied without re-encoding.
                    arguments = "-ss 00:00:00 -t " + videoTimeLength + " -accurate_seek -i \"" + videoPath + "\" -c:v copy -avoid_negative_ts 1 \"" + fileName + "\"";
                }
                else
                {
                    // This uses two seeks: -ss before -i jumps near startTime in the input, and
                    // -ss after -i moves by framestarttime in the decoded output. Both strings
                    // come from CommonOperation.GetStartTime. The cut length is videoTimeLength
                    // seconds.
                    arguments = "-ss " + startTime + " -accurate_seek -i \"" + videoPath + "\" -ss " + framestarttime + " -t " + videoTimeLength + " -vcodec copy  -avoid_negative_ts 1 \"" + fileName + "\"";
                }
                using Process myProcess = new Process
                {
                    StartInfo =
                    {
                        FileName = toolPath,
                        Arguments = arguments,
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        WindowStyle = ProcessWindowStyle.Maximized
                    }
                };
                myProcess.Start();
                myProcess.WaitForExit();
                // This is the only method here that judges success by exit code. A failed process
                // start or any other exception returns false.
                return myProcess.ExitCode == 0;
            }
            catch
            { return false; }
        }
        private static string getCodeRate(int resolution)
        {
            // This returns five kilobits per resolution unit. For example, 4096 gives "20480k".
            return (resolution * 5).ToString() + "k";
        }
        /// <summary>
        /// 合成视频
        /// </summary>
        /// <param name="imgPath"></param>
        /// <param name="resolution"></param>
        /// <param name="fps"></param>
        /// <returns></returns>
        public static bool StitchVideo(string imgPath, int resolution, double fps, CodeType codeType, string rate, string fillPath, bool isFill = false)
        {
            try
            {
                CommonOperation.serviceLogger.Debug("CreateVideo6");
                // Input frames must be named with four digits, such as 0001.jpg, in imgPath. Since
                // -y is set, an existing video.mp4 is overwritten.
                string createCommand = "-y -f image2 -r " + fps + " -i \"" + imgPath + "\\%04d.jpg\"";
                if (isFill)
                {
                    // The overlay places the fill image at x 0 and y main_h-overlay_h, which
                    // aligns its bottom edge with the bottom of the frame.
                    createCommand += " -i \"" + fillPath + "\" -filter_complex \"overlay=0:main_h-overlay_h-0\"";
                }
                createCommand += " -strict experimental";
                // CodeType.Good limits the quantizer to 30–50, and CodeType.Size sets a target
                // bitrate from rate. Any other value adds neither option.
                if (codeType == CodeType.Good)
                {
                    //画质优先
                    createCommand += " -qmin 30 -qmax 50";
                }
                else if (codeType == CodeType.Size)
                {
                    //大小优先
                    createCommand += " -vb " + rate + "K";
                }
                // Height is half of resolution by integer division, so 4096 gives "4096*2048" and
                // 4097 gives "4097*2048".
                createCommand += " -s " + resolution + "*" + resolution / 2 + " -pix_fmt yuv420p -vcodec libx264 \"" + imgPath + "\\video.mp4\"";
                using Process myProcess = new Process
                {
                    StartInfo =
                    {
                        FileName = toolPath,
                        Arguments = createCommand,
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        WindowStyle = ProcessWindowStyle.Maximized
                    }
                };
                CommonOperation.serviceLogger.Debug("CreateVideo7" + createCommand);
                CommonOperation.panoramaLogger.Debug("CreateVideo  Begin！");
                myProcess.Start();
                myProcess.WaitForExit();
                CommonOperation.panoramaLogger.Debug("CreateVideo  End！");
                // Success is judged by whether video.mp4 exists, not by ffmpeg's exit code.
                if (File.Exists(imgPath + "\\video.mp4"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch(Exception ex)
            {
                CommonOperation.serviceLogger.Debug("CreateVideo8");

                CommonOperation.panoramaLogger.Error(ex);
                return false;
            }
        }
        /// <summary>
        /// 视频补地
        /// </summary>
        /// <param name="imgPath"></param>
        /// <param name="fillPath"></param>
        /// <returns></returns>
        public static bool FillVideo(string imgPath, string fillPath)
        {
            try
            {
                string createCommand = "-i \"" + imgPath + "\\video.mp4\"";
                createCommand += " -i \"" + fillPath + "\"";
                // The fill image is placed with its bottom edge on the bottom of video.mp4. The
                // result is written to FillVideo.mp4 at a 48000k video bitrate, and -y overwrites
                // it.
                createCommand += " -filter_complex  [0:v]overlay=0:main_h-overlay_h -y -vb 48000k \"" + imgPath + "\\FillVideo.mp4\"";
                using Process myProcess = new Process
                {
                    StartInfo =
                    {
                        FileName = toolPath,
                        Arguments = createCommand,
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        WindowStyle = ProcessWindowStyle.Maximized
                    }
                };
                CommonOperation.panoramaLogger.Debug("开始视频补地！");
                myProcess.Start();
                myProcess.WaitForExit();
                CommonOperation.panoramaLogger.Debug("视频补地结束！");
                if (File.Exists(imgPath + "\\FillVideo.mp4"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch(Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
                return false;
            }
        }
        /// <summary>
        /// 转换视频
        /// </summary>
        /// <param name="imgPath"></param>
        /// <returns></returns>
        public static bool ChangeVideo(string imgPath)
        {
            try
            {
                string createCommand = " -y -i \"" + imgPath + "\\video.mp4\"";
                // The video stream of video.mp4 is copied into TempVideo.mp4 without re-encoding.
                createCommand += " -vcodec copy \"" + imgPath + "\\TempVideo.mp4\"";
                using Process myProcess = new Process
                {
                    StartInfo =
                    {
                        FileName = toolPath,
                        Arguments = createCommand,
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        WindowStyle = ProcessWindowStyle.Maximized
                    }
                };
                CommonOperation.panoramaLogger.Debug("开始视频转换！");
                myProcess.Start();
                myProcess.WaitForExit();
                CommonOperation.panoramaLogger.Debug("视频补地转换！");
                if (File.Exists(imgPath + "\\TempVideo.mp4"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                CommonOperation.panoramaLogger.Error(ex);
                return false;
            }
        }
        /// <summary>
        /// 提取视频的wav音频
        /// </summary>
        /// <param name="videoPath"></param>
        /// <param name="wavFileName"></param>
        /// <param name="startFrame"></param>
        /// <param name="endFrame"></param>
        /// <param name="fps"></param>
        /// <returns></returns>
        public static void GetVideoWav(string videoPath, string wavFileName, int startFrame, int endFrame, double fps, int section = 0)
        {
            string saveFileName = "project.wav";
            if (section != 0)
            {
                // A nonzero section gives project_N.wav, the pattern JoinAudioWav later collects.
                // The default 0 writes project.wav directly. wavFileName is used as the output
                // directory.
                saveFileName = "project_" + section + ".wav";
            }
            // -ss comes after -i, so ffmpeg decodes from the start up to the start time. The
            // length covers endFrame minus startFrame frames, converted to seconds with fps. -vn
            // drops the video.
            string arguments = "-y -i \"" + videoPath + "\" -ss " + CommonOperation.GetDatetime(startFrame, fps) + " -t " + CommonOperation.fpsConvertSecond(fps, endFrame - startFrame).ToString() + " -vn \"" + wavFileName + "\\" + saveFileName + "\"";
            using Process myProcess = new Process
            {
                StartInfo =
                {
                    FileName = toolPath,
                    Arguments = arguments,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Maximized
                }
            };
            myProcess.Start();
            myProcess.WaitForExit();
        }
        /// <summary>
        /// 提取wav音频
        /// </summary>
        /// <param name="videoPath"></param>
        /// <param name="wavFileName"></param>
        /// <returns></returns>
        public static void GetVideoWav(string videoPath, string wavFileName, string second)
        {
            // This overload always starts at 0. second is inserted unchanged as the -t duration,
            // and wavFileName is the full output file path.
            string arguments = "-y -i \"" + videoPath + "\" -ss 0 -t " + second + " -vn \"" + wavFileName + "\"";
            using Process myProcess = new Process();
            myProcess.StartInfo.FileName = toolPath;
            myProcess.StartInfo.Arguments = arguments;
            myProcess.StartInfo.UseShellExecute = false;
            myProcess.StartInfo.CreateNoWindow = true;
            myProcess.StartInfo.WindowStyle = ProcessWindowStyle.Maximized;
            myProcess.Start();
            myProcess.WaitForExit();
        }
        /// <summary>
        /// 获取视频信息
        /// </summary>
        /// <param name="videoPath"></param>
        /// <returns></returns>
        public static VideoInfo GetVideoInfo(string videoPath)
        {
            VideoInfo videoInfo = new VideoInfo();
            using (Process p = new Process())
            {
                p.StartInfo.UseShellExecute = false;      //是否使用操作系统shell启动    
                p.StartInfo.CreateNoWindow = true;         //不显示程序窗口 
                // ffmpeg prints input details to standard error when it is run with no output, so
                // only stderr is captured.
                p.StartInfo.RedirectStandardError = true;//接受来自调用程序的输入信息   
                p.StartInfo.FileName = toolPath;//需要执行的命令 
                p.StartInfo.Arguments = "-i \"" + videoPath + "\"";  //查看视频信息 
                p.Start();//启动程序
                string output;
                using (StreamReader sr = p.StandardError)
                {
                    // Reading stderr to the end before WaitForExit keeps ffmpeg from blocking when
                    // the pipe buffer fills.
                    output = sr.ReadToEnd();
                }
                p.WaitForExit();
                // Output without "fps" (no video stream, or an unreadable file) gives null instead
                // of a VideoInfo.
                if (!output.Contains("fps"))
                {
                    return null;
                }
                // This takes the 11 characters after "Duration: ", for example "00:01:23.45".
                videoInfo.Time = output.Substring(output.IndexOf("Duration: ") + ("Duration: ").Length, ("00:00:00.00").Length);
                videoInfo.Fps = CommonOperation.GetVideoFps(output);
                // If TimeConvertSeconds gives 10 for a 25 fps video, this stores 25 * 10 - 5 =
                // 245. Convert.ToInt64 rounds a fractional product to the nearest even integer.
                videoInfo.FrameCount = Convert.ToInt64(videoInfo.Fps * CommonOperation.TimeConvertSeconds(videoInfo.Time))-5;
            }
            return videoInfo;
        }
        //合并音频
        public static void JoinAudioWav(string audioPath)
        {
            //按分段序号排序（project_2在project_10之前）
            string[] rankFiles = Directory.GetFiles(audioPath, "project_*.wav", SearchOption.TopDirectoryOnly).OrderBy(f => f.Length).ThenBy(f => f, StringComparer.Ordinal).ToArray();
            // With no project_*.wav files, nothing is written or deleted.
            if (rankFiles.Length > 0)
            {
                string wavList = "";
                foreach (string f in rankFiles)
                {
                    // The concat list quotes each path with its backslashes doubled. -safe 0 lets
                    // ffmpeg accept those absolute paths.
                    wavList += ("file '" + f.Replace("\\", "\\\\") + "'");
                    wavList += "\r\n";
                }
                File.WriteAllText(audioPath + "\\audiolist.txt", wavList);
                string arguments = "-safe 0 -f concat -i \"" + audioPath + "\\audiolist.txt\" -c copy \"" + audioPath + "\\project.wav\"";
                using Process myProcess = new Process
                {
                    StartInfo =
                    {
                        FileName = toolPath,
                        Arguments = arguments,
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        WindowStyle = ProcessWindowStyle.Maximized
                    }
                };
                myProcess.Start();
                myProcess.WaitForExit();
                File.Delete(audioPath + "\\audiolist.txt");
                // The segment files are deleted only after project.wav exists, so a failed join
                // leaves them for a retry.
                if (File.Exists(audioPath + "\\project.wav"))
                {
                    foreach (string f in rankFiles)
                    {
                        File.Delete(f);
                    }
                }
            }
        }
        //合并视频
        public static void JoinVideo(string videoPath)
        {
            // orderby uses the default string comparison, so names are ordered character by
            // character: fixed-width names such as the timestamped output sort by time, but a 10
            // sorts before a 2.
            string[] rankFiles = (from l in Directory.GetFiles(videoPath, "video*.mp4", SearchOption.TopDirectoryOnly)
                                  orderby l
                                  select l).ToArray();

            // A single matching file is left as is, because there is nothing to join.
            if (rankFiles.Length > 1)
            {
                string videoList = "";
                foreach (string f in rankFiles)
                {
                    videoList += ("file '" + f.Replace("\\", "\\\\") + "'");
                    videoList += "\r\n";
                }
                File.WriteAllText(videoPath + "\\videolist.txt", videoList);
                // The output name video_<timestamp>.mp4 also matches video*.mp4, so a later call
                // joins it together with any newer pieces.
                string saveFileName = string.Format("video_{0}.mp4", DateTime.Now.ToString("yyyyMMddHHmmssfff"));
                string arguments = String.Format("-safe 0 -f concat -i \"{0}\\videolist.txt\" -c copy \"{0}\\{1}\"", videoPath, saveFileName);
                using Process myProcess = new Process
                {
                    StartInfo =
                    {
                        FileName = toolPath,
                        Arguments = arguments,
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        WindowStyle = ProcessWindowStyle.Maximized
                    }
                };
                myProcess.Start();
                myProcess.WaitForExit();
                // Inputs are removed only when the joined file exists. The list file is removed
                // either way.
                if (File.Exists(videoPath + "\\" + saveFileName))
                {
                    foreach (string f in rankFiles)
                    {
                        File.Delete(f);
                    }
                }
                File.Delete(videoPath + "\\videolist.txt");
            }
        }

        /// <summary>
        /// 合成视频
        /// </summary>
        /// <param name="outPath"></param>
        /// <returns></returns>
        public static bool SyntheticAudioAndVideo(string outPath)
        {
            string[] rankFiles = Directory.GetFiles(outPath, "video*.mp4", SearchOption.TopDirectoryOnly);
            // The result goes one folder up from outPath. For example, outPath D:\out\job1 gives
            // D:\out\video.mp4. An outPath with no backslash makes Substring throw.
            string saveFileName = outPath.Substring(0, outPath.LastIndexOf('\\')) + @"\video.mp4";
            if (rankFiles.Length > 0)
            {
                // Only the first file Directory.GetFiles returns is used, so this expects the
                // single joined video that JoinVideo leaves.
                string videoPath = rankFiles[0];
                string audioPath = outPath + "\\project.wav";
                // The video stream is copied without re-encoding, and the audio from project.wav
                // is encoded at 1500k.
                string arguments = String.Format("-i \"{0}\" -i \"{1}\" -ab 1500k -vcodec copy \"{2}\"", videoPath, audioPath, saveFileName);                
                using Process myProcess = new Process
                {
                    StartInfo =
                    {
                        FileName = toolPath,
                        Arguments = arguments,
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        WindowStyle = ProcessWindowStyle.Maximized
                    }
                };
                myProcess.Start();
                myProcess.WaitForExit();
            }
            // The check runs even when no video matched, so the result only shows whether
            // saveFileName exists now.
            if (File.Exists(saveFileName))
            {
                return true;
            }
            else
            {
                return false;
            }
        }     

    }
}
