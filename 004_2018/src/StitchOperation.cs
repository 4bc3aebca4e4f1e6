/*
 * Drives external stitching executables to build panorama previews, stitched videos and single
 * test images, choosing the executable by StitchType. StitchImage prepares Temp\Project.pts from a
 * template, or reuses it, and calls PreviewStitch, which resolves the executable through
 * setStitchPath, runs it with a 20 s limit and returns the expected JPEG path. The shared ptPath
 * field links the methods: setStitchPath and StitchHsVideo write it, while the two single-image
 * methods only read it, so a writer must run first.
 */
using Syrorix.Video.DataEntity;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Emgu.CV;
using Emgu.CV.CvEnum;
using Syrorix.Video.Base.IO;

namespace Syrorix.Video.Base
{
    /// <summary>
    /// 拼合操作
    /// </summary>
    public class StitchOperation
    {
        /// <summary>
        /// Raised by PTStitchSimpleImage with the pano it handled and whether its JPEG passed the
        /// size check.
        /// </summary>
        public event Action<StitchPano, bool> StitchFinishEvent;
        private string isBack = ValnoLio.Frameworks.Configuration.AppOperatorFace.Instance.GetValue("IsBack");
        /// <summary>
        /// Set to true by the constructor and after a successful PtguiStitchSimpleImage; nothing in
        /// this class sets it to false.
        /// </summary>
        public bool working;
        /// <summary>
        /// Executable path for every Process start in this class; it holds the value from the last
        /// setStitchPath or StitchHsVideo call.
        /// </summary>
        private string ptPath;

        public StitchOperation()
        {
            working = true;
        }

        private void setStitchPath(StitchType stitchType)
        {
            // KOLOR picks s.exe only when the GUDA setting is exactly "0"; any other value selects
            // s_cuda.exe. The folder follows the operating system's bitness, not the process's, so
            // a 32-bit process on 64-bit Windows still gets win64.
            if (stitchType == StitchType.KOLOR)
            {
                string isGuda = ValnoLio.Frameworks.Configuration.AppOperatorFace.Instance.GetValue("GUDA");
                string version;
                if (isGuda == "0")
                {
                    version = "s.exe";
                }
                else
                {
                    version = "s_cuda.exe";
                }
                if (Environment.Is64BitOperatingSystem)
                {
                    ptPath = Application.StartupPath + "\\Tools\\pt\\win64\\" + version;
                }
                else
                {
                    ptPath = Application.StartupPath + "\\Tools\\pt\\win32\\" + version;
                }
            }
            else if (stitchType == StitchType.HUASHANG)
            {
                ptPath = Application.StartupPath + "\\Tools\\hspt\\hsprpt.exe";
            }
            else
            {
                string sPath = ValnoLio.Frameworks.Configuration.AppOperatorFace.Instance.GetValue("RunStitcherPath");
                // A RunStitcherPath that starts with a backslash is taken as relative to the
                // startup folder, so "\Tools\x.exe" becomes <startup>\Tools\x.exe; anything else,
                // such as "D:\x.exe", is used as given.
                if (sPath.IndexOf('\\') == 0)
                {
                    ptPath = Application.StartupPath + sPath;
                }
                else
                {
                    ptPath = sPath;
                }
            }
        }

        /// <summary>
        /// 拼合图片
        /// </summary>
        public string StitchImage(string template, bool isEncrypt, bool isContinue, StitchType stitchType, int imageCount)
        {
            // Switches the calling thread's culture to zh-CN and leaves it that way after
            // returning, which affects every culture-sensitive format and parse on that thread.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("zh-cn");
            string tempPtoPath = Application.StartupPath + "\\Temp\\Project.pts";
            // With isContinue the existing Temp\Project.pts is reused, except for HUASHANG, whose
            // project and model files are always rebuilt.
            if (!isContinue || stitchType == StitchType.HUASHANG)
            {
                // The loop body runs once: success breaks out to PreviewStitch, and failure
                // returns "" without starting any stitcher.
                while (true)
                {
                    bool result;
                    if (stitchType == StitchType.HUASHANG)
                    {
                        result = CommonOperation.CopyNewHsPt(template, tempPtoPath, true, imageCount);
                        //复制PT文件对应的分辨率信息
                        string modelPath;
                        string replacePtPath;
                        // Exactly 7 images selects the 7pt3 model, and any other count falls back
                        // to 6pt3. The copy goes to Temp, which PreviewStitch passes as the input
                        // folder.
                        if (imageCount == 7)
                        {
                            modelPath = Application.StartupPath + "\\Tools\\hspt\\model\\7pt3.xml";
                            replacePtPath = Application.StartupPath + "\\Temp\\7pt3.xml";
                        }
                        else
                        {
                            modelPath = Application.StartupPath + "\\Tools\\hspt\\model\\6pt3.xml";
                            replacePtPath = Application.StartupPath + "\\Temp\\6pt3.xml";
                        }
                        CommonOperation.CopyFile(modelPath, replacePtPath, true);
                    }
                    else
                    {
                        result = CommonOperation.ChangePtSize(template, tempPtoPath, 8192, CommonOperation.PreviewWidth, true, isEncrypt);
                    }
                    if (result)
                    {
                        break;
                    }
                    //模板无法读取时预览拼合失败
                    return "";
                }
            }
            return PreviewStitch(tempPtoPath, stitchType, imageCount);
        }

