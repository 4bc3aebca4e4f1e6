/*
 * Reads and writes the tonal line of a .pts template as plain text. LoadTempInfo starts from fixed
 * defaults and overwrites them only when a line beginning with the key and a space exists.
 * SaveTemp drops every such line and inserts one newly formatted line. Both sides use the
 * invariant culture, so a value that is saved and then reloaded keeps its decimal point on any
 * system locale.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Syrorix.Video.Base.TempAdjust
{
    /// <summary>
    /// 模板色调读写。色调存于.pts模板的一行：
    /// #-tonal 亮度 对比度 饱和度 提升阴影 减少高光 自动(0/1) 启用(0/1)，数字用小数点，例如 #-tonal 0.5 0 0 20 20 1 0
    /// </summary>
    public static class TempOperation
    {
        #region 常量

        private const string TonalKey = "#-tonal";

        #endregion

        #region 公共方法

        /// <summary>
        /// 读取模板的色调参数，模板无色调行时返回默认值
        /// </summary>
        /// <param name="ptsPath">模板路径</param>
        /// <returns>色调参数</returns>
        public static TonalEntity LoadTempInfo(string ptsPath)
        {
            TonalEntity tonal = new TonalEntity { Brightness = 0.5m, Contrast = 0, Saturation = 0, Shadow = 20, Highlight = 20, IsAuto = true, IsStart = false };
            // Only the first matching line is used. A line holding just the key, with no space
            // after it, does not match.
            string line = File.ReadAllLines(ptsPath).FirstOrDefault(l => l.StartsWith(TonalKey + " "));
            if (line != null)
            {
                string[] values = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // Fewer than eight fields throws IndexOutOfRangeException and a non-numeric field
                // throws FormatException, and neither is caught here.
                tonal.Brightness = decimal.Parse(values[1], CultureInfo.InvariantCulture);
                tonal.Contrast = decimal.Parse(values[2], CultureInfo.InvariantCulture);
                tonal.Saturation = decimal.Parse(values[3], CultureInfo.InvariantCulture);
                tonal.Shadow = decimal.Parse(values[4], CultureInfo.InvariantCulture);
                tonal.Highlight = decimal.Parse(values[5], CultureInfo.InvariantCulture);
                // Any text other than exactly "1" reads as false.
                tonal.IsAuto = values[6] == "1";
                tonal.IsStart = values[7] == "1";
            }
            return tonal;
        }

        /// <summary>
        /// 把色调参数写入模板（替换原色调行，没有则加在p行前）
        /// </summary>
        /// <param name="ptsPath">模板路径</param>
        /// <param name="tonal">色调参数</param>
        public static void SaveTemp(string ptsPath, TonalEntity tonal)
        {
            string line = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} {5} {6} {7}", TonalKey,
                tonal.Brightness, tonal.Contrast, tonal.Saturation, tonal.Shadow, tonal.Highlight, tonal.IsAuto ? 1 : 0, tonal.IsStart ? 1 : 0);
            // Filtering first means a template with several tonal lines ends up with exactly one.
            List<string> lines = File.ReadAllLines(ptsPath).Where(l => !l.StartsWith(TonalKey + " ")).ToList();
            int index = lines.FindIndex(l => l.StartsWith("p "));
            // FindIndex returns -1 when no line starts with "p ", and then the tonal line goes to
            // the top of the file.
            lines.Insert(index < 0 ? 0 : index, line);
            File.WriteAllLines(ptsPath, lines);
        }

        #endregion
    }
}
