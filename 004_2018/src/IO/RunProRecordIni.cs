/*
 * Exposes the settings in RunProRecord.ini as static string properties. Each getter calls
 * IniReadWriter.Read and each setter calls Write, so nothing is cached: every access is a separate
 * file operation, and outside edits to the file show up on the next read. Almost all keys live in
 * section "CS". IsDel and DelType live in "DEL". A key missing from the file reads as "".
 */
using System.IO;

namespace Syrorix.Video.Base.IO
{
    public class RunProRecordIni
    {
        /// <summary>
        /// The path is fixed once, when the static field first initializes, from the current
        /// directory at that moment. Changing the directory later does not move the file.
        /// </summary>
        static IniReadWriter ini = new IniReadWriter(Directory.GetCurrentDirectory() + "\\RunProRecord.ini");

        /// <summary>
        /// Every value is stored and returned as text, so callers must parse flags and numbers
        /// themselves.
        /// </summary>
        public static string IsRun
        {
            get { return ini.Read("CS", "IsRun"); }
            // The setter calls value.ToString(), so assigning null throws NullReferenceException
            // instead of deleting the key.
            set { ini.Write("CS", "IsRun", value.ToString()); }
        }
        /// <summary>
        /// VideoPath1 through VideoPath7 are seven separate keys with the same pattern. The index
        /// is part of the key name, so there is no array access.
        /// </summary>
        public static string VideoPath1
        {
            get { return ini.Read("CS", "VideoPath1"); }
            set { ini.Write("CS", "VideoPath1", value.ToString()); }
        }
        public static string VideoPath2
        {
            get { return ini.Read("CS", "VideoPath2"); }
            set { ini.Write("CS", "VideoPath2", value.ToString()); }
        }
        public static string VideoPath3
        {
            get { return ini.Read("CS", "VideoPath3"); }
            set { ini.Write("CS", "VideoPath3", value.ToString()); }
        }
        public static string VideoPath4
        {
            get { return ini.Read("CS", "VideoPath4"); }
            set { ini.Write("CS", "VideoPath4", value.ToString()); }
        }
        public static string VideoPath5
        {
            get { return ini.Read("CS", "VideoPath5"); }
            set { ini.Write("CS", "VideoPath5", value.ToString()); }
        }
        public static string VideoPath6
        {
            get { return ini.Read("CS", "VideoPath6"); }
            set { ini.Write("CS", "VideoPath6", value.ToString()); }
        }
        public static string VideoPath7
        {
            get { return ini.Read("CS", "VideoPath7"); }
            set { ini.Write("CS", "VideoPath7", value.ToString()); }
        }
        