        /// <summary>
        ///    拼合预览图
        /// </summary>
        public string PreviewStitch(string panoTemplate, StitchType stitchType, int imageCount)
        {
            setStitchPath(stitchType);
            string arg;
            if (stitchType == StitchType.KOLOR)
            {
                // The output JPEG sits beside the template with the extension swapped, so
                // <startup>\Temp\Project.pts writes <startup>\Temp\Project.jpg.
                arg = "-c -u -o \"" + panoTemplate.Replace(".pts", ".jpg") + "\" \"" + panoTemplate + "\"";
            }
            else if (stitchType == StitchType.HUASHANG)
            {
                if (imageCount == 7)
                {
                    // HUASHANG ignores panoTemplate and reads the Temp folder with fixed rig and
                    // input files. --out_file is relative, so where the file lands depends on the
                    // child process's working directory.
                    arg = "--input_dir_base \"" + Application.StartupPath + "\\Temp/\" --rig_spec 7pt4.xml --image_input 7pt3.xml --out_file \"Temp\\Project.jpg\"";
                }
                else
                {
                    arg = "--input_dir_base \"" + Application.StartupPath + "\\Temp/\" --rig_spec 6pt4.xml --image_input 6pt3.xml --out_file \"Temp\\Project.jpg\"";
                }
            }
            else
            {
                arg = " -batch -x \"" + panoTemplate + "\"";
            }
            var proc = new Process
            {
                StartInfo = { FileName = ptPath, Arguments = arg, UseShellExecute = true, CreateNoWindow = false, WindowStyle = ProcessWindowStyle.Hidden }
            };

            proc.Start();
            // The limit is 20000 ms; on timeout the process is killed and "" is returned, so
            // callers see a failure rather than a path.
            if (!proc.WaitForExit(20000))
            {
                proc.Kill();
                proc.Close();
                CommonOperation.panoramaLogger.Debug("预览图拼合超时并强制退出！");
                return "";
            }
            else
            {
                proc.Close();
                // The exit code is not checked and the JPEG is not tested for existence; the
                // result is the template path with every "pts" replaced by "jpg".
                return panoTemplate.Replace("pts", "jpg");
            }
            
        }

        /// <summary>
        /// 拼合视频
        /// </summary>
        public void StitchHsVideo(string outPath, int imageCount)
        {
            // Overwrites ptPath with hspt.exe, so later single-image calls also run hspt.exe
            // unless setStitchPath runs again.
            ptPath = Application.StartupPath + "\\Tools\\hspt\\hspt.exe";
            string arg;
            if (imageCount == 7)
            {
                // outPath must hold the XML files named here, with "/" appended to form the input
                // base; any count other than 7 uses the 6pt set.
                arg = "--input_dir_base \"" + outPath + "/\" --audio_rig_spec 7pt5.xml --rig_spec 7pt4.xml --video_input 7pt1.xml --audio_input 7pt5.xml --stitcher_spec 7pt2.xml --audio";
            }
            else
            {
                arg = "--input_dir_base \"" + outPath + "/\" --audio_rig_spec 6pt5.xml --rig_spec 6pt4.xml --video_input 6pt1.xml --audio_input 6pt5.xml --stitcher_spec 6pt2.xml --audio";
            }
            var proc = new Process
            {
                StartInfo = { FileName = ptPath, Arguments = arg, UseShellExecute = true, CreateNoWindow = false, WindowStyle = ProcessWindowStyle.Hidden }
            };
            proc.Start();
            proc.WaitForExit();
            proc.Close();
        }

