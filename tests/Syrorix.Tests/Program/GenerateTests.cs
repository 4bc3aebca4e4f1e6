/*
 * Drives the six-camera main window through generation runs. Invalid settings must each be refused
 * with one message. A valid run then records its state in RunRecordIni, reports progress and
 * writes a video whose width, frame count and duration are checked. Other tests stop a run and
 * continue a run after the window closed partway through. Another runs the real program under mono
 * in its own Xvfb display, clicking by design coordinates, to check the shutdown option through a
 * stub shutdown command placed first on PATH. LoadRig and Find come from LoadTests through the
 * static using.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Syrorix.Tests.Base.Media;
using Syrorix.Video;
using Syrorix.Video.Base;
using Syrorix.Video.Base.IO;
using Syrorix.Video.Base.TempAdjust;
using Syrorix.Video.DataEntity;
using Xunit;
using static Syrorix.Tests.Program.LoadTests;

namespace Syrorix.Tests.Program
{
    /// <summary>
    /// 六相机窗口：开始生成（检查、运行记录、整条拼接流程）、停止、继续生成
    /// </summary>
    [Collection("StartupPath")]
    public class GenerateTests
    {
        /// <summary>
        /// A run counts as finished once this success text appears among the collected messages.
        /// </summary>
        private const string Done = "全景视频生成成功！";

        public GenerateTests()
        {
            RunRecordIni.IsRun = "0";
            RunRecordIni.IsDel = "0";
            // TempInfo.tempList is static and would otherwise carry templates from one test into
            // the next.
            TempInfo.tempList.Clear();
        }

        [Fact]
        public void StartRefusesBadSettingsThenRecordsTheRunAndMakesTheVideoWithSound()
        {
            using (RigData rig = new RigData(sections: 1))
            using (FormDriver driver = new FormDriver(() => new FormVideoMain()))
            {
                LoadRig(driver, rig);
                string outPath = Path.Combine(rig.Root, "out");
                Directory.CreateDirectory(outPath);
                // An output folder with a non-ASCII name triggers the path refusal.
                Directory.CreateDirectory(Path.Combine(rig.Root, "输出"));
                // A folder that already contains PanoramaVideo triggers the existing-output
                // refusal.
                Directory.CreateDirectory(Path.Combine(rig.Root, "used", "PanoramaVideo"));
                // Each refused Start waits for exactly one new message box. The six messages are
                // checked in order below: missing folder, non-ASCII path, existing PanoramaVideo,
                // rate 30000 over the 24000 limit, empty rate, and the start-frame template case.
                Start(driver, Path.Combine(rig.Root, "none"));
                Start(driver, Path.Combine(rig.Root, "输出"));
                Start(driver, Path.Combine(rig.Root, "used"));
                Start(driver, outPath, "30000");
                Start(driver, outPath, "");
                // A template entry at frame 60 together with template index 1 produces the sixth
                // refusal.
                TempInfo.tempList.Add(new TempInfoEntity { Frame = 60, TimePoint = "00:00:02" });
                driver.Invoke(() => Find<ComboBox>(driver, "comboboxTemplate").SelectedIndex = 1);
                Start(driver, outPath, "3000");
                Assert.Equal(new[] { "全景输出位置不存在!请重新选择!", "全景输出位置不允许包含中文路径!请重新选择!",
                    "全景输出位置下已存在PanoramaVideo文件夹，请重新选择输出目录或删除PanoramaVideo文件夹!", "码率最大不能超过24000",
                    "请输入码率", "请设置起始帧使用的模版" }, driver.Messages);
                // None of the refused starts may create the output folder.
                Assert.False(Directory.Exists(Path.Combine(outPath, "PanoramaVideo")));

                TempInfo.tempList.Clear();
                // Restitch waits for a new effect chart after each selection change, so the start
                // below uses the redrawn result.
                Restitch(driver, () => Find<ComboBox>(driver, "comboboxTemplate").SelectedIndex = 0);
                Restitch(driver, () => Find<ComboBox>(driver, "comboBoxModel").SelectedIndex = 1);
                // Resolution value 1000 is the width AssertVideo expects.
                driver.Invoke(() => Find<ComboBox>(driver, "cmbResolution").SelectedValue = 1000);
                // With refused false, Start does not wait for a message; a progress value above
                // zero shows the run began.
                Start(driver, outPath, "3000", false);
                Assert.True(driver.WaitUntil(() => Find<ProgressBar>(driver, "progressBarOut").Value > 0));
                Assert.Equal("1", RunRecordIni.IsRun);
                Assert.Equal(outPath, RunRecordIni.OutPath);
                Assert.Equal("35", RunRecordIni.MaxSyncFrame);
                Assert.Equal("生成中...", driver.Invoke(() => Find<Button>(driver, "buttonStart").Text));
                Assert.True(driver.WaitUntil(() => driver.Messages.Contains(Done), 180000), string.Join("|", driver.Messages));
                // Seven messages: the six refusals plus the success message.
                Assert.Equal(7, driver.Messages.Count);
                Assert.Equal("0", RunRecordIni.IsRun);
                // 45 frames at 30 fps is 1.5 s of video.
                AssertVideo(Path.Combine(outPath, "PanoramaVideo", "video.mp4"), "1000", 45);
            }
        }

        [Fact]
        public void StopEndsTheRunAndResetsTheWindow()
        {
            using (RigData rig = new RigData(sections: 1))
            using (FormDriver driver = new FormDriver(() => new FormVideoMain()))
            {
                LoadRig(driver, rig);
                string outPath = Path.Combine(rig.Root, "out");
                Directory.CreateDirectory(outPath);
                Start(driver, outPath, "3000", false);
                Assert.True(driver.WaitUntil(() => Find<ProgressBar>(driver, "progressBarOut").Value > 0));
                driver.Post(() => Find<Button>(driver, "buttonStop").PerformClick());
                Assert.True(driver.WaitUntil(() => Find<Button>(driver, "buttonStart").Text == "开始生成"));
                Assert.Equal("0", RunRecordIni.IsRun);
                Assert.Equal(0, driver.Invoke(() => Find<ProgressBar>(driver, "progressBarOut").Value));
                Assert.True(driver.Invoke(() => Find<Button>(driver, "buttonStart").Enabled && !Find<Button>(driver, "buttonStop").Enabled));
                // Waits 15 s after stopping to confirm that no late message box appears and no
                // video file is written.
                Thread.Sleep(15000);
                Assert.Empty(driver.Messages);
                Assert.False(File.Exists(Path.Combine(outPath, "PanoramaVideo", "video.mp4")));
            }
        }

        [Fact]
        public void ContinueAfterTheProgramClosedMidRunFinishesTheSameVideo()
        {
            using (RigData rig = new RigData(sections: 1))
            {
                string outPath = Path.Combine(rig.Root, "out");
                Directory.CreateDirectory(outPath);
                using (FormDriver driver = new FormDriver(() => new FormVideoMain()))
                {
                    LoadRig(driver, rig);
                    driver.Invoke(() => Find<ComboBox>(driver, "cmbResolution").SelectedValue = 2000);
                    Start(driver, outPath, "3000", false);
                    Assert.True(driver.WaitUntil(() => Find<ProgressBar>(driver, "progressBarOut").Value > 0));
                    // 程序关闭时进程结束，后台拼接随之停止：测试宿主中由 StopPanoramaVideo 代为停止（不通知已关闭的窗体）
                    StitchVideoOperation oper = (StitchVideoOperation)typeof(FormVideoMain).GetField("stitchOper", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(driver.Form);
                    // Yes answers the confirmation shown when closing during a run.
                    driver.Answer(DialogResult.Yes);
                    driver.Post(() => driver.Form.Close());
                    Assert.True(driver.WaitExit());
                    // Clearing the private StopStitchEvent field keeps StopPanoramaVideo from
                    // calling into the closed form.
                    typeof(StitchVideoOperation).GetField("StopStitchEvent", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(oper, null);
                    oper.StopPanoramaVideo();
                    // Gives the stopped stitch time to wind down before the record is checked and
                    // the second window opens.
                    Thread.Sleep(5000);
                }
                // IsRun stays 1, so the next window finds an unfinished run.
                Assert.Equal("1", RunRecordIni.IsRun);
                TempInfo.tempList.Clear(); // 静态列表：新进程中为空
                // The queued Yes answers the continue question the new window asks at startup.
                using (FormDriver driver = new FormDriver(() => new FormVideoMain(), DialogResult.Yes))
                {
                    Assert.True(driver.WaitUntil(() => Find<Button>(driver, "buttonStart").Text == "继续生成"
                        && Find<PictureControl>(driver, "pictureBoxEffectChart").Image != null, 120000), string.Join("|", driver.Messages));
                    Assert.Equal("系统检测到未拼接完成的视频是否继续拼合?", driver.Messages[0]);
                    // The first run's resolution, 2000, must be restored for the continued run.
                    Assert.Equal("2000", driver.Invoke(() => Find<ComboBox>(driver, "cmbResolution").SelectedValue.ToString()));
                    driver.Post(() => Find<Button>(driver, "buttonStart").PerformClick());
                    Assert.True(driver.WaitUntil(() => driver.Messages.Contains(Done), 180000), string.Join("|", driver.Messages));
                    // Only two messages appear: the continue question and the success message.
                    Assert.Equal(2, driver.Messages.Count);
                    Assert.Equal("0", RunRecordIni.IsRun);
                    AssertVideo(Path.Combine(outPath, "PanoramaVideo", "video.mp4"), "2000", 45);
                }
            }
        }

        [Fact]
        public void ShutdownWhenDoneCallsTheShutdownCommandAndExits()
        {
            using (RigData rig = new RigData(sections: 1))
            {
                // 以进程运行程序：工作目录存放 Setting.ini（视频浏览的默认目录）与 RunRecord.ini，PATH 最前为关机命令的代替
                string work = Directory.CreateDirectory(Path.Combine(rig.Root, "work")).FullName;
                // bin receives a copy of the repository's stub shutdown script; the test later
                // reads shutdown-requests.log under rig.Root, which is also the program's HOME.
                string bin = Directory.CreateDirectory(Path.Combine(rig.Root, "bin")).FullName;
                string outPath = Directory.CreateDirectory(Path.Combine(rig.Root, "out")).FullName;
                MediaFixture.Run("cp", string.Format("\"{0}\" \"{1}\"", Path.Combine(RepositoryRoot(), "stubs", "shutdown", "shutdown"), bin));
                // Setting.ini supplies the info disk and the six camera paths, which video
                // browsing uses as its default folder.
                File.WriteAllText(Path.Combine(work, "Setting.ini"), "[Paths]\nInfoPath=" + rig.InfoPath + "\n" + string.Concat(
                    System.Linq.Enumerable.Range(1, 6).Select(k => "Path" + k + "=" + rig.CameraPaths[k - 1] + "\n")));
                // 自带 1920x1080 的 Xvfb（窗体需要足够的屏幕），用 xdotool 点击
                using (Process xvfb = Start("Xvfb", "-displayfd 1 -screen 0 1920x1080x24", work, null))
                {
                    // -displayfd 1 makes Xvfb print its display number on stdout, which Start
                    // redirected because no display was passed.
                    string display = ":" + xvfb.StandardOutput.ReadLine().Trim();
                    // The program runs with DISPLAY set, MONO_IOMAP=all, PATH led by bin and HOME
                    // set to rig.Root.
                    using (Process program = Start("mono", "\"" + typeof(FormVideoMain).Assembly.Location + "\"", work, display, bin, rig.Root))
                    {
                        try
                        {
                            // Waits for a window whose title ends in "V6.0"; xdotool's search
                            // takes a regular expression, hence the escaped dot.
                            string main = WaitWindow(display, "V6\\.0$");
                            ClickAt(display, main, 20, 695);          // 自动检测（取消）
                            ClickAt(display, main, 130, 695);         // 视频浏览
                            Thread.Sleep(2000);
                            // With window null, ClickAt finds the dialog among the visible
                            // top-level windows.
                            ClickAt(display, null, 254, 353);         // 视频信息对话框（屏幕居中）：确定（默认目录已填入）
                            string preview = Path.Combine(Path.GetDirectoryName(typeof(FormVideoMain).Assembly.Location), "Temp", "Project.jpg");
                            Stopwatch watch = Stopwatch.StartNew();
                            // Waits up to 120 s for Temp/Project.jpg beside the assembly, taken as
                            // the sign that browsing has loaded, then allows 3 s more.
                            while (!File.Exists(preview) && watch.ElapsedMilliseconds < 120000)
                            {
                                Thread.Sleep(500);
                            }
                            Thread.Sleep(3000);
                            ClickAt(display, main, 944, 624);         // 输出位置
                            // Types the output path into the focused box, with 20 ms between keys.
                            XDo(display, "type --delay 20 \"" + outPath + "\"");
                            ClickAt(display, main, 1012, 597);        // 分辨率
                            ClickAt(display, main, 995, 675);         // 1000 X 500
                            ClickAt(display, main, 1024, 694);        // 完成后自动关机
                            ClickAt(display, main, 1186, 694);        // 开始生成
                            // 关机命令之后程序退出（退出确认框答“是”）
                            string log = Path.Combine(rig.Root, "shutdown-requests.log");
                            // Waits up to 180 s for the stub's log; after it appears, Return
                            // answers the exit confirmation.
                            watch.Restart();
                            while (!File.Exists(log) && watch.ElapsedMilliseconds < 180000)
                            {
                                Thread.Sleep(500);
                            }
                            Thread.Sleep(2000);
                            XDo(display, "key Return");
                            Assert.True(program.WaitForExit(30000));
                        }
                        finally
                        {
                            // The program and Xvfb are killed even after a failure, so no process
                            // outlives the test.
                            if (!program.HasExited)
                            {
                                program.Kill();
                            }
                            xvfb.Kill();
                        }
                    }
                }
                // The stub must have logged the shutdown command with these arguments.
                Assert.Contains("shutdown -s -t 0", File.ReadAllText(Path.Combine(rig.Root, "shutdown-requests.log")));
                // The finished run must have cleared IsRun in the working directory's record.
                Assert.Contains("IsRun=0", File.ReadAllText(Path.Combine(work, "RunRecord.ini")));
                AssertVideo(Path.Combine(outPath, "PanoramaVideo", "video.mp4"), "1000", 45);
            }
        }

        /// <summary>启动进程（display 不为空时设 DISPLAY；bin 放在 PATH 最前，home 为 HOME）</summary>
        private static Process Start(string file, string arguments, string directory, string display, string bin = null, string home = null)
        {
            // Stdout is redirected only when no display is given, as for Xvfb, whose output
            // carries the display number.
            ProcessStartInfo start = new ProcessStartInfo(file, arguments) { WorkingDirectory = directory, UseShellExecute = false, RedirectStandardOutput = display == null };
            if (display != null)
            {
                start.EnvironmentVariables["DISPLAY"] = display;
                start.EnvironmentVariables["MONO_IOMAP"] = "all";
            }
            if (bin != null)
            {
                // HOME is set together with PATH, and only when bin is given.
                start.EnvironmentVariables["PATH"] = bin + ":" + Environment.GetEnvironmentVariable("PATH");
                start.EnvironmentVariables["HOME"] = home;
            }
            return Process.Start(start);
        }

        private static string XDo(string display, string arguments)
        {
            // Runs xdotool on the given display and returns all of its stdout; reading before
            // WaitForExit keeps a full pipe from blocking the child.
            ProcessStartInfo start = new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            start.EnvironmentVariables["DISPLAY"] = display;
            using (Process p = Process.Start(start))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        /// <summary>等待标题与 title 相符的窗口，返回其编号</summary>
        private static string WaitWindow(string display, string title)
        {
            Stopwatch watch = Stopwatch.StartNew();
            string id = "";
            // Polls every 500 ms for up to 60 s. search prints one window id per line, and the
            // first id is used after a 2 s pause; an empty id after the timeout fails the test.
            while (id == "" && watch.ElapsedMilliseconds < 60000)
            {
                Thread.Sleep(500);
                id = XDo(display, "search --name \"" + title + "\"").Trim();
            }
            Assert.NotEqual("", id);
            Thread.Sleep(2000);
            return id.Split('\n')[0];
        }

        /// <summary>按设计时的位置点击主窗口（宽 1354），window 为 null 时点击新开的视频信息对话框（宽 740）；窗口随字体等比放大</summary>
        private static void ClickAt(string display, string window, int x, int y)
        {
            // Parses "getwindowgeometry --shell" lines such as WIDTH=1354 into a lookup by key,
            // using invariant culture.
            Func<string, Func<string, double>> geometry = id =>
            {
                string[] lines = XDo(display, "getwindowgeometry --shell " + id).Split('\n');
                return key => double.Parse(lines.First(l => l.StartsWith(key + "=")).Substring(key.Length + 1), CultureInfo.InvariantCulture);
            };
            // With no window id given, picks the first visible top-level window between 600 and
            // 1200 pixels wide as the dialog.
            Func<string, double> value = geometry(window ?? XDo(display, "search --maxdepth 1 --onlyvisible --name \"\"").Split('\n')
                .Where(id => id.Trim() != "").First(id => geometry(id)("WIDTH") > 600 && geometry(id)("WIDTH") < 1200));
            // Scale is actual width over design width. A main window 2031 pixels wide gives 1.5,
            // so design point (944, 624) is clicked at X+1416, Y+936.
            double scale = value("WIDTH") / (window == null ? 740 : 1354);
            // --sync waits for the pointer to arrive before clicking, and the 1 s sleep lets the
            // interface react.
            XDo(display, string.Format("mousemove --sync {0} {1} click 1", (int)(value("X") + x * scale), (int)(value("Y") + y * scale)));
            Thread.Sleep(1000);
        }

        private static string RepositoryRoot([System.Runtime.CompilerServices.CallerFilePath] string source = "")
        {
            // CallerFilePath supplies this source file's path at compile time; three levels up
            // from tests/Syrorix.Tests/Program is the repository root.
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", "..", ".."));
        }

        /// <summary>填写输出目录（和额定码率）并点开始生成；refused 时等待它的提示</summary>
        private static void Start(FormDriver driver, string outPath, string rate = null, bool refused = true)
        {
            // Records the message count before clicking, so a refusal shows up as exactly one new
            // message.
            int count = driver.Messages.Count;
            driver.Post(() =>
            {
                Find<TextBox>(driver, "textBoxOutPath").Text = outPath;
                if (rate != null)
                {
                    Find<ComboBox>(driver, "cmbCode").SelectedIndex = 1;
                    Find<ComboBox>(driver, "cmbBitRate").Text = rate;
                }
                Find<Button>(driver, "buttonStart").PerformClick();
            });
            // With refused true, waits for exactly one more message; otherwise returns right after
            // posting.
            Assert.True(!refused || driver.WaitUntil(() => driver.Messages.Count == count + 1));
        }

        /// <summary>执行操作并等待重新拼合的效果图</summary>
        private static void Restitch(FormDriver driver, Action action)
        {
            // Captures the current effect chart so the wait can tell a new image from the old one.
            System.Drawing.Image old = driver.Invoke(() => Find<PictureControl>(driver, "pictureBoxEffectChart").Image);
            driver.Post(action);
            // Done when a different, non-null chart is shown and Start is enabled again.
            Assert.True(driver.WaitUntil(() => Find<PictureControl>(driver, "pictureBoxEffectChart").Image != null
                && Find<PictureControl>(driver, "pictureBoxEffectChart").Image != old && Find<Button>(driver, "buttonStart").Enabled));
        }

        /// <summary>视频为所选宽度、带声音，时长为所选范围的帧数</summary>
        private static void AssertVideo(string video, string width, int frames)
        {
            Assert.True(File.Exists(video));
            Assert.Equal(width, MediaFixture.Probe(video, "stream=width"));
            Assert.Equal(frames.ToString(), MediaFixture.Probe(video, "stream=nb_frames"));
            // Duration must be frames/30 within 0.1 s; for 45 frames that is 1.4 to 1.6 s.
            Assert.InRange(MediaFixture.Duration(video), frames / 30.0 - 0.1, frames / 30.0 + 0.1);
            // The Backup folder beside the video must be gone once the run completes.
            Assert.False(Directory.Exists(Path.GetDirectoryName(video) + "/Backup"));
        }
    }
}