        public static string InfoPath
        {
            get { return ini.Read("CS", "InfoPath"); }
            set { ini.Write("CS", "InfoPath", value.ToString()); }
        }
        /// <summary>
        /// StartFrame and EndFrame are separate keys. Nothing here checks that one is below the
        /// other.
        /// </summary>
        public static string StartFrame
        {
            get { return ini.Read("CS", "StartFrame"); }
            set { ini.Write("CS", "StartFrame", value.ToString()); }
        }
        public static string EndFrame
        {
            get { return ini.Read("CS", "EndFrame"); }
            set { ini.Write("CS", "EndFrame", value.ToString()); }
        }
        public static string OutPath
        {
            get { return ini.Read("CS", "OutPath"); }
            set { ini.Write("CS", "OutPath", value.ToString()); }
        }
        public static string RateType
        {
            get { return ini.Read("CS", "RateType"); }
            set { ini.Write("CS", "RateType", value.ToString()); }
        }
        public static string Rate
        {
            get { return ini.Read("CS", "Rate"); }
            set { ini.Write("CS", "Rate", value.ToString()); }
        }
        public static string Section
        {
            get { return ini.Read("CS", "Section"); }
            set { ini.Write("CS", "Section", value.ToString()); }
        }
        public static string Resolution
        {
            get { return ini.Read("CS", "Resolution"); }
            set { ini.Write("CS", "Resolution", value.ToString()); }
        }
        public static string CmbTemplate
        {
            get { return ini.Read("CS", "CmbTemplate"); }
            set { ini.Write("CS", "CmbTemplate", value.ToString()); }
        }
        public static string CmbModel
        {
            get { return ini.Read("CS", "CmbModel"); }
            set { ini.Write("CS", "CmbModel", value.ToString()); }
        }
        /// <summary>
        /// VideoStartFrame1 through VideoStartFrame7 use the same numbering as VideoPath1 through
        /// VideoPath7, but nothing here links each pair.
        /// </summary>
        public static string VideoStartFrame1
        {
            get { return ini.Read("CS", "VideoStartFrame1"); }
            set { ini.Write("CS", "VideoStartFrame1", value.ToString()); }
        }
        public static string VideoStartFrame2
        {
            get { return ini.Read("CS", "VideoStartFrame2"); }
            set { ini.Write("CS", "VideoStartFrame2", value.ToString()); }
        }
        public static string VideoStartFrame3
        {
            get { return ini.Read("CS", "VideoStartFrame3"); }
            set { ini.Write("CS", "VideoStartFrame3", value.ToString()); }
        }
        public static string VideoStartFrame4
        {
            get { return ini.Read("CS", "VideoStartFrame4"); }
            set { ini.Write("CS", "VideoStartFrame4", value.ToString()); }
        }
        public static string VideoStartFrame5
        {
            get { return ini.Read("CS", "VideoStartFrame5"); }
            set { ini.Write("CS", "VideoStartFrame5", value.ToString()); }
        }
        public static string VideoStartFrame6
        {
            get { return ini.Read("CS", "VideoStartFrame6"); }
            set { ini.Write("CS", "VideoStartFrame6", value.ToString()); }
        }
        public static string VideoStartFrame7
        {
            get { return ini.Read("CS", "VideoStartFrame7"); }
            set { ini.Write("CS", "VideoStartFrame7", value.ToString()); }
        }
        /// <summary>
        /// MaxSyncFrame and MinSyncFrame are stored independently, with no check of their order or
        /// range.
        /// </summary>
        public static string MaxSyncFrame
        {
            get { return ini.Read("CS", "MaxSyncFrame"); }
            set { ini.Write("CS", "MaxSyncFrame", value.ToString()); }
        }
        public static string MinSyncFrame
        {
            get { return ini.Read("CS", "MinSyncFrame"); }
            set { ini.Write("CS", "MinSyncFrame", value.ToString()); }
        }
        /// <summary>
        /// The fill settings are three separate keys. Reading one does not read the others.
        /// </summary>
        public static string IsFill
        {
            get { return ini.Read("CS", "IsFill"); }
            set { ini.Write("CS", "IsFill", value.ToString()); }
        }
        public static string FillPath
        {
            get { return ini.Read("CS", "FillPath"); }
            set { ini.Write("CS", "FillPath", value.ToString()); }
        }
        /// <summary>
        /// A number set here is stored with its default ToString() format, so a caller parsing it
        /// back may need the same culture.
        /// </summary>
        public static string FillProportion
        {
            get { return ini.Read("CS", "FillProportion"); }
            set { ini.Write("CS", "FillProportion", value.ToString()); }
        }
        public static string IsApplyAllVideo
        {
            get { return ini.Read("CS", "IsApplyAllVideo"); }
            set { ini.Write("CS", "IsApplyAllVideo", value.ToString()); }
        }
        public static string IsAutoDetection
        {
            get { return ini.Read("CS", "IsAutoDetection"); }
            set { ini.Write("CS", "IsAutoDetection", value.ToString()); }
        }
        /// <summary>
        /// This and DelType are the only properties in section "DEL". Moving a key to another
        /// section would hide any value already saved under the old one.
        /// </summary>
        public static string IsDel
        {
            get { return ini.Read("DEL", "IsDel"); }
            set { ini.Write("DEL", "IsDel", value.ToString()); }
        }
        public static string DelType
        {
            get { return ini.Read("DEL", "DelType"); }
            set { ini.Write("DEL", "DelType", value.ToString()); }
        }
    }
}