        #region 测试来用拼合一张图
        /// <summary>
        ///   测试使用 拼合图像
        /// </summary>
        public string PtguiStitchSimpleImage(object ptsPaths, int resolution)
        {
            // ptsPaths is appended unquoted, so the caller supplies the quoting, as quoted paths
            // separated by a space, for example "C:\a\PTGuiTemplate.pts" "C:\b\PTGuiTemplate.pts",
            // which is the form UnfinishedStitch splits.
            string arg = "-batch -x " + ptsPaths.ToString();
            var proc = new Process
            {
                StartInfo = { FileName = ptPath, Arguments = arg, UseShellExecute = true, CreateNoWindow = false, WindowStyle = ProcessWindowStyle.Hidden }
            };
            CommonOperation.panoramaLogger.Debug(ptsPaths + "   开始调用！");
            proc.Start();
            // Waits up to 180000 ms (3 minutes). After a kill the outputs are still checked, so
            // partial results are reported.
            if (!proc.WaitForExit(180000))
            {
                proc.Kill();
                CommonOperation.panoramaLogger.Debug("   拼合超时系统强制结束进程并重新启动！");
            }
            proc.Close();
            // Returns the space-separated pts paths whose JPEG is missing or too small, or "" when
            // all of them passed.
            string unfinishedStitch = UnfinishedStitch(ptsPaths.ToString(), resolution);
            if (!string.IsNullOrEmpty(unfinishedStitch))
            {
                CommonOperation.panoramaLogger.Debug(unfinishedStitch + "   检查到未拼合完成图片！");
                return unfinishedStitch;
            }
            else
            {
                working = true;
                CommonOperation.panoramaLogger.Debug(ptsPaths + "   调用结束！");
                return "";
            }
        }

        /// <summary>
        /// 测试使用拼合单张图片
        /// </summary>
        /// <param name="sender"></param>
        public void PTStitchSimpleImage(object obj)
        {
            // obj must be a StitchPano, or the cast throws InvalidCastException. Its FilePath
            // folder must hold PTGuiTemplate.pts, and the JPEG is written beside it.
            StitchPano stitchPano = (StitchPano)obj;
            string arg = string.Format(@"-c -u -o ""{0}\PTGuiTemplate.jpg"" ""{0}\PTGuiTemplate.pts""", stitchPano.FilePath);
            var proc = new Process
            {
                StartInfo = { FileName = ptPath, Arguments = arg, UseShellExecute = true, CreateNoWindow = false, WindowStyle = ProcessWindowStyle.Hidden }
            };
            CommonOperation.panoramaLogger.Debug(stitchPano.FilePath + "   开始调用！");
            proc.Start();
            if (!proc.WaitForExit(60000))
            {
                proc.Kill();
                CommonOperation.panoramaLogger.Debug("   拼合超时系统强制结束进程并重新启动！" + stitchPano.FilePath);
            }
            proc.Close();
            bool isStitchFinish = true;
            string picPath = string.Format(@"{0}\PTGuiTemplate.jpg", stitchPano.FilePath);
            // A missing JPEG, or one under 51200 bytes, counts as unfinished; unlike in
            // UnfinishedStitch, the small file is not deleted.
            if (!File.Exists(picPath) || CommonOperation.GetFileLength(picPath) < 51200)
            {
                isStitchFinish = false;
                CommonOperation.panoramaLogger.Debug(stitchPano.FilePath + "   检查到未拼合完成图片！");
            }
            CommonOperation.panoramaLogger.Debug(stitchPano.FilePath + "   调用结束！");
            if (StitchFinishEvent != null)
            {
                StitchFinishEvent(stitchPano, isStitchFinish);
            }
        }
        #endregion

