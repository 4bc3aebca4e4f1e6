/*
 * Exposes run settings as static string properties that are read from and written to RunRecord.ini
 * through one shared IniReadWriter. Each getter calls Read and each setter calls Write on every
 * access, so nothing is cached in this class and each get asks the file for whatever the last
 * write stored. Every key except two sits in the "CS" section; IsDel and DelType use "DEL". All
 * values travel as strings, so callers must parse and format numeric or flag settings such as
 * StartFrame, Rate or IsRun themselves.
 */
using System.IO;

namespace Syrorix.Video.Base.IO
{
    /// <summary>
    /// Holds no instance state; the shared ini field is created by the static initializer the first
    /// time any member of the class is touched.
    /// </summary>
    public class RunRecordIni
    {
        /// <summary>
        /// 是否允许自动拼合修补
        /// </summary>
        public static string IsRun
        {
            // The getter returns whatever IniReadWriter yields for the key. The setter calls
            // value.ToString(), so assigning null throws NullReferenceException before anything is
            // written; the same holds for every property below.
            get { return ini.Read("CS", "IsRun"); }
            set { ini.Write("CS", "IsRun", value.ToString()); }
        }
        /// <summary>
        /// 视频1的位置
        /// </summary>
        public static string VideoPath1
        {
            // VideoPath1 to VideoPath6 are six independent keys; this class keeps no count of how
            // many are set and does not check that a path exists.
            get { return ini.Read("CS", "VideoPath1"); }
            set { ini.Write("CS", "VideoPath1", value.ToString()); }
        }
        /// <summary>
        /// 视频2的位置
        /// </summary>
        public static string VideoPath2
        {
            get { return ini.Read("CS", "VideoPath2"); }
            set { ini.Write("CS", "VideoPath2", value.ToString()); }
        }
        /// <summary>
        /// 视频3的位置
        /// </summary>
        public static string VideoPath3
        {
            get { return ini.Read("CS", "VideoPath3"); }
            set { ini.Write("CS", "VideoPath3", value.ToString()); }
        }
        /// <summary>
        /// 视频4的位置
        /// </summary>
        public static string VideoPath4
        {
            get { return ini.Read("CS", "VideoPath4"); }
            set { ini.Write("CS", "VideoPath4", value.ToString()); }
        }
        /// <summary>
        /// 视频5的位置
        /// </summary>
        public static string VideoPath5
        {
            get { return ini.Read("CS", "VideoPath5"); }
            set { ini.Write("CS", "VideoPath5", value.ToString()); }
        }
        /// <summary>
        /// 视频6的位置
        /// </summary>
        public static string VideoPath6
        {
            get { return ini.Read("CS", "VideoPath6"); }
            set { ini.Write("CS", "VideoPath6", value.ToString()); }
        }
        /// <summary>
        /// 报告路径
        /// </summary>
        public static string InfoPath
        {
            get { return ini.Read("CS", "InfoPath"); }
            set { ini.Write("CS", "InfoPath", value.ToString()); }
        }
        /// <summary>
        /// 开始帧
        /// </summary>
        public static string StartFrame
        {
            // StartFrame and EndFrame are stored as text; nothing here checks that they are
            // numeric or that StartFrame is not after EndFrame.
            get { return ini.Read("CS", "StartFrame"); }
            set { ini.Write("CS", "StartFrame", value.ToString()); }
        }
        /// <summary>
        /// 结束帧
        /// </summary>
        public static string EndFrame
        {
            get { return ini.Read("CS", "EndFrame"); }
            set { ini.Write("CS", "EndFrame", value.ToString()); }
        }
        /// <summary>
        /// 输出路径
        /// </summary>
        public static string OutPath
        {
            get { return ini.Read("CS", "OutPath"); }
            set { ini.Write("CS", "OutPath", value.ToString()); }
        }
        /// <summary>
        /// 率类型
        /// </summary>
        public static string RateType
        {
            // RateType and Rate are written independently; no single write keeps the two
            // consistent with each other.
            get { return ini.Read("CS", "RateType"); }
            set { ini.Write("CS", "RateType", value.ToString()); }
        }
        /// <summary>
        /// 率
        /// </summary>
        public static string Rate
        {
            get { return ini.Read("CS", "Rate"); }
            set { ini.Write("CS", "Rate", value.ToString()); }
        }
        /// <summary>
        /// 序列
        /// </summary>
        public static string Section
        {
            get { return ini.Read("CS", "Section"); }
            set { ini.Write("CS", "Section", value.ToString()); }
        }
        /// <summary>
        /// 分辨率
        /// </summary>
        public static string Resolution
        {
            get { return ini.Read("CS", "Resolution"); }
            set { ini.Write("CS", "Resolution", value.ToString()); }
        }
        /// <summary>
        /// 模板权重
        /// </summary>
        public static string CmbTemplate
        {
            get { return ini.Read("CS", "CmbTemplate"); }
            set { ini.Write("CS", "CmbTemplate", value.ToString()); }
        }
        /// <summary>
        /// 模型
        /// </summary>
        public static string CmbModel
        {
            get { return ini.Read("CS", "CmbModel"); }
            set { ini.Write("CS", "CmbModel", value.ToString()); }
        }
        /// <summary>
        /// 视频起始帧1
        /// </summary>
        public static string VideoStartFrame1
        {
            // VideoStartFrame1 to VideoStartFrame6 share the numbering of VideoPath1 to
            // VideoPath6, but nothing here ties a start frame to its path; they are just separate
            // keys.
            get { return ini.Read("CS", "VideoStartFrame1"); }
            set { ini.Write("CS", "VideoStartFrame1", value.ToString()); }
        }
        /// <summary>
        ///  视频起始帧2
        /// </summary>
        public static string VideoStartFrame2
        {
            get { return ini.Read("CS", "VideoStartFrame2"); }
            set { ini.Write("CS", "VideoStartFrame2", value.ToString()); }
        }
        /// <summary>
        /// 视频起始帧3
        /// </summary>
        public static string VideoStartFrame3
        {
            get { return ini.Read("CS", "VideoStartFrame3"); }
            set { ini.Write("CS", "VideoStartFrame3", value.ToString()); }
        }
        /// <summary>
        /// 视频起始帧4
        /// </summary>
        public static string VideoStartFrame4
        {
            get { return ini.Read("CS", "VideoStartFrame4"); }
            set { ini.Write("CS", "VideoStartFrame4", value.ToString()); }
        }
        /// <summary>
        /// 视频起始帧5
        /// </summary>
        public static string VideoStartFrame5
        {
            get { return ini.Read("CS", "VideoStartFrame5"); }
            set { ini.Write("CS", "VideoStartFrame5", value.ToString()); }
        }
        /// <summary>
        /// 视频起始帧6
        /// </summary>
        public static string VideoStartFrame6
        {
            get { return ini.Read("CS", "VideoStartFrame6"); }
            set { ini.Write("CS", "VideoStartFrame6", value.ToString()); }
        }
        /// <summary>
        /// 末尾同步帧
        /// </summary>
        public static string MaxSyncFrame
        {
            // MaxSyncFrame and MinSyncFrame are stored independently, with no check of their
            // order.
            get { return ini.Read("CS", "MaxSyncFrame"); }
            set { ini.Write("CS", "MaxSyncFrame", value.ToString()); }
        }
        /// <summary>
        /// 起始同步帧
        /// </summary>
        public static string MinSyncFrame
        {
            get { return ini.Read("CS", "MinSyncFrame"); }
            set { ini.Write("CS", "MinSyncFrame", value.ToString()); }
        }
        /// <summary>
        /// 是否全景贴片
        /// </summary>
        public static string IsFill
        {
            // IsFill, FillPath and FillProportion are three separate keys; the flag holds whatever
            // text the caller assigned, since nothing here converts it to a bool.
            get { return ini.Read("CS", "IsFill"); }
            set { ini.Write("CS", "IsFill", value.ToString()); }
        }
        /// <summary>
        /// 全景贴片路径
        /// </summary>
        public static string FillPath
        {
            get { return ini.Read("CS", "FillPath"); }
            set { ini.Write("CS", "FillPath", value.ToString()); }
        }
        /// <summary>
        /// 全景贴片比例
        /// </summary>
        public static string FillProportion
        {
            get { return ini.Read("CS", "FillProportion"); }
            set { ini.Write("CS", "FillProportion", value.ToString()); }
        }
        /// <summary>
        /// 采集修缮所有文件
        /// </summary>
        public static string IsApplyAllVideo
        {
            get { return ini.Read("CS", "IsApplyAllVideo"); }
            set { ini.Write("CS", "IsApplyAllVideo", value.ToString()); }
        }
        /// <summary>
        /// 是否自动检测
        /// </summary>
        public static string IsAutoDetection
        {
            get { return ini.Read("CS", "IsAutoDetection"); }
            set { ini.Write("CS", "IsAutoDetection", value.ToString()); }
        }

        /// <summary>
        /// 删除遗留
        /// </summary>
        public static string IsDel
        {
            // IsDel and DelType are the only keys in the "DEL" section, so the same key names
            // under "CS" would be different entries.
            get { return ini.Read("DEL", "IsDel"); }
            set { ini.Write("DEL", "IsDel", value.ToString()); }
        }
        /// <summary>
        /// 删除遗留
        /// </summary>
        public static string DelType
        {
            get { return ini.Read("DEL", "DelType"); }
            set { ini.Write("DEL", "DelType", value.ToString()); }
        }

        /// <summary>
        /// The path is fixed when the static initializer runs, from the process's current directory
        /// at that moment, not the executable's folder. Changing the working directory afterwards
        /// does not move the file, but a different directory before first use puts RunRecord.ini
        /// elsewhere.
        /// </summary>
        private static IniReadWriter ini = new IniReadWriter(Directory.GetCurrentDirectory() + "\\RunRecord.ini");
    }
}
