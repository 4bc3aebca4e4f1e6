/*
 * Exercises the seven-camera window FormVideoProMain end to end: browsing, sections, sync, preview
 * and range, stitch modes, template and ground-fill dialogs, section templates, generating,
 * stopping, resuming and shutdown. Most tests share one loaded window from the ProWindow class
 * fixture. Find and Click go through window.Loaded(), which reopens and reloads that window
 * whenever a test has closed it or it has exited. Tests that need other data call window.Close()
 * and build their own RigData and FormDriver. Some set private form fields by reflection before
 * the form starts, so it acts as if the cameras were found on removable or portable devices.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Syrorix.Tests.Base.Media;
using Syrorix.Video;
using Syrorix.Video.Base.IO;
using Syrorix.Video.Base.TempAdjust;
using Xunit;

namespace Syrorix.Tests.Program
{
    /// <summary>
    /// 七相机窗口（FormVideoProMain）：视频浏览选择数据、分段、同步、预览与范围、拼合方式、模板调节、补地、分段模板、生成、停止、继续生成与完成后关机
    /// </summary>
    [Collection("StartupPath")]
    public class ProTests : IClassFixture<ProTests.ProWindow>
    {
        private readonly ProWindow window;

        public ProTests(ProWindow window)
        {
            this.window = window;
        }

        /// <summary>七相机数据与一个已经加载了数据的七相机窗口（关闭后按需重开）</summary>
        public sealed class ProWindow : IDisposable
        {
            /// <summary>
            /// Seven cameras with two-second clips; the rig lives as long as the fixture, so output
            /// folders from several tests gather under its Root.
            /// </summary>
            internal readonly RigData Rig = new RigData(cameras: 7, seconds: 2);
            private FormDriver driver;

            /// <summary>已经加载了第一段视频的窗口</summary>
            internal FormDriver Loaded()
            {
                // Reopens when there is no window yet or the last one has exited, for example
                // after StopThenContinue closes it or another test calls Close.
                if (driver == null || driver.Exited)
                {
                    Close();
                    // Cleared before opening so the new window does not offer to resume a run left
                    // marked as running.
                    RunProRecordIni.IsRun = "0";
                    RunProRecordIni.IsDel = "0";
                    driver = new FormDriver(() => new FormVideoProMain());
                    Browse(driver, Rig);
                }
                return driver;
            }

            public void Close()
            {
                if (driver != null)
                {
                    driver.Dispose();
                    driver = null;
                }
            }

            public void Dispose()
            {
                // The window is closed before the rig data it reads from is disposed.
                Close();
                Rig.Dispose();
            }
        }

        /// <summary>经“视频浏览”（ClientMainProForm）选择七相机数据并确定，等待缩略图与效果图</summary>
        private static void Browse(FormDriver driver, RigData rig)
        {
            driver.OnDialog = dialog =>
            {
                if (dialog is ClientMainProForm)
                {
                    Find<TextBox>(dialog, "photoInfoPathText").Text = rig.InfoPath;
                    for (int k = 1; k <= 7; k++)
                    {
                        Find<TextBox>(dialog, "photoPathText" + k).Text = rig.CameraPaths[k - 1];
                    }
                    Find<Button>(dialog, "uploadBtn").PerformClick();
                }
            };
            // The two steps are posted separately, so the checkbox change is handled before the
            // click runs.
            driver.Post(() => Find<CheckBox>(driver.Form, "checkBoxVideo").Checked = false);
            driver.Post(() => Find<Button>(driver.Form, "buttonVideo").PerformClick());
            WaitLoaded(driver);
        }

        /// <summary>等待七路缩略图与效果图</summary>
        private static void WaitLoaded(FormDriver driver)
        {
            // Camera 7's label and thumbnail are numbered 8, so the set is 1 to 6 and 8;
            // buttonStart must also be enabled.
            Assert.True(driver.WaitUntil(() => new[] { 1, 2, 3, 4, 5, 6, 8 }.All(k => !Find<Label>(driver.Form, "labelVideo" + k).Visible
                && Find<PictureBox>(driver.Form, "pictureBox" + k).Image != null)
                && Preview(driver) != null && Find<Button>(driver.Form, "buttonStart").Enabled, 120000), string.Join("|", driver.Messages));
        }

        private static Image Preview(FormDriver driver)
        {
            PictureControl chart = Find<PictureControl>(driver.Form, "pictureBoxEffectChart");
            // While the loading icon shows, the chart counts as empty, so waits do not mistake the
            // old image for a fresh one.
            return chart.LoadingIco ? null : chart.Image;
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        private T Find<T>(string name) where T : Control
        {
            // Goes through Loaded(), so any lookup may reopen and reload the shared window.
            return Find<T>(window.Loaded().Form, name);
        }

        private void Click(string button)
        {
            window.Loaded().Post(() => Find<Button>(button).PerformClick());
        }

        private string NewOutPath()
        {
            // A fresh directory per call gives each generation an empty output folder.
            string outPath = Path.Combine(window.Rig.Root, "out" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(outPath);
            return outPath;
        }

        /// <summary>设输出位置与 1000 X 500 分辨率后点击开始生成</summary>
        private void Start(string outPath)
        {
            Assert.True(window.Loaded().WaitUntil(() => Find<Button>("buttonStart").Enabled));
            window.Loaded().Invoke(() =>
            {
                Find<TextBox>("textBoxOutPath").Text = outPath;
                ComboBox resolution = Find<ComboBox>("cmbResolution");
                // Picks the last resolution entry, which the generation test expects to give a
                // width of 1000.
                return resolution.SelectedIndex = resolution.Items.Count - 1;
            });
            Click("buttonStart");
        }

        [Fact]
        public void BrowseLoadsSevenCamerasSyncedByTheirSound()
        {
            FormDriver driver = window.Loaded();
            Assert.Equal("2", driver.Invoke(() => Find<Label>("labelAllCount").Text));
            decimal[] starts = driver.Invoke(() => Enumerable.Range(1, 7).Select(k => Find<NumericUpDown>("numericUpDownVideo" + k).Value).ToArray());
            // Sound sync must give start frames in camera order, with camera 7 at least 15 frames
            // after camera 1.
            Assert.Equal(starts.OrderBy(s => s), starts);
            Assert.True(starts[6] - starts[0] >= 15, string.Join(",", starts));
        }

        [Fact]
        public void NextSectionLoadsTheSecondSection()
        {
            FormDriver driver = window.Loaded();
            Click("buttonNext");
            // Waiting for index 2 with no preview shows the reload has begun, so WaitLoaded cannot
            // pass on section 1's state.
            Assert.True(driver.WaitUntil(() => Find<TextBox>("textBoxIndex").Text == "2" && Preview(driver) == null));
            WaitLoaded(driver);
        }

        [Fact]
        public void AdjustingCameraSevenAndResettingTheSync()
        {
            FormDriver driver = window.Loaded();
            NumericUpDown start7 = Find<NumericUpDown>("numericUpDownVideo7");
            decimal synced = driver.Invoke(() => start7.Value);
            Image before = driver.Invoke(() => Find<PictureBox>("pictureBox8").Image);
            // Five frames before the synced start; applying it must change camera 7's thumbnail in
            // pictureBox8.
            driver.Invoke(() => start7.Value = synced - 5);
            Click("buttonVideo7");
            Assert.True(driver.WaitUntil(() => Find<PictureBox>("pictureBox8").Image != before));
            WaitLoaded(driver);

            Image preview = driver.Invoke(() => Preview(driver));
            Click("buttonSync");
            // Sync must bring camera 7 back to the value the sound gave at load and re-stitch the
            // preview.
            Assert.True(driver.WaitUntil(() => start7.Value == synced && Preview(driver) != null && Preview(driver) != preview, 90000));
        }

        [Fact]
        public void PreviewFrameAndRangeOfAtLeastThirtyFrames()
        {
            FormDriver driver = window.Loaded();
            TrackBar preview = Find<TrackBar>("trackBarPreview");
            Image before = driver.Invoke(() => Find<PictureBox>("pictureBox1").Image);
            driver.Invoke(() =>
            {
                // Near the end of the section; OnMouseUp is called directly because this lambda
                // already runs on the form's thread.
                preview.Value = preview.Maximum - 5;
                typeof(Control).GetMethod("OnMouseUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(preview, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
                return 0;
            });
            Assert.True(driver.WaitUntil(() => Find<PictureBox>("pictureBox1").Image != before && preview.Enabled && Preview(driver) != null, 90000));

            TrackBar end = Find<TrackBar>("trackBarEnd");
            // Setting the end to 10 must come back as 30, the minimum range; the end is then put
            // back at its maximum for later tests on the shared window.
            Assert.Equal(30, driver.Invoke(() => { end.Value = 10; return end.Value; }));
            driver.Invoke(() => end.Value = end.Maximum);
        }

        [Fact]
        public void EachStitchModeRestitchesThePreview()
        {
            FormDriver driver = window.Loaded();
            // 高速拼接的预览图路径相对于当前目录：程序在自己的目录中运行
            string current = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Application.StartupPath;
            try
            {
                // Mode 0 runs last, leaving the shared window in mode 0.
                foreach (int mode in new[] { 1, 2, 0 })
                {
                    Image before = driver.Invoke(() => Preview(driver));
                    driver.Post(() => Find<ComboBox>("comboBoxModel").SelectedIndex = mode);
                    Assert.True(driver.WaitUntil(() => Preview(driver) != null && Preview(driver) != before, 90000), mode + string.Join("|", driver.Messages));
                    // Mode 2 offers four resolutions, the other modes seven.
                    Assert.True(driver.Invoke(() => Find<ComboBox>("cmbResolution").Items.Count) == (mode == 2 ? 4 : 7), string.Join("|", driver.Messages));
                }
            }
            finally
            {
                Environment.CurrentDirectory = current;
            }
        }

        [Fact]
        public void TemplateAdjustAndGroundFillRestitchThePreview()
        {
            FormDriver driver = window.Loaded();
            string patch = Path.Combine(window.Rig.Root, "patch.png");
            // A 200 by 200 test pattern from ffmpeg's lavfi source serves as the ground patch.
            MediaFixture.Run("ffmpeg", "-nostdin -v error -y -f lavfi -i testsrc=size=200x200 -frames:v 1 \"" + patch + "\"");
            Form dialogForm = null;
            driver.OnDialog = dialog =>
            {
                // The adjust and fill dialogs are only recorded; any other dialog is taken to be
                // the file picker opened from the fill dialog.
                if (dialog is FormTempAdjust || dialog is FillForm)
                {
                    dialogForm = dialog;
                }
                else
                {
                    // 选择补地图片的文件对话框
                    dialog.Controls.Cast<Control>().OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = patch;
                    ((IButtonControl)dialog.AcceptButton).PerformClick();
                }
            };
            PictureControl chart = Find<PictureControl>("pictureBoxEffectChart");
            Image before = driver.Invoke(() => chart.Image);
            Click("btnTempAdjust");
            // The adjust dialog is ready once its preview picture is loaded.
            Assert.True(driver.WaitUntil(() => dialogForm != null && Find<PictureBox>(dialogForm, "picboxPreview").Image != null, 90000));
            driver.Invoke(() =>
            {
                // Ticking checkBox1 and applying must re-stitch and leave Project.pts with IsStart
                // set.
                Find<CheckBox>(dialogForm, "checkBox1").Checked = true;
                Find<Button>(dialogForm, "btnApply").PerformClick();
                return 0;
            });
            Assert.True(driver.WaitUntil(() => Preview(driver) != null && chart.Image != before, 90000), string.Join("|", driver.Messages));
            Assert.True(TempOperation.LoadTempInfo(Path.Combine(Application.StartupPath, "Temp", "Project.pts")).IsStart);

            // The first pass (null) picks the patch through picboxFillImg and applies, showing
            // ProjectFill.jpg; the second presses btnClear on the reopened dialog and applies,
            // showing Project.jpg.
            foreach (string button in new[] { null, "btnClear" })
            {
                dialogForm = null;
                Click("btnFill");
                // In the second pass the dialog must first show the patch from the first pass
                // before it is cleared.
                Assert.True(driver.WaitUntil(() => dialogForm != null && (button == null || Find<PictureBox>(dialogForm, "picboxFill").Image != null)));
                // OnClick is protected, so the picture box or button is clicked by reflection;
                // posted because the picture box opens a modal file dialog.
                driver.Post(() => typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(button == null ? Find<Control>(dialogForm, "picboxFillImg") : Find<Control>(dialogForm, button), new object[] { EventArgs.Empty }));
                // The fill picture is present after picking and empty after clearing.
                Assert.True(driver.WaitUntil(() => (Find<PictureBox>(dialogForm, "picboxFill").Image != null) == (button == null)));
                driver.Invoke(() =>
                {
                    Find<Button>(dialogForm, "btnApply").PerformClick();
                    return 0;
                });
                // Built with backslashes to match the exact path the chart reports.
                string shown = Application.StartupPath + (button == null ? "\\Temp\\ProjectFill.jpg" : "\\Temp\\Project.jpg");
                Assert.True(driver.WaitUntil(() => chart.ImagePath == shown && Preview(driver) != null, 90000), string.Join("|", driver.Messages));
            }
        }

        [Fact]
        public void SectionTemplatesAreCopiedPerPreviewFrame()
        {
            FormDriver driver = window.Loaded();
            string templates = Path.Combine(Application.StartupPath, "Temp", "templates");
            driver.Invoke(() => Find<TrackBar>("trackBarPreview").Value = 0);
            // Each press copies the template for the current preview frame into Temp\templates;
            // frame 0 is expected as Project_1.pts, the other under the slider value itself.
            Click("buttonUseTemp");
            int frame = driver.Invoke(() => Find<TrackBar>("trackBarPreview").Value = Find<TrackBar>("trackBarPreview").Maximum - 1);
            Click("buttonUseTemp");
            Assert.True(driver.WaitUntil(() => TempInfo.tempList.Count == 2));
            Assert.True(File.Exists(Path.Combine(templates, "Project_1.pts")));
            Assert.True(File.Exists(Path.Combine(templates, "Project_" + frame + ".pts")));
        }

        [Fact]
        public void StartWritesThePanoramaVideoOfSevenCameras()
        {
            FormDriver driver = window.Loaded();
            string outPath = NewOutPath();
            // Cleared so section templates left by other tests on the shared window do not enter
            // this run.
            TempInfo.tempList.Clear();
            // 额定码率而码率框为空：提示后界面可再次生成，运行未记下
            int messages = driver.Messages.Count;
            // Code mode 1 with an empty bit rate must be refused with a single message, keep the
            // run record at "0" and re-enable Start.
            driver.Invoke(() => Find<ComboBox>("cmbCode").SelectedIndex = 1);
            driver.Invoke(() => Find<ComboBox>("cmbBitRate").Text = "");
            Start(outPath);
            Assert.True(driver.WaitUntil(() => driver.Messages.Count > messages && Find<Button>("buttonStart").Enabled), string.Join("|", driver.Messages));
            Assert.Equal(new[] { "请输入码率" }, driver.Messages.Skip(messages));
            Assert.Equal("0", RunProRecordIni.IsRun);
            driver.Invoke(() => Find<ComboBox>("cmbBitRate").Text = "24000");
            driver.Invoke(() => Find<ComboBox>("cmbCode").SelectedIndex = 0);
            // With a bit rate given and code mode 0, this start must generate.
            Start(outPath);
            string video = Path.Combine(outPath, "PanoramaVideo", "video.mp4");
            // Generation is over once the file exists and the Start button shows its idle text
            // again.
            Assert.True(driver.WaitUntil(() => File.Exists(video) && Find<Button>("buttonStart").Text == "开始生成", 240000), string.Join("|", driver.Messages));
            Assert.Equal("0", RunProRecordIni.IsRun);
            // The output is 1000 pixels wide, from the last resolution entry, and keeps an audio
            // stream.
            Assert.Equal("1000", MediaFixture.Probe(video, "stream=width"));
            Assert.Equal("audio", MediaFixture.Probe(video, "stream=codec_type", "a:0"));
        }

        [Fact]
        public void StopThenContinueFromTheRecordAndShutDown()
        {
            FormDriver driver = window.Loaded();
            string outPath = NewOutPath();
            TempInfo.tempList.Clear();
            Start(outPath);
            // Stop is clicked only once the run record says running and Stop is enabled.
            Assert.True(driver.WaitUntil(() => RunProRecordIni.IsRun == "1" && Find<Button>("buttonStop").Enabled),
                RunProRecordIni.IsRun + driver.Invoke(() => Find<Button>("buttonStart").Text) + string.Join("|", driver.Messages));
            Click("buttonStop");
            Assert.True(driver.WaitUntil(() => Find<Button>("buttonStart").Text == "开始生成" && Find<Button>("buttonStart").Enabled),
                driver.Invoke(() => Find<Button>("buttonStart").Text + Find<Button>("buttonStart").Enabled) + string.Join("|", driver.Messages));
            Assert.Equal("0", RunProRecordIni.IsRun);

            // 生成中程序被中断：记录仍为运行中
            RunProRecordIni.IsRun = "1";
            // Closing the window here keeps the record set to running; the templates folder is
            // deleted so the resumed run finds no leftover section templates.
            window.Close();
            string templates = Path.Combine(Application.StartupPath, "Temp", "templates");
            if (Directory.Exists(templates))
            {
                Directory.Delete(templates, true);
            }
            // A shutdown script in a private bin, placed first on PATH, records its arguments
            // instead of shutting the machine down; the ":" separator and /bin/sh script assume a
            // Unix-like host.
            string bin = Path.Combine(window.Rig.Root, "bin");
            Directory.CreateDirectory(bin);
            File.WriteAllText(Path.Combine(bin, "shutdown"), "#!/bin/sh\necho \"$@\" > \"" + Path.Combine(bin, "shutdown.log") + "\"\n");
            MediaFixture.Run("chmod", "+x \"" + Path.Combine(bin, "shutdown") + "\"");
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                // DialogResult.Yes answers the resume question the new window asks at start.
                using (FormDriver resumed = new FormDriver(() => new FormVideoProMain(), DialogResult.Yes))
                {
                    Assert.True(resumed.WaitUntil(() => Find<Button>(resumed.Form, "buttonStart").Text == "继续生成", 120000));
                    WaitLoaded(resumed);
                    // Yes again, for the exit confirmation shown once generation ends with
                    // shutdown ticked.
                    resumed.Answer(DialogResult.Yes);
                    resumed.Post(() => Find<CheckBox>(resumed.Form, "chbShutdown").Checked = true);
                    resumed.Post(() => Find<Button>(resumed.Form, "buttonStart").PerformClick());
                    // With shutdown ticked, the window's process must exit when the run finishes.
                    Assert.True(resumed.WaitExit(240000), string.Join("|", resumed.Messages));
                    Assert.Equal(new[] { "系统检测到未拼接完成的视频是否继续拼合?", "确认退出程序吗?" }, resumed.Messages);
                }
            }
            finally
            {
                // Restores PATH even when the test fails.
                Environment.SetEnvironmentVariable("PATH", path);
            }
            Assert.True(File.Exists(Path.Combine(outPath, "PanoramaVideo", "video.mp4")));
            // The stub logged the shutdown arguments the window passed.
            Assert.Equal("-s -t 0", File.ReadAllText(Path.Combine(bin, "shutdown.log")).Trim());
        }

        [Fact]
        public void AFailedCameraTrimsTheSectionToItsFewestClips()
        {
            // Frees the shared window so this test runs on its own rig.
            window.Close();
            using (RigData rig = new RigData(cameras: 7, sections: 2, seconds: 2))
            using (FormDriver driver = new FormDriver(() => new FormVideoProMain()))
            {
                // 第7台相机记为失败：第1段它只有一个视频，其余相机各有三个；第2段它的卡上没有，该段不能拼合
                File.WriteAllLines(Path.Combine(rig.InfoPath, "info.txt"), new[] { "1,V,1,1,1,1,1,1,0", "2,V,1,1,1,1,1,1,0" });
                Directory.Delete(Path.Combine(rig.CameraPaths[6], "VIDEO", "0002"), true);
                // Cameras 1 to 6 get two extra copies in section 1, three clips each against
                // camera 7's one.
                for (int k = 1; k <= 6; k++)
                {
                    string dir = Path.Combine(rig.CameraPaths[k - 1], "VIDEO", "0001");
                    File.Copy(Path.Combine(dir, "clip.mp4"), Path.Combine(dir, "clip2.mp4"));
                    File.Copy(Path.Combine(dir, "clip.mp4"), Path.Combine(dir, "clip3.mp4"));
                }
                Browse(driver, rig);
                // Only one of the two sections is counted.
                Assert.Equal("1", driver.Invoke(() => Find<Label>(driver.Form, "labelAllCount").Text));
            }
        }

        [Fact]
        public void ATepcse3RigBrowsedByHandLoads()
        {
            window.Close();
            using (RigData rig = new RigData(cameras: 7, sections: 1, seconds: 2))
            using (FormDriver driver = new FormDriver(() => new FormVideoProMain()))
            {
                // 未勾选自动检测：与六相机窗口一样不走便携设备，按信息盘的记录取各相机卡的视频
                string version = Path.Combine(rig.InfoPath, "CameraVersion.txt");
                // Replaces only the first line of CameraVersion.txt; ToArray reads the file before
                // it is overwritten.
                File.WriteAllLines(version, new[] { "TEPCSE3-0007" }.Concat(File.ReadLines(version).Skip(1)).ToArray());
                Browse(driver, rig);
                Assert.Equal("1", driver.Invoke(() => Find<Label>(driver.Form, "labelAllCount").Text));
            }
        }

        [Fact]
        public void TheRangeEndsAtTheShortestCamerasClip()
        {
            window.Close();
            using (RigData rig = new RigData(cameras: 7, sections: 1))
            using (FormDriver driver = new FormDriver(() => new FormVideoProMain()))
            {
                // 第3台相机的视频只有 2 秒，其余 3 秒
                string clip = Path.Combine(rig.CameraPaths[2], "VIDEO", "0001", "clip.mp4"), cut = Path.Combine(rig.Root, "cut.mp4");
                // -t 2 with stream copy keeps the first two seconds without re-encoding, and the
                // cut replaces camera 3's clip.
                MediaFixture.Run("ffmpeg", string.Format("-nostdin -v error -y -i \"{0}\" -t 2 -c copy \"{1}\"", clip, cut));
                File.Copy(cut, clip, true);
                Browse(driver, rig);
                int[] counts = driver.Invoke(() => new[] { "textBoxVideo3", "textBoxVideo1" }.Select(t => Convert.ToInt32(Find<TextBox>(driver.Form, t).Text)).ToArray());
                Assert.True(counts[0] < counts[1]);
                // The end slider's maximum and value both equal camera 3's frame count, the
                // shortest clip.
                Assert.Equal(new[] { counts[0], counts[0] }, driver.Invoke(() => new[] { Find<TrackBar>(driver.Form, "trackBarEnd").Maximum, Find<TrackBar>(driver.Form, "trackBarEnd").Value }));
            }
        }

        private static void Set(Form form, string field, object value)
        {
            // Sets a private field on the form before it is shown; a wrong name throws because
            // GetField returns null.
            typeof(FormVideoProMain).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, value);
        }

        /// <summary>
        /// Entry 0 goes into the sn field; entries 1 to 7 become the values for keys sd1 to sd7 in
        /// OpenOnDevices.
        /// </summary>
        private static readonly string[] DeviceVersion = new[] { "TE-SE-3-0001" }.Concat(Enumerable.Range(1, 7).Select(k => "SD" + k + ",0")).ToArray();

        /// <summary>打开相机在便携设备（SYRORIX_WPD_ROOT 下的设备目录）上的窗体：信息盘只能从可移动盘列表中找到，按找到时的样子记下它</summary>
        private static FormDriver OpenOnDevices(RigData rig)
        {
            return new FormDriver(() =>
            {
                FormVideoProMain form = new FormVideoProMain();
                // The info path is stored with a trailing backslash.
                Set(form, "infoPath", rig.InfoPath + "\\");
                Set(form, "sn", DeviceVersion[0]);
                Set(form, "sdHashTable", new Hashtable(Enumerable.Range(1, 7).ToDictionary(k => "sd" + k, k => DeviceVersion[k])));
                return form;
            });
        }

        [Fact]
        public void AutoDetectionLoadsTheSevenDeviceCameras()
        {
            window.Close();
            using (RigData rig = new RigData(cameras: 7, sections: 1, seconds: 2))
            {
                rig.MoveClipsToDevices(DeviceVersion);
                try
                {
                    using (FormDriver driver = OpenOnDevices(rig))
                    {
                        WaitLoaded(driver);
                        Assert.Equal("1", driver.Invoke(() => Find<Label>(driver.Form, "labelAllCount").Text));
                        // Camera 7's clip is expected to be copied from its device to Temp\7.mp4.
                        Assert.True(File.Exists(Path.Combine(Application.StartupPath, "Temp", "7.mp4")));
                    }
                }
                finally
                {
                    // Cleared even on failure so later tests do not look for devices.
                    Environment.SetEnvironmentVariable("SYRORIX_WPD_ROOT", null);
                }
            }
        }

        [Fact]
        public void ADeviceCameraWithoutTheSectionsClipIsReportedWithoutFreezingTheWindow()
        {
            window.Close();
            using (RigData rig = new RigData(cameras: 7, sections: 1, seconds: 2))
            {
                rig.MoveClipsToDevices(DeviceVersion);
                // Removes the only clip on camera 7's device.
                File.Delete(Path.Combine(rig.Root, "devices", "usb-SD7-0001", "DCIM", "V001.mp4"));
                try
                {
                    using (FormDriver driver = OpenOnDevices(rig))
                    {
                        // 相机7没有这一段：复制不会完成，界面线程不能一直等下去
                        Assert.True(System.Threading.Tasks.Task.Run(() => driver.WaitUntil(() => driver.Messages.Count > 0, 90000)).Wait(100000), "界面线程无响应");
                        Assert.Equal(new[] { "未能找视频文件,请检查相机型号是否正确" }, driver.Messages);
                    }
                }
                finally
                {
                    Environment.SetEnvironmentVariable("SYRORIX_WPD_ROOT", null);
                }
            }
        }

        [Fact]
        public void AutoDetectedCamerasShowClearDataThatDeletesTheVideos()
        {
            window.Close();
            using (RigData rig = new RigData(cameras: 7, sections: 1, seconds: 2))
            using (FormDriver driver = new FormDriver(() =>
            {
                // 相机盘与信息盘只能从可移动盘列表中找到：按找到时的样子记下它们
                FormVideoProMain form = new FormVideoProMain();
                Set(form, "infoPath", rig.InfoPath + "\\");
                // sn is taken from the first line of the rig's CameraVersion.txt.
                Set(form, "sn", File.ReadLines(Path.Combine(rig.InfoPath, "CameraVersion.txt")).First());
                for (int k = 1; k <= 7; k++)
                {
                    // Camera folders are set directly, as if they had been found among the
                    // removable disks.
                    Set(form, "videoPath" + k, rig.CameraPaths[k - 1]);
                }
                return form;
            }))
            {
                Assert.True(driver.WaitUntil(() => Find<Button>(driver.Form, "buttonDelete").Visible && Find<Button>(driver.Form, "buttonStart").Enabled, 120000), string.Join("|", driver.Messages));
                // The delete options dialog is answered with btnDelVideo, queued so it runs after
                // the handler returns.
                driver.OnDialog = dialog => { if (dialog is DeleteOptionForm) dialog.BeginInvoke((Action)(() => Find<Button>(dialog, "btnDelVideo").PerformClick())); };
                driver.Post(() => Find<Button>(driver.Form, "buttonDelete").PerformClick());
                Assert.True(driver.WaitUntil(() => driver.Messages.Contains("清空相机数据成功！")), string.Join("|", driver.Messages));
                // Every card must be left with only its MISC folder.
                Assert.All(rig.CameraPaths, card => Assert.Equal(new[] { "MISC" }, Directory.GetDirectories(card).Select(Path.GetFileName)));
            }
        }
    }
}
