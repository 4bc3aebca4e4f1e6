/*
 * Round-trips values through the static INI wrappers, which write to files in the current
 * directory. It also checks IniReadWriter's multi-key and long-value handling on throwaway files
 * in the temp folder. Each wrapper test writes keys and reads them back through the same
 * properties. It then checks the file text. In finally it deletes just those keys, so the other
 * entries of the shared files survive.
 */
using System.IO;
using Syrorix.Video.Base.IO;
using Xunit;

namespace Syrorix.Tests.Base.Media
{
    /// <summary>
    /// INI 记录：RunRecord.ini、RunProRecord.ini、Setting.ini、SettingPro.ini 的写入与读回
    /// </summary>
    public class IniRecordTests
    {
        private static string IniText(string name)
        {
            // Reads the named file from the working directory, which is where the wrappers are
            // expected to write it.
            return File.ReadAllText(Path.Combine(Directory.GetCurrentDirectory(), name));
        }

        /// <summary>
        /// 删除测试写入的键，不影响其它键
        /// </summary>
        private static void Remove(string name, string section, params string[] keys)
        {
            // Writing a null value removes the key. The file path is joined to the working
            // directory with a backslash.
            IniReadWriter ini = new IniReadWriter(Directory.GetCurrentDirectory() + "\\" + name);
            foreach (string key in keys)
            {
                ini.Write(section, key, null);
            }
        }

        [Fact]
        public void RunRecordIni_WritesAndReadsBack()
        {
            try
            {
                // A non-ASCII value must survive the write and appear verbatim as key=value in the
                // CS section.
                RunRecordIni.CmbModel = "高速拼接";
                RunRecordIni.OutPath = "D:\\Out";

                Assert.Equal("高速拼接", RunRecordIni.CmbModel);
                Assert.Equal("D:\\Out", RunRecordIni.OutPath);
                Assert.Contains("CmbModel=高速拼接", IniText("RunRecord.ini"));
            }
            finally
            {
                // Runs even when an assertion fails, so the shared file is never left holding test
                // values.
                Remove("RunRecord.ini", "CS", "CmbModel", "OutPath");
            }
        }

        [Fact]
        public void RunProRecordIni_WritesAndReadsBack()
        {
            try
            {
                RunProRecordIni.VideoPath7 = "G:\\";
                RunProRecordIni.VideoStartFrame7 = "42";

                Assert.Equal("G:\\", RunProRecordIni.VideoPath7);
                Assert.Equal("42", RunProRecordIni.VideoStartFrame7);
                Assert.Contains("[CS]", IniText("RunProRecord.ini"));
            }
            finally
            {
                Remove("RunProRecord.ini", "CS", "VideoPath7", "VideoStartFrame7");
            }
        }

        [Fact]
        public void SettingIni_WritesAndReadsBack()
        {
            try
            {
                SettingIni.InfoPath = "H:\\INFO";
                // An empty string must read back as empty.
                SettingIni.Path6 = "";

                Assert.Equal("H:\\INFO", SettingIni.InfoPath);
                Assert.Equal("", SettingIni.Path6);
                Assert.Contains("[Paths]", IniText("Setting.ini"));
            }
            finally
            {
                Remove("Setting.ini", "Paths", "InfoPath", "Path6");
            }
        }

        [Fact]
        public void SettingProIni_WritesAndReadsBack()
        {
            try
            {
                SettingProIni.Path7 = "E:\\相机7";

                Assert.Equal("E:\\相机7", SettingProIni.Path7);
            }
            finally
            {
                Remove("SettingPro.ini", "Paths", "Path7");
            }
        }

        [Fact]
        public void WriteMulti_ReplacesOldKeysOfThePrefix()
        {
            // A GUID in the file name keeps this file apart from other runs.
            string path = Path.Combine(Path.GetTempPath(), "syrorix-multi-" + System.Guid.NewGuid().ToString("N") + ".ini");
            try
            {
                IniReadWriter ini = new IniReadWriter(path);
                // Writes the values as numbered keys under the Line prefix, starting at Line1.
                ini.WriteMulti("Notes", "Line", new[] { "a", "b", "c" });
                ini.Write("Notes", "Other", "x");

                // Worked case: rewriting with one value drops Line1…Line3 and writes Line1=z anew.
                // That is why Line1 now comes after Other in the key list.
                ini.WriteMulti("Notes", "Line", new[] { "z" });

                Assert.Equal(new[] { "z" }, ini.ReadMulti("Notes", "Line"));
                Assert.Equal(new[] { "Other", "Line1" }, ini.ReadKeys("Notes"));
                Assert.Equal(new[] { "Notes" }, ini.ReadSections());
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void Read_ValueLongerThanTheBuffer_ReturnsWhatTheBufferHolds()
        {
            string path = Path.Combine(Path.GetTempPath(), "syrorix-long-" + System.Guid.NewGuid().ToString("N") + ".ini");
            try
            {
                IniReadWriter ini = new IniReadWriter(path);
                // All 40000 characters are written, but a read returns only the first 32766.
                string value = new string('a', 40000);
                ini.Write("Notes", "Long", value);

                Assert.Equal(value.Substring(0, 32766), ini.Read("Notes", "Long"));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
