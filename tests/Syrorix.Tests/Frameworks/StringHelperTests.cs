/*
 * Checks StringHelper's cut, replace, split, count and digit helpers on small inputs. The cases
 * include a missing marker, where GetSubstirng returns null, and start and end markers that are
 * the same string.
 */
using ValnoLio.Frameworks.Commons.Utility;
using Xunit;

namespace Syrorix.Tests.Frameworks
{
    public class StringHelperTests
    {
        [Fact]
        public void CutsReplacesSplitsAndCounts()
        {
            Assert.Equal("cam1", StringHelper.GetMiddleString("D:\\cam1\\", "D:\\", "\\"));
            Assert.Equal("0012", StringHelper.GetSubstirng("CameraVersion=0012;", "=", ";"));
            Assert.Null(StringHelper.GetSubstirng("no markers", "=", ";"));
            Assert.Equal("Fps=25;", StringHelper.ReplaceSubstirng("Fps=30;", "=", ";", "=25;"));
            //结束子字符串与开始子字符串相同，或只出现在开始子字符串之前
            Assert.Null(StringHelper.GetMiddleString("D:\\cam1", "D:\\", "\\"));
            // With equal markers, the end is found after the start marker, so "|cam1|cam2|" yields
            // "cam1", the text between the first two bars.
            Assert.Equal("cam1", StringHelper.GetSubstirng("|cam1|cam2|", "|", "|"));
            Assert.Equal("|cam9|cam2|", StringHelper.ReplaceSubstirng("|cam1|cam2|", "|", "|", "|cam9|"));
            Assert.Equal(new[] { "a", "b" }, StringHelper.GetStringList("a,,b", ',', true));
            // Passing false keeps the empty entry between the two commas.
            Assert.Equal(new[] { "a", "", "b" }, StringHelper.GetStringList("a,,b", ',', false));
            Assert.Equal(2, StringHelper.GetCharCount("a,,b", ','));
            // The length 3 equals the length of "abc", the text before ".mp4".
            Assert.Equal("abc", StringHelper.GetBeforeSubstirng("abc.mp4", ".mp4", 3));
            // A leading zero still counts as a number, while a single letter makes IsNumber false.
            Assert.True(StringHelper.IsNumber("0123"));
            Assert.False(StringHelper.IsNumber("01a"));
        }
    }
}
