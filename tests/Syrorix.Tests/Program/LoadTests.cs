/*
 * Drives the six-camera main window (FormVideoMain) and its browse dialog through FormDriver.
 * Clicks and value changes are posted onto the form's thread, and WaitUntil polls until
 * thumbnails, the stitched preview or message boxes appear. Most tests build a RigData set, load
 * it with LoadRig, and then inspect the visible controls. They also read, through reflection, the
 * private stitchOper/videoList state that holds one VideoOperation per camera. Image checks
 * extract a reference frame of camera 2 with ffmpeg and compare it with the window's temp
 * thumbnail through Difference. The StartupPath collection keeps these tests from running in
 * parallel with ProTests, which uses the same Temp folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Syrorix.Video;
using Syrorix.Video.Base;
using Syrorix.Tests.Base.Media;
using Syrorix.Video.Base.IO;
using Syrorix.Video.DataEntity;
using Xunit;

namespace Syrorix.Tests.Program
{
    /// <summary>
    /// 六相机窗口：视频浏览选择数据、分段、同步、范围与预览、模板与拼合方式
    /// </summary>
    [Collection("StartupPath")]
    public class LoadTests
    {
        /// <summary>
        /// Temp folder beside the program, where the window writes its preview thumbnails and
        /// Project.pts; the tests read those files back from here.
        /// </summary>
        private static readonly string Temp = Path.Combine(Application.StartupPath, "Temp");

        /// <summary>
        /// xUnit constructs this class anew for every test, so the run record is reset to not
        /// running before each window opens; in ProTests a record left at "1" is what triggers the
        /// resume prompt.
        /// </summary>
        public LoadTests()
        {
            RunRecordIni.IsRun = "0";
            RunRecordIni.IsDel = "0";
        }

        [Fact]
        public void BrowseLoadsTheFirstSectionWithThumbnailsFrameCountsSoundSyncAndPreview()
        {
            using (RigData rig = new RigData())
            using (FormDriver driver = new FormDriver(() => new FormVideoMain()))
            {
                LoadRig(driver, rig);
                // labelAllCount is the section count; the default RigData gives two sections, and
                // 80 is the expected frame count of camera 1's clip.
                Assert.Equal("2", driver.Invoke(() => Find<Label>(driver, "labelAllCount").Text));
                Assert.Equal("80", driver.Invoke(() => Find<TextBox>(driver, "textBoxVideo1").Text));
                // Start frames found by the sound sync rise by three per camera, from 20 for
                // camera 1 to 35 for camera 6.
                Assert.Equal(new decimal[] { 20, 23, 26, 29, 32, 35 }, StartFrames(driver));
                Assert.Equal(new[] { "标准模板", "分段模版" }, driver.Invoke(() => Find<ComboBox>(driver, "comboboxTemplate").Items
                    .Cast<PanoramaTemplate>().Select(t => t.PanoramaTemplateName).ToArray()));
                // The first VideoOperation must hold exactly one clip, camera 1's section 1 file;
                // Single also fails if the section picked up extra clips.
                Assert.Equal(Clip(rig, 1, 1), Videos(driver)[0].videoEntity.list.Single());
            }
        }

        [Fact]
        public void BrowseDialogRefusesAnIncompleteFolderSet()
        {
            using (RigData rig = new RigData(sections: 1, seconds: 1))
            using (FormDriver driver = new FormDriver(() => new FormVideoMain()))
            {
                // 信息目录：无 Info.txt（相机目录）、仅 Info.txt、缺 VideoTemplate\MinTemplate
                string onlyInfo = Path.Combine(rig.Root, "onlyInfo"), noTemplate = Path.Combine(rig.Root, "noTemplate");
                Directory.CreateDirectory(onlyInfo);
                Directory.CreateDirectory(noTemplate);
                // Both folders get an Info.txt line, but only noTemplate also gets
                // CameraVersion.txt, so each folder lacks one piece fewer than the one before it.
                File.WriteAllText(Path.Combine(onlyInfo, "Info.txt"), "1,V,1,1,1,1,1,1");
                File.WriteAllText(Path.Combine(noTemplate, "Info.txt"), "1,V,1,1,1,1,1,1");
                File.Copy(Path.Combine(rig.InfoPath, "CameraVersion.txt"), Path.Combine(noTemplate, "CameraVersion.txt"));
                Form browse = null;
                // Only captures the browse dialog when the click opens it, so the dialog stays
                // open for the four attempts below.
                driver.OnDialog = dialog => browse = dialog;
                driver.Post(() =>
                {
                    Find<CheckBox>(driver, "checkBoxVideo").Checked = false;
                    Find<Button>(driver, "buttonVideo").PerformClick();
                });
                Assert.True(driver.WaitUntil(() => browse != null));
                // Attempt 0 has a valid info folder but an empty sixth camera path. Attempts 1 to
                // 3 give all six paths but an info folder lacking Info.txt (a camera folder),
                // CameraVersion.txt, or the template folder, in the order of the expected
                // messages.
                string[] infoPaths = { rig.InfoPath, rig.CameraPaths[0], onlyInfo, noTemplate };
                for (int i = 0; i < infoPaths.Length; i++)
                {
                    // Copied per iteration because the posted lambda runs later on the form's
                    // thread, after the loop variable may have moved on.
                    int n = i;
                    driver.Post(() =>
                    {
                        Fill(browse, rig);
                        Find<TextBox>(browse, "photoPathText6").Text = n == 0 ? "" : rig.CameraPaths[5];
                        Find<TextBox>(browse, "photoInfoPathText").Text = infoPaths[n];
                        Find<Button>(browse, "uploadBtn").PerformClick();
                    });
                    // Waiting for exactly n + 1 messages makes each attempt's rejection land
                    // before the next attempt is posted.
                    Assert.True(driver.WaitUntil(() => driver.Messages.Count == n + 1));
                }
                Assert.Equal(new[] { "请选择六组全景视频路径!", "选择的全景信息路径不存在全景信息文件!", "选择的全景信息路径不存在相机信息文件!",
                    "选择的全景信息路径不存在模板信息!" }, driver.Messages);
                driver.Post(() => Find<Button>(browse, "cancelBtn").PerformClick());
                Assert.True(driver.WaitUntil(() => !browse.Visible));
                // Cancelling after only rejected attempts must leave the window with no sections
                // loaded.
                Assert.Equal("0", driver.Invoke(() => Find<Label>(driver, "labelAllCount").Text));
            }
        }

        [Fact]
        public void DefaultFoldersAreKeptInSettingIniAndFillTheDialogUntilCleared()
        {
            using (RigData rig = new RigData(sections: 1, seconds: 1))
            {
                // ClientMainForm is opened as the main form here, so its set and clear buttons
                // write SettingIni directly.
                using (FormDriver driver = new FormDriver(() => new ClientMainForm()))
                {
                    driver.Post(() => Fill(driver.Form, rig));
                    driver.Post(() => Find<Button>(driver, "btnSetPath").PerformClick());
                    Assert.True(driver.WaitUntil(() => driver.Messages.Count == 1));
                    Assert.Equal("设置成功!", driver.Messages[0]);
                }
                // Checked after the first window is disposed, so the value comes from SettingIni
                // itself and not from the form.
                Assert.Equal(rig.CameraPaths[5], SettingIni.Path6);
                // A fresh window must refill its boxes from what the previous one saved.
                using (FormDriver driver = new FormDriver(() => new ClientMainForm()))
                {
                    Assert.Equal(rig.InfoPath, driver.Invoke(() => Find<TextBox>(driver, "photoInfoPathText").Text));
                    Assert.Equal(rig.CameraPaths[2], driver.Invoke(() => Find<TextBox>(driver, "photoPathText3").Text));
                    driver.Post(() => Find<Button>(driver, "btnClearPath").PerformClick());
                    Assert.True(driver.WaitUntil(() => driver.Messages.Count == 1));
                    Assert.Equal("", driver.Invoke(() => Find<TextBox>(driver, "photoPathText1").Text));
                }
                // Clearing must also empty the stored paths, not only the text boxes.
                Assert.Equal("", SettingIni.InfoPath);
                Assert.Equal("", SettingIni.Path1);
            }
        }

        [Fact]
        public void SectionButtonsLoadThatSectionAndRefuseOutOfRange()
        {
            using (RigData rig = new RigData())
            using (FormDriver driver = new FormDriver(() => new FormVideoMain()))
            {
                LoadRig(driver, rig);
                // From section 1 of 2, Next loads section 2; the index box and camera 6's clip
                // confirm which section is shown, and the sound sync yields the same start frames
                // as in section 1.
                Click(driver, "buttonNext");
                WaitLoaded(driver);
                Assert.Equal("2", driver.Invoke(() => Find<TextBox>(driver, "textBoxIndex").Text));
                Assert.Equal(Clip(rig, 6, 2), Videos(driver)[5].videoEntity.list.Single());
                Assert.Equal(new decimal[] { 20, 23, 26, 29, 32, 35 }, StartFrames(driver));

                // Now at the last section, Next is refused with a message; then index 3, beyond
                // the two sections, is refused by Go.
                Click(driver, "buttonNext");
                Assert.True(driver.WaitUntil(() => driver.Messages.Count == 1));
                driver.Invoke(() => Find<TextBox>(driver, "textBoxIndex").Text = "3");
                Click(driver, "buttonGo");
                Assert.True(driver.WaitUntil(() => driver.Messages.Count == 2), string.Join("|", driver.Messages));
                Assert.Equal(new[] { "已经是最后一段视频了！", "请输入正确的范围！" }, driver.Messages);

                // Go accepts an in-range index and reloads section 1 from its own clips.
                driver.Invoke(() => Find<TextBox>(driver, "textBoxIndex").Text = "1");
                Click(driver, "buttonGo");
                WaitLoaded(driver);
                Assert.Equal(Clip(rig, 1, 1), Videos(driver)[0].videoEntity.list.Single());
            }
        }

        [Fact]
        public void ACameraFailedInAnEarlierSectionLeavesTheOtherCamerasSectionsInPlace()
        {
            using (RigData rig = new RigData(sections: 3, seconds: 2))
            using (FormDriver driver = new FormDriver(() => new FormVideoMain()))
            {
                // 第2段相机2失败、第3段相机3失败：卡上没有该段
                File.WriteAllLines(Path.Combine(rig.InfoPath, "info.txt"), new[] { "1,V,1,1,1,1,1,1", "2,V,1,0,1,1,1,1", "3,V,1,1,0,1,1,1" });
                // Each failed camera also loses its section folder on its card, matching the info
                // lines written above.
                Directory.Delete(Path.Combine(rig.CameraPaths[1], "VIDEO", "0002"), true);
                Directory.Delete(Path.Combine(rig.CameraPaths[2], "VIDEO", "0003"), true);
                LoadRig(driver, rig);
                // Only two of the three sections are counted as loadable.
                Assert.Equal("2", driver.Invoke(() => Find<Label>(driver, "labelAllCount").Text));
                Click(driver, "buttonNext");
                WaitLoaded(driver);
                // After Next, camera 3 still plays its own section 2 clip, so camera 2's missing
                // folder has not shifted the other cameras' sections.
                Assert.Equal(Clip(rig, 3, 2), Videos(driver)[2].videoEntity.list.Single());
            }
        }

        [Fact]
        public void ATepcse3RigBrowsedByHandLoadsItsSections()
        {
            using (RigData rig = new RigData(seconds: 2))
            using (FormDriver driver = new FormDriver(() => new FormVideoMain()))
            {
                // 未勾选自动检测：不走便携设备，按信息盘的记录取各相机卡的视频
                string version = Path.Combine(rig.InfoPath, "CameraVersion.txt");
                // Replaces only the first line of CameraVersion.txt and keeps the rest; ToArray
                // reads the whole file before WriteAllLines overwrites it.
                File.WriteAllLines(version, new[] { "TEPCSE3-0006" }.Concat(File.ReadLines(version).Skip(1)).ToArray());
                LoadRig(driver, rig);
                Assert.Equal("2", driver.Invoke(() => Find<Label>(driver, "labelAllCount").Text));
                // Both sections must load without any message box.
                Assert.Empty(driver.Messages);
            }
        }

        [Fact]
        public void AfterTheNextSectionThePreviewUsesThatSectionsSmallestSyncFrame()
        {
            using (RigData rig = new RigData())
            using (FormDriver driver = new FormDriver(() => new FormVideoMain()))
            {
                LoadRig(driver, rig);
                // 第1段相机1的起始帧调为 5（该段最小同步帧 5）；第2段由声音同步，最小同步帧 20
                Image old = Preview(driver);
                // Sets camera 1's start frame to 5 and applies it, which re-stitches the preview
                // of section 1.
                driver.Invoke(() => Find<NumericUpDown>(driver, "numericUpDownVideo1").Value = 5);
                Click(driver, "buttonVideo1");
                // The wait relies on the preview getting a different Image instance than the one
                // captured before the click.
                Assert.True(driver.WaitUntil(() => Preview(driver) != null && Preview(driver) != old));
                Click(driver, "buttonNext");
                WaitLoaded(driver);

                TrackBar preview = null;
                old = Preview(driver);
                // Invoke takes a function, hence the returned assignment; the tests then raise
                // MouseUp, as a user releasing the slider would.
                driver.Invoke(() => (preview = Find<TrackBar>(driver, "trackBarPreview")).Value = 50);
                MouseUp(driver, preview);
                // Also waits for the slider to be enabled again before the thumbnail file is read.
                Assert.True(driver.WaitUntil(() => Preview(driver) != null && Preview(driver) != old && preview.Enabled));
                // 预览帧 50 + 相机2同步帧 23 − 最小同步帧 20 = 第53帧（沿用第1段的 5 则为第68帧）
                byte[] thumbnail = File.ReadAllBytes(Path.Combine(Temp, "2.~!@#$.jpg"));
                // The temp thumbnail must be closer to camera 2's frame 53 than to frame 68,
                // showing the offset was recomputed from section 2's sync frames.
                Assert.True(Difference(thumbnail, Frame(rig, 53)) < Difference(thumbnail, Frame(rig, 68)));
            }
        }

        [Fact]
        public void AdjustRereadsOneCameraAtItsStartFrameAndResetSyncFindsItFromTheSound()
        {
            using (RigData rig = new RigData(sections: 1))
            using (FormDriver driver = new FormDriver(() => new FormVideoMain()))
            {
                LoadRig(driver, rig);
                Image thumbnail = driver.Invoke(() => Find<PictureBox>(driver, "pictureBox2").Image);
                Image preview = Preview(driver);
                // Moves camera 2 to frame 50 and applies only that camera; its thumbnail and the
                // stitched preview must both change.
                driver.Invoke(() => Find<NumericUpDown>(driver, "numericUpDownVideo2").Value = 50);
                Click(driver, "buttonVideo2");
                Assert.True(driver.WaitUntil(() => Find<PictureBox>(driver, "pictureBox2").Image != thumbnail
                    && Preview(driver) != null && Preview(driver) != preview));
                // videoList[1] is camera 2; its currentFrame now follows the typed start frame.
                Assert.Equal(50, Videos(driver)[1].currentFrame);

                preview = Preview(driver);
                // Sync discards the manual value and finds camera 2's start from the sound again,
                // back to 23.
                Click(driver, "buttonSync");
                Assert.True(driver.WaitUntil(() => Find<NumericUpDown>(driver, "numericUpDownVideo2").Value == 23
                    && Preview(driver) != null && Preview(driver) != preview), string.Join("|", driver.Messages));
                Assert.Equal(23, Videos(driver)[1].currentFrame);
            }
        }

        [Fact]
        public void RangeKeepsThirtyFramesAndPreviewShowsTheChosenFrame()
        {
            using (RigData rig = new RigData(sections: 1, seconds: 4))
            using (FormDriver driver = new FormDriver(() => new FormVideoMain()))
            {
                LoadRig(driver, rig);
                TrackBar start = null, end = null, preview = null;
                driver.Invoke(() =>
                {
                    start = Find<TrackBar>(driver, "trackBarStart");
                    end = Find<TrackBar>(driver, "trackBarEnd");
                    preview = Find<TrackBar>(driver, "trackBarPreview");
                    // End at frame 100 is shown as 00:00:02.
                    return end.Value = 100;
                });
                Assert.Equal("00:00:02", driver.Invoke(() => Find<Label>(driver, "lblEndTime").Text));
                // Start 90 would leave only 10 frames before end 100, so the window pulls it back
                // to 70 and keeps the 30-frame minimum range; frame 70 shows as 00:00:01.
                driver.Invoke(() => start.Value = 90);
                Assert.Equal(70, driver.Invoke(() => start.Value));
                Assert.Equal("00:00:01", driver.Invoke(() => Find<Label>(driver, "lblStarTime").Text));

                Image old = Preview(driver);
                driver.Invoke(() => preview.Value = 80);
                MouseUp(driver, preview);
                Assert.True(driver.WaitUntil(() => Preview(driver) != null && Preview(driver) != old && preview.Enabled));
                Assert.Equal("00:00:01", driver.Invoke(() => Find<Label>(driver, "lblPreviewTime").Text));
                // 预览帧 80 + 相机2同步帧 23 − 最小同步帧 20 = 第83帧
                byte[] thumbnail = File.ReadAllBytes(Path.Combine(Temp, "2.~!@#$.jpg"));
                // Frame 83 must match better than frame 80, showing camera 2 is shifted by its
                // sync frame rather than shown at the raw slider value.
                Assert.True(Difference(thumbnail, Frame(rig, 83)) < Difference(thumbnail, Frame(rig, 80)));
            }
        }

        [Fact]
        public void TemplateListImportAndStitcherChoiceRestitchThePreview()
        {
            // A unique name keeps runs apart; the project declares three input images with yaw
            // 120, 240 and 360.
            string pts = Path.Combine(Path.GetTempPath(), "syrorix-import-" + Guid.NewGuid().ToString("N") + ".pts");
            File.WriteAllText(pts, "# ptGui project file\np w8192 h4096 f2 v360 n\"JPEG q100\"\n" + string.Concat(Enumerable.Range(1, 3)
                .Select(k => "#-imgfile 640 480 \"cam" + k + ".jpg\"\no f0 y" + (k * 120) + " p-10 r0 v120\n")));
            // 高速拼接的预览图写在当前目录的 Temp 下（程序从自身目录启动）
            string current = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Application.StartupPath;
            RunRecordIni.IsRun = "0";
            RunRecordIni.IsDel = "0";
            try
            {
                using (RigData rig = new RigData(sections: 1))
                using (FormDriver driver = new FormDriver(() => new FormVideoMain()))
                {
                    LoadRig(driver, rig);
                    // Selecting the second template, the section template, reveals buttonTemplate,
                    // which imports a template from a file.
                    driver.Invoke(() => Find<ComboBox>(driver, "comboboxTemplate").SelectedIndex = 1);
                    Assert.True(driver.WaitUntil(() => Find<Button>(driver, "buttonTemplate").Visible), "导入模板");
                    // The open-file dialog is filled by typing the path into its editable
                    // file-name combo and pressing Open; BeginInvoke lets this handler return
                    // before the click closes the dialog.
                    driver.OnDialog = dialog =>
                    {
                        ComboBox name = All(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                        name.Text = pts;
                        Button open = All(dialog).OfType<Button>().First(b => b.Text == "Open");
                        dialog.BeginInvoke(new Action(() => open.PerformClick()));
                    };
                    Restitch(driver, () => Find<Button>(driver, "buttonTemplate").PerformClick());
                    // The imported three-image project replaces Temp\Project.pts.
                    Assert.Equal(3, File.ReadAllLines(Path.Combine(Temp, "Project.pts")).Count(l => l.StartsWith("#-imgfile")));

                    // Going back to the standard template restores a six-image project.
                    Restitch(driver, () => Find<ComboBox>(driver, "comboboxTemplate").SelectedIndex = 0);
                    Assert.Equal(6, File.ReadAllLines(Path.Combine(Temp, "Project.pts")).Count(l => l.StartsWith("#-imgfile")));

                    // Stitch mode 2 writes 6pt4.xml, offers four resolutions, disables the code
                    // box and drops the section template from the list.
                    Restitch(driver, () => Find<ComboBox>(driver, "comboBoxModel").SelectedIndex = 2);
                    Assert.True(File.Exists(Path.Combine(Temp, "6pt4.xml")), string.Join("|", driver.Messages));
                    Assert.Equal(4, driver.Invoke(() => Find<ComboBox>(driver, "cmbResolution").Items.Count));
                    Assert.False(driver.Invoke(() => Find<ComboBox>(driver, "cmbCode").Enabled));
                    Assert.Equal(new[] { "标准模板" }, driver.Invoke(() => Find<ComboBox>(driver, "comboboxTemplate").Items
                        .Cast<PanoramaTemplate>().Select(t => t.PanoramaTemplateName).ToArray()));

                    // Mode 1 brings back six resolutions and the code box, and the private
                    // stitchType of stitchOper becomes Self.
                    Restitch(driver, () => Find<ComboBox>(driver, "comboBoxModel").SelectedIndex = 1);
                    Assert.Equal(6, driver.Invoke(() => Find<ComboBox>(driver, "cmbResolution").Items.Count));
                    Assert.True(driver.Invoke(() => Find<ComboBox>(driver, "cmbCode").Enabled));
                    Assert.Equal(StitchType.Self, typeof(StitchVideoOperation).GetField("stitchType", BindingFlags.NonPublic | BindingFlags.Instance)
                        .GetValue(Field(driver, "stitchOper")));
                }
            }
            finally
            {
                // Restores the working directory even when an assertion fails, since other tests
                // run in the same process.
                Environment.CurrentDirectory = current;
                File.Delete(pts);
            }
        }

        #region 辅助

        /// <summary>经“视频浏览”对话框选择相机组数据并确定，等待缩略图与效果图</summary>
        internal static void LoadRig(FormDriver driver, RigData rig)
        {
            // Handles only the browse dialog and ignores other forms; the upload click is queued
            // with BeginInvoke so it runs after this handler returns.
            driver.OnDialog = dialog =>
            {
                if (dialog is ClientMainForm)
                {
                    Fill(dialog, rig);
                    dialog.BeginInvoke(new Action(() => Find<Button>(dialog, "uploadBtn").PerformClick()));
                }
            };
            driver.Post(() =>
            {
                Find<CheckBox>(driver, "checkBoxVideo").Checked = false;
                Find<Button>(driver, "buttonVideo").PerformClick();
            });
            WaitLoaded(driver);
        }

        internal static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants; Single throws when the name matches no control or more
            // than one, so a misspelt name fails at once.
            return (T)parent.Controls.Find(name, true).Single();
        }

        internal static T Find<T>(FormDriver driver, string name) where T : Control
        {
            return Find<T>(driver.Form, name);
        }

        private static IEnumerable<Control> All(Control parent)
        {
            // Depth-first: each control is followed by all of its descendants before its next
            // sibling.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        private static void Fill(Form dialog, RigData rig)
        {
            Find<TextBox>(dialog, "photoInfoPathText").Text = rig.InfoPath;
            // Boxes are numbered 1 to 6 while CameraPaths is zero-based.
            for (int k = 1; k <= 6; k++)
            {
                Find<TextBox>(dialog, "photoPathText" + k).Text = rig.CameraPaths[k - 1];
            }
        }

        /// <summary>等待六个缩略图（提示标签隐藏）与效果图</summary>
        private static void WaitLoaded(FormDriver driver)
        {
            // Loaded means every camera's placeholder label is hidden and its thumbnail set, a
            // preview is present and camera 6's start frame is above zero; the collected messages
            // are reported if the wait times out.
            Assert.True(driver.WaitUntil(() => Enumerable.Range(1, 6).All(k => !Find<Label>(driver, "labelVideo" + k).Visible
                && Find<PictureBox>(driver, "pictureBox" + k).Image != null) && Preview(driver) != null
                && Find<NumericUpDown>(driver, "numericUpDownVideo6").Value > 0, 120000), string.Join("|", driver.Messages));
        }

        private static void Click(FormDriver driver, string button)
        {
            // Posted without waiting, so a message box opened by the click cannot hold up the test
            // thread.
            driver.Post(() => Find<Button>(driver, button).PerformClick());
        }

        /// <summary>执行操作并等待重新拼合的效果图</summary>
        private static void Restitch(FormDriver driver, Action action)
        {
            // Captured before the action is posted, so a preview that finishes quickly is still
            // seen as new.
            Image old = Preview(driver);
            driver.Post(action);
            Assert.True(driver.WaitUntil(() => Preview(driver) != null && Preview(driver) != old), string.Join("|", driver.Messages));
        }

        private static Image Preview(FormDriver driver)
        {
            return driver.Invoke(() => Find<PictureControl>(driver, "pictureBoxEffectChart").Image);
        }

        private static decimal[] StartFrames(FormDriver driver)
        {
            return driver.Invoke(() => Enumerable.Range(1, 6).Select(k => Find<NumericUpDown>(driver, "numericUpDownVideo" + k).Value).ToArray());
        }

        private static string Clip(RigData rig, int camera, int section)
        {
            // Example: camera 6, section 2 gives CameraPaths[5]\VIDEO\0002\clip.mp4.
            return Path.Combine(rig.CameraPaths[camera - 1], "VIDEO", section.ToString("0000"), "clip.mp4");
        }

        private static object Field(FormDriver driver, string name)
        {
            // Reads a private instance field of the form; a wrong name makes GetField return null
            // and the call throw.
            return driver.Form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(driver.Form);
        }

        /// <summary>窗体当前分段的六个视频操作对象</summary>
        private static List<VideoOperation> Videos(FormDriver driver)
        {
            return (List<VideoOperation>)typeof(StitchVideoOperation).GetField("videoList", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(Field(driver, "stitchOper"));
        }

        /// <summary>像用户松开鼠标一样引发 MouseUp</summary>
        private static void MouseUp(FormDriver driver, Control control)
        {
            // OnMouseUp is protected, so it is called by reflection with a left-button single
            // click at 0,0, running the control's MouseUp handlers on the form's thread.
            driver.Post(() => typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) }));
        }

        /// <summary>相机2第n帧（ffmpeg 取出）</summary>
        private static byte[] Frame(RigData rig, int n)
        {
            string frame = Path.Combine(rig.Root, n + ".jpg");
            // select=eq(n,N) keeps only the frame with zero-based index N, with the comma escaped
            // for the filter graph; -y overwrites an earlier extraction of the same frame.
            MediaFixture.Run("ffmpeg", string.Format("-nostdin -v error -y -i \"{0}\" -vf \"select=eq(n\\,{1})\" -frames:v 1 \"{2}\"", Clip(rig, 2, 1), n, frame));
            return File.ReadAllBytes(frame);
        }

        /// <summary>两张同尺寸图片的平均像素差</summary>
        private static double Difference(byte[] a, byte[] b)
        {
            using (Bitmap x = new Bitmap(new MemoryStream(a)))
            using (Bitmap y = new Bitmap(new MemoryStream(b)))
            {
                long diff = 0;
                // Every second column and row is sampled, but the sum is divided by the full pixel
                // count; only the order of results matters, so the scale does not. Two 4 by 4
                // images sample 4 pixels and divide by 16. b must be at least as large as a, or
                // GetPixel throws.
                for (int i = 0; i < x.Width; i += 2)
                {
                    for (int j = 0; j < x.Height; j += 2)
                    {
                        Color p = x.GetPixel(i, j), q = y.GetPixel(i, j);
                        diff += Math.Abs(p.R - q.R) + Math.Abs(p.G - q.G) + Math.Abs(p.B - q.B);
                    }
                }
                return (double)diff / (x.Width * x.Height);
            }
        }

        #endregion
    }
}
