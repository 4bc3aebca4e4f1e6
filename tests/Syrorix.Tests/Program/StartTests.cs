/*
 * Opens FormVideoMain or FormVideoProMain through FormDriver and checks the title and layout, the
 * exit confirmation, and the cleanup and prompts that startup runs from the run-record settings.
 * The class belongs to the StartupPath collection, so xUnit never runs it alongside other classes
 * in that collection. The constructor runs before each test and resets both run records to 0, so
 * no startup prompt carries over from an earlier test.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syrorix.Video;
using Syrorix.Video.Base.IO;
using Xunit;

namespace Syrorix.Tests.Program
{
    /// <summary>
    /// 程序启动：两个主窗口、退出确认、启动时的清理与提示
    /// </summary>
    [Collection("StartupPath")]
    public class StartTests
    {
        public StartTests()
        {
            RunRecordIni.IsRun = "0";
            RunRecordIni.IsDel = "0";
            RunProRecordIni.IsRun = "0";
            RunProRecordIni.IsDel = "0";
        }

        [Theory]
        [InlineData(false, "星拓全景视频拼接软件V6.0")]
        [InlineData(true, "示例科技全景视频拼接软件V6.1")]
        public void MainWindowOpensWithItsControlsUncovered(bool pro, string title)
        {
            using (FormDriver driver = new FormDriver(() => pro ? (Form)new FormVideoProMain() : new FormVideoMain()))
            {
                Assert.Equal(title, driver.Invoke(() => driver.Form.Text));
                // Every top-level control must be undocked and none may be a MenuStrip; Find with
                // true searches nested controls, and Single fails unless exactly one buttonStart
                // exists.
                Assert.True(driver.Invoke(() => driver.Form.Controls.Cast<Control>().All(c => c.Dock == DockStyle.None && !(c is MenuStrip))));
                Assert.Equal("开始生成", driver.Invoke(() => driver.Form.Controls.Find("buttonStart", true).Single().Text));
            }
        }

        [Fact]
        public void ClosingAsksThenExitsAndEndsTheTools()
        {
            using (FormDriver driver = new FormDriver(() => new FormVideoMain()))
            {
                // With -re the endless silent source is paced in real time, so this ffmpeg runs
                // until something ends it; that shows whether exiting the program stops running
                // ffmpeg processes.
                Process ffmpeg = Process.Start(new ProcessStartInfo("ffmpeg", "-nostdin -v quiet -re -f lavfi -i anullsrc -f null -") { UseShellExecute = false });
                // Declining the confirmation must keep the form open and leave ffmpeg running.
                driver.Answer(DialogResult.No);
                driver.Post(() => driver.Form.Close());
                Assert.True(driver.WaitUntil(() => driver.Messages.Count == 1));
                Assert.False(driver.Exited);
                Assert.False(ffmpeg.HasExited);

                // Accepting ends the program; the same question is expected both times, and ffmpeg
                // must be gone within 10 seconds.
                driver.Answer(DialogResult.Yes);
                driver.Post(() => driver.Form.Close());
                Assert.True(driver.WaitExit());
                Assert.Equal(new[] { "确认退出程序吗?", "确认退出程序吗?" }, driver.Messages);
                Assert.True(ffmpeg.WaitForExit(10000));
            }
        }

        [Fact]
        public void StartRemovesLeftoversWarnsOfAFailedDeletionAndOffersToContinue()
        {
            string temp = Path.Combine(Application.StartupPath, "Temp");
            // Startup is expected to delete these files from StartupPath/Temp; that directory must
            // already exist or WriteAllText throws.
            string[] leftovers = { "Project.jpg", "6pt4.xml", "6pt3.xml" };
            foreach (string name in leftovers)
            {
                File.WriteAllText(Path.Combine(temp, name), "");
            }
            string outPath = Path.Combine(Path.GetTempPath(), "syrorix-out-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(outPath, "PanoramaVideo", "Backup"));
            // IsDel 1 and IsRun 1, with an output folder that holds PanoramaVideo/Backup, lead
            // startup to warn of a failed deletion and then ask whether to continue.
            RunRecordIni.IsDel = "1";
            RunRecordIni.IsRun = "1";
            RunRecordIni.OutPath = outPath;
            try
            {
                // The two results answer the two messages in order: OK to the deletion warning and
                // No to continuing. Afterwards both flags must read 0 and the leftovers must be
                // gone.
                using (FormDriver driver = new FormDriver(() => new FormVideoMain(), DialogResult.OK, DialogResult.No))
                {
                    Assert.True(driver.WaitUntil(() => driver.Messages.Count == 2));
                    Assert.StartsWith("检测到上次删除相机数据异常", driver.Messages[0]);
                    Assert.Equal("系统检测到未拼接完成的视频是否继续拼合?", driver.Messages[1]);
                    Assert.True(driver.WaitUntil(() => RunRecordIni.IsRun == "0"));
                    Assert.Equal("0", RunRecordIni.IsDel);
                    Assert.DoesNotContain(leftovers, name => File.Exists(Path.Combine(temp, name)));
                }
            }
            finally
            {
                // Runs even when an assertion fails, so the output folder never outlives the test.
                Directory.Delete(outPath, true);
            }
        }
    }
}
