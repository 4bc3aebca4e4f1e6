/*
 * Static helpers for a panorama video workflow. They read a camera's info disk (INFO.TXT,
 * CONT.TXT) and its memory cards to group mp4 clips into numbered sections, rewrite .pts templates
 * to new sizes, and derive the high-speed stitcher's XML files from model files. They also compute
 * progress sizes and frame/time conversions, and kill external tool processes. Several file
 * helpers catch exceptions, log them to panoramaLogger and return "" or false, while the XML
 * writers and GetInfoText let exceptions propagate. The public static flags splitVideo, isStitch
 * and isFill are shared state for other code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using ValnoLio.Frameworks.Logger;
using Syrorix.Video.DataEntity;

namespace Syrorix.Video.Base
{
    /// <summary>
    /// 公共操作：日志、相机数据（信息盘、存储卡）、模板、时间换算、进程
    /// </summary>
    /// <remarks>
    /// 文件格式（文件名不区分大小写，文本为UTF-8）：
    /// 信息盘
    ///   CameraVersion.txt  第0行：相机序列号sn；第1..6行（Pro为1..7行）：存储卡sdN的"卡号,目录标志"，目录标志0表示视频平放在卡的第一层文件夹，其它值表示再下一层的文件夹中（便携设备相机）。
    ///   INFO.TXT           每行一条记录：序号,类型,相机1标志,…,相机N标志。类型V为视频分段，P为照片；标志1为该相机录制成功，0为失败。
    ///   CONT.TXT           一行：类型,帧数,秒数——相机继续录制用的计数（最后记录的类型、已录视频帧数与秒数）。
    ///   VideoTemplate.txt  每行：编号,名称,文件名；文件在VideoTemplate\下，加密时整个文件为DES(密钥DES.GenerateKey())加密后的十六进制文本。
    /// 存储卡
    ///   MISC\WIFIMAC.TXT   第一行为本卡的"卡号,目录标志"，与CameraVersion.txt的sdN行相同。
    ///   VIDEO\&lt;分段序号&gt;\*.mp4  每个分段一个文件夹（文件夹名为INFO.TXT中的序号，可补零如0001），其中按文件名顺序为该段的视频文件。
    /// .pts模板（PTGui脚本式文本，#开头为注释或扩展项）
    ///   p w&lt;宽&gt; h&lt;高&gt; f2 v360 n"JPEG q100"         全景图尺寸（高=宽/2）
    ///   #-tonal 亮度 对比度 饱和度 提升阴影 减少高光 自动 启用     色调（见TempOperation，可无）
    ///   #-imgfile &lt;宽&gt; &lt;高&gt; "&lt;文件&gt;"                 按相机顺序的输入图片，相对模板所在文件夹（帧图片名为N.~!@#$.jpg）
    ///   o f0 y&lt;偏航&gt; p&lt;俯仰&gt; r&lt;横滚&gt; v&lt;视场角&gt;        紧随其#-imgfile行的相机姿态
    /// 高速拼接文件（XML，每个元素一行；路径可含反斜杠）
    ///   {n}pt4.xml  &lt;rig_spec cameras="6" width="1500" height="750"&gt; &lt;camera index="1" yaw="0" pitch="0" roll="0" fov="120" /&gt;…  由模板生成（预览尺寸）
    ///   {n}pt3.xml  &lt;image_input&gt; &lt;image camera="1" file="1.~!@#$.jpg" /&gt;…  预览图片，相对--input_dir_base
    ///   {n}pt1.xml  &lt;video_input fps="30"&gt; &lt;video camera="1" start_frame="0" file="…" /&gt;…  每个视频文件一行，同相机多行按顺序相接，从start_frame帧开始
    ///   {n}pt2.xml  &lt;stitcher_spec&gt; &lt;output width="4000" height="2000" file="…\video.mp4" overwrite="1" /&gt;  输出视频
    ///   {n}pt5.xml  &lt;audio_input&gt; &lt;audio camera="1" /&gt;  取哪台相机的声音
    /// </remarks>
    public static class CommonOperation
    {
        #region 字段

        /// <summary>全景拼接日志</summary>
        public static ILogger panoramaLogger = LoggerFileFactory.Create("PanoramaLog");

        /// <summary>服务（外部程序调用）日志</summary>
        public static ILogger serviceLogger = LoggerFileFactory.Create("ServiceLog");

        /// <summary>高速拼接各相机视频准备完成标志</summary>
        public static SplitVideoInfo splitVideo = new SplitVideoInfo();

        /// <summary>高速拼接视频是否已完成</summary>
        public static bool isStitch;

        /// <summary>高速拼接补地视频是否已完成</summary>
        public static bool isFill;

        /// <summary>预览图宽度</summary>
        internal const int PreviewWidth = 1500;

        /// <summary>程序调用的外部工具进程名</summary>
        private static readonly string[] toolProcesses = { "s", "s_cuda", "ffmpeg", "ffplay", "PTGui", "hspt", "hsprpt" };

        #endregion

        #region 相机信息

        /// <summary>
        /// 读取存储卡的卡号（MISC\WIFIMAC.TXT的第一行"卡号,目录标志"），没有时返回空串
        /// </summary>
        /// <param name="driveRoot">存储卡根目录</param>
        public static string GetWifiMac(string driveRoot)
        {
            try
            {
                string path = Path.Combine(Path.Combine(driveRoot, "MISC"), "WIFIMAC.TXT");
                // The first non-blank trimmed line is returned whole as the "card,flag" pair, e.g.
                // "3,0"; a missing file, an empty file and a read error all give "".
                return File.Exists(path) ? GetInfoText(path).FirstOrDefault() ?? "" : "";
            }
            catch (Exception ex)
            {
                panoramaLogger.Error(ex);
                return "";
            }
        }

        /// <summary>
        /// 读取文本文件的非空行（去掉首尾空白）
        /// </summary>
        /// <param name="path">文件路径</param>
        public static IList<string> GetInfoText(string path)
        {
            // Blank and whitespace-only lines are dropped, so indexes count only non-blank lines;
            // a CameraVersion.txt with an empty second line shifts every later sdN line up by one.
            return File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0).ToList();
        }

        /// <summary>
        /// 读取INFO.TXT的视频分段记录，并把有相机录制失败的记录放入errorAr
        /// </summary>
        /// <param name="path">INFO.TXT路径</param>
        /// <param name="errorAr">出错的分段记录</param>
        public static IList<string> GetVideoInfoText(string path, ref ArrayList errorAr)
        {
            IList<string> lines = GetVideoInfoText(path);
            // A record counts as failed when any field from the third on is "0" after trimming,
            // e.g. "5,V,1,0,1" fails because camera 2 is 0; errorAr is replaced, not appended to.
            errorAr = new ArrayList(lines.Where(l => l.Split(',').Skip(2).Any(f => f.Trim() == "0")).ToList());
            return lines;
        }

        /// <summary>
        /// 读取INFO.TXT的视频分段记录（类型为V的行）
        /// </summary>
        /// <param name="path">INFO.TXT路径</param>
        public static IList<string> GetVideoInfoText(string path)
        {
            // Keeps only lines with at least two fields whose trimmed second field is exactly "V",
            // so photo lines ("P") and a lowercase "v" are dropped.
            return GetInfoText(path).Where(l => l.Split(',').Length > 1 && l.Split(',')[1].Trim() == "V").ToList();
        }

        /// <summary>
        /// 是否为在INFO.TXT记录分段的机型（序列号以TE开头）
        /// </summary>
        /// <param name="sn">相机序列号</param>
        public static bool IsCameraModel(string sn)
        {
            // The prefix test is case-sensitive, so "te123" does not match, and a null serial is
            // treated as not this model.
            return sn != null && sn.StartsWith("TE");
        }

        /// <summary>
        /// 按INFO.TXT的分段记录取存储卡上各分段的视频，卡上缺少的分段为空列表
        /// </summary>
        /// <param name="drivePath">存储卡根目录</param>
        /// <param name="infoLines">视频分段记录</param>
        public static List<VideoEntity> GetVideoSubsection(string drivePath, IList<string> infoLines)
        {
            // Folders are listed once; each record yields exactly one entry, in record order, so
            // result index i always matches record i even when the card lacks that section.
            List<string> folders = GetSectionFolders(drivePath);
            List<VideoEntity> list = new List<VideoEntity>();
            foreach (string line in infoLines)
            {
                // A non-numeric first field throws FormatException here; record 5 matches folder
                // "0005" because folder names are parsed as integers.
                int no = Convert.ToInt32(line.Split(',')[0]);
                VideoEntity entity = new VideoEntity();
                // If several folders share a number, e.g. "5" and "0005", the first in the sorted
                // folder list ("0005") is used.
                string folder = folders.FirstOrDefault(f => GetSectionNo(f) == no);
                if (folder != null)
                {
                    entity.list.AddRange(GetClips(folder));
                }
                list.Add(entity);
            }
            return list;
        }

        /// <summary>
        /// 便携设备相机：复制到temp的视频作为第index段
        /// </summary>
        public static List<VideoEntity> GetWpdVideo(string path, int index)
        {
            // Builds index+1 empty sections so the copied file lands at position index; index 2
            // gives [empty, empty, [path]].
            List<VideoEntity> list = Enumerable.Range(0, index + 1).Select(i => new VideoEntity()).ToList();
            list[index].list.Add(path);
            return list;
        }

        /// <summary>
        /// 取存储卡上全部分段的视频，跳过INFO.TXT记录出错的分段
        /// </summary>
        /// <param name="drivePath">存储卡根目录</param>
        /// <param name="errorAr">出错的分段记录</param>
        public static List<VideoEntity> GetVideoSubsection(string drivePath, ArrayList errorAr)
        {
            // Failed records arrive as whole INFO.TXT lines and only their section number is kept;
            // a null errorAr skips nothing.
            List<int> errorNos = (errorAr ?? new ArrayList()).Cast<string>().Select(l => Convert.ToInt32(l.Split(',')[0])).ToList();
            List<VideoEntity> list = new List<VideoEntity>();
            foreach (string folder in GetSectionFolders(drivePath))
            {
                List<string> clips = GetClips(folder);
                // Unlike the INFO.TXT-driven overload, empty folders and failed sections are left
                // out entirely, so result indexes follow folder order rather than record numbers.
                if (clips.Count > 0 && !errorNos.Contains(GetSectionNo(folder)))
                {
                    VideoEntity entity = new VideoEntity();
                    entity.list.AddRange(clips);
                    list.Add(entity);
                }
            }
            return list;
        }

        /// <summary>
        /// 取相机某分段的第一个视频文件，没有时返回空串
        /// </summary>
        /// <param name="drivePath">存储卡根目录</param>
        /// <param name="sectionIndex">分段序号（从0开始）</param>
        /// <param name="sn">相机序列号</param>
        /// <param name="list">该相机的分段</param>
        /// <param name="errorAr">出错的分段记录</param>
        /// <param name="cameraNo">相机号（从1开始）</param>
        public static string GetVideoPath(string drivePath, int sectionIndex, string sn, List<VideoEntity> list, ArrayList errorAr, int cameraNo)
        {
            // Only the first clip of the section is returned; an index past the list or an empty
            // section logs a debug line with the 1-based section number and gives "".
            if (list != null && sectionIndex < list.Count && list[sectionIndex].list.Count > 0)
            {
                return list[sectionIndex].list[0];
            }
            panoramaLogger.Debug(string.Format("{0} 相机{1}({2})未找到第{3}段视频", sn, cameraNo, drivePath, sectionIndex + 1));
            return "";
        }

        /// <summary>
        /// 统计目录下（含子目录）的视频文件数
        /// </summary>
        /// <param name="drivePath">存储卡或相机文件夹</param>
        public static int GetVideoCount(string drivePath)
        {
            // Counts .mp4 files at any depth, so clips count whether they lie one or two folder
            // levels below VIDEO.
            return Directory.GetFiles(drivePath, "*", SearchOption.AllDirectories).Count(IsVideoFile);
        }

        /// <summary>
        /// 检查信息盘的INFO.TXT与CONT.TXT是否完好
        /// </summary>
        /// <param name="infoDir">信息盘目录</param>
        public static bool CheckInfo(string infoDir)
        {
            try
            {
                int frame, second;
                string type;
                foreach (string line in GetInfoText(Path.Combine(infoDir, "INFO.TXT")))
                {
                    string[] fields = line.Split(',');
                    // Each line needs at least three fields, a non-negative integer first field,
                    // and camera flags that are exactly "0" or "1" without trimming, so "1 "
                    // fails; the type field is not checked.
                    if (fields.Length < 3 || !IsNumber(fields[0]) || fields.Skip(2).Any(f => f != "0" && f != "1"))
                    {
                        return false;
                    }
                }
                // ReadCont's outputs are discarded here; only whether CONT.TXT parses decides the
                // result.
                return ReadCont(infoDir, out type, out frame, out second);
            }
            catch (Exception ex)
            {
                panoramaLogger.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// 读取信息盘记录；isDelVideo时去掉视频分段记录并重新编号，帧数、秒数归零
        /// </summary>
        /// <param name="infoDir">信息盘目录</param>
        /// <param name="frame">CONT.TXT应记的帧数</param>
        /// <param name="second">CONT.TXT应记的秒数</param>
        /// <param name="type">CONT.TXT的记录类型</param>
        /// <param name="isDelVideo">是否删除视频记录</param>
        /// <returns>INFO.TXT应写入的行</returns>
        public static IList<string> GetInfoVideo(string infoDir, out int frame, out int second, out string type, bool isDelVideo)
        {
            // Its success value is ignored, so with a bad CONT.TXT frame and second stay 0 and
            // type stays "".
            ReadCont(infoDir, out type, out frame, out second);
            IList<string> lines = GetInfoText(Path.Combine(infoDir, "INFO.TXT"));
            if (isDelVideo)
            {
                // Removes "V" records and renumbers the rest from 1, keeping everything from the
                // first comma: ["1,P,1,1","2,V,1,1","3,P,1,0"] becomes ["1,P,1,1","2,P,1,0"]; a
                // line with no comma throws.
                lines = lines.Where(l => l.Split(',')[1].Trim() != "V")
                    .Select((l, i) => (i + 1) + l.Substring(l.IndexOf(','))).ToList();
                frame = 0;
                second = 0;
            }
            return lines;
        }

        /// <summary>
        /// 改写CONT.TXT的帧数与秒数（保留记录类型）
        /// </summary>
        /// <param name="infoDir">信息盘目录</param>
        /// <param name="frame">帧数</param>
        /// <param name="second">秒数</param>
        public static bool EditCONT(string infoDir, int frame, int second)
        {
            try
            {
                int oldFrame, oldSecond;
                string type;
                // The current file is read first to keep its type and to refuse to write when
                // CONT.TXT is missing or malformed.
                if (!ReadCont(infoDir, out type, out oldFrame, out oldSecond))
                {
                    return false;
                }
                // E.g. type "V", frame 300 and second 10 are written as "V,300,10".
                File.WriteAllText(Path.Combine(infoDir, "CONT.TXT"), string.Format("{0},{1},{2}", type, frame, second));
                return true;
            }
            catch (Exception ex)
            {
                panoramaLogger.Error(ex);
                return false;
            }
        }

        #endregion

        #region 模板

        /// <summary>
        /// 复制模板并改为指定的全景宽度（高为宽的一半）
        /// </summary>
        /// <param name="sourcePath">源模板</param>
        /// <param name="targetPath">目标模板</param>
        /// <param name="oldWidth">调用方所知的原宽度（仅作说明，按p行实际尺寸改写）</param>
        /// <param name="width">新的全景宽度</param>
        /// <param name="isRename">是否按相机顺序把输入图片改名为N.~!@#$.jpg</param>
        /// <param name="isEncrypt">源模板是否DES加密</param>
        /// <returns>是否成功</returns>
        public static bool ChangePtSize(string sourcePath, string targetPath, int oldWidth, int width, bool isRename, bool isEncrypt)
        {
            try
            {
                // Counts #-imgfile lines, so input images are renamed 1..N in file order.
                int index = 0;
                List<string> lines = new List<string>();
                foreach (string line in ReadPts(sourcePath, isEncrypt))
                {
                    if (line.StartsWith("p "))
                    {
                        // The lookbehind requires a space before w and h so only whole tokens
                        // change: with width 1500, "p w8192 h4096 f2 v360" becomes "p w1500 h750
                        // f2 v360"; an odd width rounds the height down (1501 gives h750).
                        lines.Add(Regex.Replace(Regex.Replace(line, @"(?<= )w\d+", "w" + width), @"(?<= )h\d+", "h" + width / 2));
                    }
                    else if (isRename && line.StartsWith("#-imgfile "))
                    {
                        index++;
                        // Keeps the text before the first quote (tag, width, height) and replaces
                        // the file name, e.g. #-imgfile 1920 1440 "a.jpg" becomes #-imgfile 1920
                        // 1440 "1.~!@#$.jpg"; a line without a quote throws and is reported as
                        // false.
                        lines.Add(line.Substring(0, line.IndexOf('"')) + "\"" + index + ".~!@#$.jpg\"");
                    }
                    else
                    {
                        lines.Add(line);
                    }
                }
                // The copy is written as plain text even when the source was encrypted.
                File.WriteAllLines(targetPath, lines);
                return true;
            }
            catch (Exception ex)
            {
                panoramaLogger.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// 由模板生成预览尺寸的Project.pts，并在其旁写出高速拼接相机布局{n}pt4.xml
        /// </summary>
        /// <param name="template">相机模板</param>
        /// <param name="targetPath">预览模板路径（Temp\Project.pts）</param>
        /// <param name="isEncrypt">模板是否DES加密</param>
        /// <param name="imageCount">相机数</param>
        /// <returns>是否成功</returns>
        public static bool CopyNewHsPt(string template, string targetPath, bool isEncrypt, int imageCount)
        {
            try
            {
                // The preview template is always rewritten to PreviewWidth (1500 by 750) with
                // images renamed; 8192 is passed only as oldWidth.
                if (!ChangePtSize(template, targetPath, 8192, PreviewWidth, true, isEncrypt))
                {
                    return false;
                }
                XElement rig = new XElement("rig_spec", new XAttribute("cameras", imageCount),
                    new XAttribute("width", PreviewWidth), new XAttribute("height", PreviewWidth / 2));
                // Reads back the rewritten plain file and takes the first imageCount "o " lines in
                // order; fewer lines give fewer camera elements while the cameras attribute still
                // says imageCount.
                foreach (string line in File.ReadAllLines(targetPath).Where(l => l.StartsWith("o ")).Take(imageCount))
                {
                    // The 1-based index is the number of cameras already added plus one.
                    XElement camera = new XElement("camera", new XAttribute("index", rig.Elements().Count() + 1));
                    string[] tokens = line.Split(' ');
                    foreach (KeyValuePair<string, char> name in new Dictionary<string, char> { { "yaw", 'y' }, { "pitch", 'p' }, { "roll", 'r' }, { "fov", 'v' } })
                    {
                        // Tokens are matched by first letter and the first match wins, so "o f0
                        // y-12.5 p3 r0 v120" gives yaw -12.5, pitch 3, roll 0, fov 120; a missing
                        // token is written as "0".
                        string token = tokens.FirstOrDefault(t => t.Length > 1 && t[0] == name.Value);
                        camera.Add(new XAttribute(name.Key, token == null ? "0" : token.Substring(1)));
                    }
                    rig.Add(camera);
                }
                // Saved beside the template: for "C:\W\Temp\Project.pts" and 6 cameras the file is
                // "C:\W\Temp\6pt4.xml"; a path with no separator throws in Substring and returns
                // false.
                new XDocument(rig).Save(targetPath.Substring(0, targetPath.LastIndexOfAny(new[] { '\\', '/' })) + "\\" + imageCount + "pt4.xml");
                return true;
            }
            catch (Exception ex)
            {
                panoramaLogger.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// 复制文件
        /// </summary>
        /// <param name="sourcePath">源文件</param>
        /// <param name="targetPath">目标文件</param>
        /// <param name="overwrite">是否覆盖</param>
        /// <returns>是否成功</returns>
        public static bool CopyFile(string sourcePath, string targetPath, bool overwrite)
        {
            try
            {
                // An existing target with overwrite false throws IOException, which is logged and
                // returned as false.
                File.Copy(sourcePath, targetPath, overwrite);
                return true;
            }
            catch (Exception ex)
            {
                panoramaLogger.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// 由模型{n}pt1.xml写出高速拼接的视频输入：各相机的视频文件与同步后的起始帧
        /// </summary>
        /// <param name="sourcePath">模型文件</param>
        /// <param name="targetPath">输出文件</param>
        /// <param name="videoList">各相机视频</param>
        /// <param name="startFrame">输出起始帧</param>
        /// <param name="minSyncFrame">同步最小帧数</param>
        /// <param name="maxSyncFrame">同步最大帧数</param>
        /// <param name="isSync">是否按各相机同步帧错开起点</param>
        /// <param name="isCopy">视频是否已截取复制为拼接目录下的N.mp4（从起始帧开始）</param>
        public static void ChangeHsPtStart(string sourcePath, string targetPath, List<VideoOperation> videoList, int startFrame, int minSyncFrame, int maxSyncFrame, bool isSync, bool isCopy)
        {
            XDocument doc = XDocument.Load(sourcePath);
            List<XElement> models = doc.Root.Elements("video").ToList();
            // Model video elements are removed from the document but kept in models, so their file
            // attributes can still be read when isCopy.
            models.ForEach(m => m.Remove());
            for (int index = 0; index < videoList.Count; index++)
            {
                VideoOperation video = videoList[index];
                // Without sync every camera starts at startFrame; with sync and startFrame above
                // maxSyncFrame each camera shifts by its own currentFrame minus minSyncFrame
                // (startFrame 500, currentFrame 120, minSyncFrame 100 gives 520); otherwise the
                // camera's currentFrame is used.
                int start = !isSync ? startFrame : startFrame > maxSyncFrame ? startFrame + video.currentFrame - minSyncFrame : video.currentFrame;
                XElement model = models.FirstOrDefault(m => (string)m.Attribute("camera") == (index + 1).ToString());
                // Copied input gives one element per camera, using the model's file for that
                // camera or "N.mp4"; otherwise one element per clip of the camera's section, all
                // sharing the same start frame.
                List<string> files = isCopy ? new List<string> { model == null ? (index + 1) + ".mp4" : (string)model.Attribute("file") } : video.videoEntity.list;
                foreach (string file in files)
                {
                    // Copied files already begin at the chosen frame, so their start_frame is 0.
                    doc.Root.Add(new XElement("video", new XAttribute("camera", index + 1), new XAttribute("start_frame", isCopy ? 0 : start), new XAttribute("file", file)));
                }
            }
            doc.Save(targetPath);
        }

        /// <summary>
        /// 由模型{n}pt2.xml写出高速拼接的输出：视频尺寸与输出文件
        /// </summary>
        /// <param name="sourcePath">模型文件</param>
        /// <param name="targetPath">输出文件</param>
        /// <param name="resolution">输出宽度（高为一半）</param>
        /// <param name="isOverwrite">是否覆盖已有的输出视频</param>
        /// <param name="movieOutPath">输出视频路径</param>
        public static void ChangeHsPtSize(string sourcePath, string targetPath, int resolution, bool isOverwrite, string movieOutPath)
        {
            XDocument doc = XDocument.Load(sourcePath);
            // The model needs an output element under its root or this throws; resolution 4000
            // yields 4000 by 2000.
            XElement output = doc.Root.Element("output");
            output.SetAttributeValue("width", resolution);
            output.SetAttributeValue("height", resolution / 2);
            output.SetAttributeValue("file", movieOutPath);
            output.SetAttributeValue("overwrite", isOverwrite ? 1 : 0);
            doc.Save(targetPath);
        }

        /// <summary>
        /// 读取模板的输入图片行（#-imgfile 宽 高 "文件"）
        /// </summary>
        /// <param name="ptsPath">模板路径（未加密）</param>
        public static IList<string> GetPixInfoText(string ptsPath)
        {
            // Reads the file directly, so it expects a plain template such as the Project.pts
            // written above.
            return File.ReadAllLines(ptsPath).Where(l => l.StartsWith("#-imgfile ")).ToList();
        }

        #endregion

        #region 文件大小与进度

        /// <summary>
        /// 文件字节数，文件不存在时为0
        /// </summary>
        /// <param name="path">文件路径</param>
        public static long GetFileLength(string path)
        {
            // A file that does not exist yet counts as 0, so progress sums work before outputs are
            // created.
            return File.Exists(path) ? new FileInfo(path).Length : 0;
        }

        /// <summary>
        /// 高速拼接进度：拼接目录中视频与输出视频的大小（KB）
        /// </summary>
        /// <param name="dir">拼接目录</param>
        /// <param name="file">输出视频</param>
        public static int GetCopyVideoLength(string dir, string file)
        {
            // Sums only .mp4 files directly in dir, in bytes, then adds the output file's size;
            // each part is rounded down to whole KB separately.
            long length = Directory.Exists(dir) ? Directory.GetFiles(dir).Where(IsVideoFile).Sum(f => GetFileLength(f)) : 0;
            return (int)(length / 1024) + GetCopySingleVideoLength(file);
        }

        /// <summary>
        /// 单个视频的大小（KB）
        /// </summary>
        /// <param name="file">视频路径</param>
        public static int GetCopySingleVideoLength(string file)
        {
            return (int)(GetFileLength(file) / 1024);
        }

        /// <summary>
        /// 高速拼接进度条最大值：所选帧在各相机视频中所占的大小（KB），补地时再加一份
        /// </summary>
        /// <param name="totalFrames">输出帧数</param>
        /// <param name="maxFrame">分段总帧数</param>
        /// <param name="videoList">各相机视频</param>
        /// <param name="isFill">是否补地</param>
        public static int GetProMaxValue(int totalFrames, int maxFrame, List<VideoOperation> videoList, bool isFill)
        {
            // Total size in KB of every clip of every camera, scaled by the share of frames
            // chosen: 600000 KB with 900 of 3600 frames gives 150000, or 300000 with fill; the
            // minimum of 1 keeps the maximum above zero.
            long length = videoList.SelectMany(v => v.videoEntity.list).Sum(f => GetFileLength(f)) / 1024;
            double share = maxFrame > totalFrames ? (double)totalFrames / maxFrame : 1;
            int value = Math.Max(1, (int)(length * share));
            return isFill ? value * 2 : value;
        }

        #endregion

        #region 时间换算

        /// <summary>
        /// 帧数换算为时间（时:分:秒.毫秒）
        /// </summary>
        /// <param name="frame">帧数</param>
        /// <param name="fps">帧率</param>
        public static string GetDatetime(int frame, double fps)
        {
            // Milliseconds are floored before conversion: frame 45 at 29.97 fps is 45000/29.97 =
            // 1501.5, so 1501 ms and "00:00:01.501".
            TimeSpan time = TimeSpan.FromTicks((long)Math.Floor(frame * 1000 / fps) * TimeSpan.TicksPerMillisecond);
            // TotalHours is cast so hours keep counting past a day, e.g. 25 hours prints "25:".
            return string.Format("{0:00}:{1:00}:{2:00}.{3:000}", (int)time.TotalHours, time.Minutes, time.Seconds, time.Milliseconds);
        }

        /// <summary>
        /// 帧数换算为秒数
        /// </summary>
        /// <param name="fps">帧率</param>
        /// <param name="frames">帧数</param>
        public static double fpsConvertSecond(double fps, int frames)
        {
            // Rounded to three decimals: 100 frames at 30 fps gives 3.333.
            return Math.Round(frames / fps, 3);
        }

        /// <summary>
        /// 起始帧换算为整秒的定位时间与余下帧的时间
        /// </summary>
        /// <param name="frame">起始帧</param>
        /// <param name="fps">帧率</param>
        /// <param name="startTime">整秒时间（时:分:秒.毫秒）</param>
        /// <param name="frameStartTime">余下帧的时间</param>
        public static void GetStartTime(int frame, int fps, out string startTime, out string frameStartTime)
        {
            // Splits into a whole-second part and a remainder: frame 95 at 30 fps gives startTime
            // "00:00:03.000" (frame 90) and frameStartTime "00:00:00.166" (5 frames, 166.67 ms
            // floored).
            startTime = GetDatetime(frame - frame % fps, fps);
            frameStartTime = GetDatetime(frame % fps, fps);
        }

        /// <summary>
        /// 从ffmpeg的视频信息中读取帧率，没有时为0
        /// </summary>
        /// <param name="info">ffmpeg输出的信息</param>
        public static double GetVideoFps(string info)
        {
            // Takes the first "<number> fps" in the text, e.g. "29.97 fps" gives 29.97; the
            // invariant culture parses "." as the decimal point in any locale.
            Match match = Regex.Match(info, @"([\d.]+) fps");
            return match.Success ? double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) : 0;
        }

        /// <summary>
        /// 时间（时:分:秒.小数）换算为秒数
        /// </summary>
        /// <param name="time">时间</param>
        public static double TimeConvertSeconds(string time)
        {
            // Expects the invariant TimeSpan format, e.g. "00:01:30.500" gives 90.5.
            return TimeSpan.Parse(time, CultureInfo.InvariantCulture).TotalSeconds;
        }

        #endregion

        #region 字符串

        /// <summary>
        /// 是否为非负整数
        /// </summary>
        /// <param name="value">字符串</param>
        public static bool IsNumber(string value)
        {
            // \d also matches non-ASCII Unicode digits, so this is not limited to 0-9.
            return !string.IsNullOrEmpty(value) && Regex.IsMatch(value, @"^\d+$");
        }

        /// <summary>
        /// 是否含有中文
        /// </summary>
        /// <param name="value">字符串</param>
        public static bool HasChinese(string value)
        {
            // Tests for any character in the CJK range U+4E00 to U+9FA5; a null value throws.
            return Regex.IsMatch(value, @"[\u4e00-\u9fa5]");
        }

        #endregion

        #region 进程

        /// <summary>
        /// 结束指定名称的全部进程
        /// </summary>
        /// <param name="processName">进程名（不含.exe）</param>
        public static void DealProcess(string processName)
        {
            foreach (Process process in Process.GetProcessesByName(processName))
            {
                try
                {
                    // A failure to kill, for example a process that already exited, is logged and
                    // the loop goes on; every process object is disposed either way.
                    process.Kill();
                }
                catch (Exception ex)
                {
                    panoramaLogger.Error(ex);
                }
                process.Dispose();
            }
        }

        /// <summary>
        /// 结束程序调用的全部外部工具进程
        /// </summary>
        public static void DealAllProcess()
        {
            foreach (string name in toolProcesses)
            {
                DealProcess(name);
            }
        }

        /// <summary>
        /// 关闭计算机（执行系统的shutdown命令）
        /// </summary>
        public static void Shutdown()
        {
            try
            {
                // "-s -t 0" asks Windows to shut down with no delay; the command is started
                // without a shell or a console window.
                Process.Start(new ProcessStartInfo("shutdown", "-s -t 0") { UseShellExecute = false, CreateNoWindow = true });
            }
            catch (Exception ex)
            {
                panoramaLogger.Error(ex);
            }
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// 读取模板的行，加密模板先解密
        /// </summary>
        private static string[] ReadPts(string path, bool isEncrypt)
        {
            string text = File.ReadAllText(path);
            if (isEncrypt)
            {
                // Encrypted templates are hex text decrypted with the key from DES.GenerateKey();
                // trimming first drops surrounding whitespace such as a final newline.
                text = DES.DESDecrypt(text.Trim(), DES.GenerateKey());
            }
            // CRLF is normalised so files with either line ending split the same way; a trailing
            // newline leaves a last empty line, which ChangePtSize copies through.
            return text.Replace("\r\n", "\n").Split('\n');
        }

        /// <summary>
        /// 读取CONT.TXT（类型,帧数,秒数）
        /// </summary>
        private static bool ReadCont(string infoDir, out string type, out int frame, out int second)
        {
            type = "";
            frame = 0;
            second = 0;
            string path = Path.Combine(infoDir, "CONT.TXT");
            // Only the first non-blank line is read and a missing file gives no fields: "V,300,10"
            // yields type "V", frame 300, second 10, while "V,300" fails.
            string[] fields = File.Exists(path) ? (GetInfoText(path).FirstOrDefault() ?? "").Split(',') : new string[0];
            if (fields.Length != 3 || !int.TryParse(fields[1], out frame) || !int.TryParse(fields[2], out second))
            {
                return false;
            }
            type = fields[0];
            return true;
        }

        /// <summary>
        /// 存储卡VIDEO下的分段文件夹（按序号排序，序号相同时按名称）
        /// </summary>
        private static List<string> GetSectionFolders(string drivePath)
        {
            string videoPath = Path.Combine(drivePath, "VIDEO");
            // Non-numeric folders get -1 and sort first, and ties are ordered ordinally, so "10",
            // "2", "0002", "X" come out as X, 0002, 2, 10.
            return Directory.Exists(videoPath) ? Directory.GetDirectories(videoPath).OrderBy(GetSectionNo).ThenBy(d => d, StringComparer.Ordinal).ToList() : new List<string>();
        }

        /// <summary>
        /// 分段文件夹名对应的序号，非数字时为-1
        /// </summary>
        private static int GetSectionNo(string folder)
        {
            int no;
            // Only the last path segment is parsed: "0012" gives 12 and "abc" gives -1.
            return int.TryParse(Path.GetFileName(folder), out no) ? no : -1;
        }

        /// <summary>
        /// 文件夹中的视频文件（按名称排序）
        /// </summary>
        private static List<string> GetClips(string folder)
        {
            // Ordinal name order puts "clip10.mp4" before "clip2.mp4", and a section's clips are
            // joined in this order.
            return Directory.GetFiles(folder).Where(IsVideoFile).OrderBy(f => f, StringComparer.Ordinal).ToList();
        }

        /// <summary>
        /// 是否为mp4视频文件
        /// </summary>
        private static bool IsVideoFile(string path)
        {
            // The extension test ignores case, so ".MP4" counts.
            return path.EndsWith(".mp4", StringComparison.OrdinalIgnoreCase);
        }

        #endregion
    }
}
