/*
 * Follows the same scheme as the Setting.ini wrapper but for SettingPro.ini: InfoPath and Path1 to
 * Path7 in the "Paths" section, with each get and set going through one shared IniReadWriter.
 */
using System.IO;

namespace Syrorix.Video.Base.IO
{
    public class SettingProIni
    {
        public static string InfoPath
        {
            get { return ini.Read("Paths", "InfoPath"); }
            set { ini.Write("Paths", "InfoPath", value.ToString()); }
        }
        public static string Path1
        {
            get { return ini.Read("Paths", "Path1"); }
            set { ini.Write("Paths", "Path1", value.ToString()); }
        }
        public static string Path2
        {
            get { return ini.Read("Paths", "Path2"); }
            set { ini.Write("Paths", "Path2", value.ToString()); }
        }
        public static string Path3
        {
            get { return ini.Read("Paths", "Path3"); }
            set { ini.Write("Paths", "Path3", value.ToString()); }
        }
        public static string Path4
        {
            get { return ini.Read("Paths", "Path4"); }
            set { ini.Write("Paths", "Path4", value.ToString()); }
        }
        public static string Path5
        {
            get { return ini.Read("Paths", "Path5"); }
            set { ini.Write("Paths", "Path5", value.ToString()); }
        }
        public static string Path6
        {
            get { return ini.Read("Paths", "Path6"); }
            set { ini.Write("Paths", "Path6", value.ToString()); }
        }
        /// <summary>
        /// Path7 is the one key beyond the six paths kept in Setting.ini; the two files are
        /// separate, so writing a path here does not change Setting.ini.
        /// </summary>
        public static string Path7
        {
            get { return ini.Read("Paths", "Path7"); }
            set { ini.Write("Paths", "Path7", value.ToString()); }
        }
        /// <summary>
        /// The file location comes from the current directory when the class is first touched, not
        /// from the executable's folder.
        /// </summary>
        private static IniReadWriter ini = new IniReadWriter(Directory.GetCurrentDirectory() + "\\SettingPro.ini");
    }
}