        #region PrivateMethods
        /// <summary>
        /// 检测是否存在未拼合完成的kolor
        /// </summary>
        /// <param name="ptsPaths">pts文件路径列表</param>
        /// <param name="resolution">分辨率</param>
        /// <returns></returns>
        private string UnfinishedStitch(string ptsPaths, int resolution)
        {
            int jpgLength = 0;
            // The size floor depends on resolution: above 1000 requires 100000 bytes, so a
            // resolution of exactly 1000 uses 50000.
            if (resolution > 1000)
            {
                jpgLength = 100000;
            }
            else
            {
                jpgLength = 50000;
            }
            string errorStr = "";
            string[] stringSeparators = new[] { "\" \"" };
            // Splitting on quote-space-quote and then stripping the remaining quotes turns
            // "C:\a\X.pts" "C:\b\X.pts" into C:\a\X.pts and C:\b\X.pts; pts paths that no longer
            // exist are skipped, not reported.
            string[] allPtsPath = ptsPaths.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);
            foreach (string path in allPtsPath)
            {
                string ptsPath = path.Replace("\"", "").Trim();
                if (!string.IsNullOrEmpty(ptsPath) && File.Exists(ptsPath))
                {
                    string folderPath = ptsPath.Replace(@"\PTGuiTemplate.pts", "");
                    string jpgPath = ptsPath.Replace(".pts", ".jpg");
                    if (!File.Exists(jpgPath))
                    {
                        errorStr += ptsPath + " ";
                    }
                    else if (CommonOperation.GetFileLength(jpgPath) < jpgLength)
                    {
                        // A too-small JPEG is reported and deleted; a failed delete is ignored and
                        // the path stays reported.
                        errorStr += ptsPath + " ";
                        try
                        {
                            File.Delete(jpgPath);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            // Each bad path is followed by a space, for example "C:\a\PTGuiTemplate.pts "; ""
            // means either that all JPEGs passed or that none of the pts files existed.
            return errorStr;
        }

        /// <summary>
        /// 更改模板文件
        /// </summary>
        /// <param name="strPath"></param>
        private void TemplateChange(string templatePath, string upanoPath)//模板路径，上下翻转模块输出路径
        {
            System.Collections.Generic.IList<string> fileContentLines = CommonOperation.GetPixInfoText(templatePath);//读取拼接文件原始信息
            // The start skips past "imgfile" (7 characters) on the first line, and the length is
            // the index of the first "." minus 11, so the slice depends on that line's exact
            // layout and throws if the line has no ".".
            string arg = fileContentLines[0].Substring((fileContentLines[0].IndexOf("imgfile")) + 7, (fileContentLines[0].IndexOf("."))-11);

            FileStream filestream = new FileStream(upanoPath, FileMode.Create, FileAccess.Write);
            StreamWriter streamWrite = new StreamWriter(filestream);
            StreamReader streamRead = new StreamReader(templatePath);
            string RI = "";
            int imageNo = 1;
            // Reads at most 200 lines; blank, short (two characters or fewer) and '#' lines are
            // skipped, and any line type not handled below is dropped.
            for (int i = 0; i < 200; i++)
            {
                string line = streamRead.ReadLine();
                if (line == null || line.Length <= 2 || line.Substring(0, 1) == "#")
                {
                    continue;
                }
                else if (line.Substring(0, 1) == "p")
                {
                    // p lines are copied with " k3" appended, and m lines are copied unchanged.
                    streamWrite.WriteLine(line + " k3");
                }
                else if (line.Substring(0, 1) == "m")
                {
                    streamWrite.WriteLine(line);
                }
                else if (line.Substring(0, 1) == "o" && line.Substring(2, 1) == "w")
                {
                    // An "o w" line only stores its text from index 17 on; it must come before the
                    // "o f" lines that append it, or they get an empty RI.
                    RI = line.Substring(17);
                }
                else if (line.Substring(0, 1) == "o" && line.Substring(2, 1) == "f")
                {
                    string[] i_options = line.Split(' ');
                    // A 14-token line puts token 13 ahead of tokens 2 to 4; other counts write
                    // only tokens 2 to 4, so a line with fewer than five tokens throws.
                    if (i_options.Length == 14)
                    {
                        streamWrite.WriteLine(@"o f2" + arg + "n\"" + imageNo + ".~!@#$.jpg\" " + i_options[13] + " " + i_options[2] + " " + i_options[3] + " " + i_options[4] + " " + RI);
                    }
                    else
                    {
                        streamWrite.WriteLine(@"o f2" + arg + "n\"" + imageNo + ".~!@#$.jpg\"  " + i_options[2] + " " + i_options[3] + " " + i_options[4] + " " + RI);
                    }
                    imageNo++;
                }
            }

            // Closing the writer flushes the buffered lines to upanoPath; without it the output
            // may be empty or cut short.
            streamWrite.Close();
            streamRead.Close();
            filestream.Close();
        }
        #endregion
    }
}
