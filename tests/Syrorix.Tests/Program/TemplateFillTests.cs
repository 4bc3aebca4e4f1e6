/*
 * Drives FormTempAdjust and FillForm, both from a loaded main window and on their own. The tests
 * check that tone changes reach the preview and the template file and that per-frame templates are
 * listed. They also check that fill patches must be square and come back through ApplyFillEvent.
 * The OnDialog callback captures the forms under test, reads and closes list windows, and answers
 * any other dialog as a file chooser through ChooseFile. Steps that open a dialog are posted;
 * steps that finish at once go through Invoke, and the test then waits on the outcome. Temp is the
 * program's own StartupPath/Temp, so the class is in the StartupPath collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Syrorix.Tests.Base.Media;
using Syrorix.Tests.Base.Stitch;
using Syrorix.Video;
using Syrorix.Video.Base.IO;
using Syrorix.Video.Base.TempAdjust;
using Syrorix.Video.DataEntity;
using Xunit;
using static Syrorix.Tests.Program.LoadTests;

namespace Syrorix.Tests.Program
{
    /// <summary>
    /// 模板调节（FormTempAdjust）与补地设置（FillForm）
    /// </summary>
    [Collection("StartupPath")]
    public class TemplateFillTests
    {
        private readonly string temp = Path.Combine(Application.StartupPath, "Temp");

        public TemplateFillTests()
        {
            RunRecordIni.IsRun = "0";
            RunRecordIni.IsDel = "0";
        }

        /// <summary>
        /// Raises Click by calling the protected OnClick through reflection, since a PictureBox has
        /// no public PerformClick.
        /// </summary>
        private static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        private static void ChooseFile(Form dialog, string path)
        {
            // Finds the first editable (DropDown) combo box among the dialog's direct children,
            // types the path into it and presses the accept button; First throws if there is no
            // such combo box.
            dialog.Controls.Cast<Control>().OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            ((IButtonControl)dialog.AcceptButton).PerformClick();
        }

        [Fact]
        public void MainWindowAdjustsKeepsSectionTemplatesAndPatchesThePreview()
        {
            // One 3-second section on 6 cameras is enough to load the rig and get a preview chart.
            using (RigData rig = new RigData(6, 1, 3))
            using (FormDriver driver = new FormDriver(() => new FormVideoMain()))
            {
                LoadTests.LoadRig(driver, rig);
                string patch = Path.Combine(rig.Root, "patch.png");
                // A single 200x200 frame, which meets the square ratio the fill dialog demands.
                MediaFixture.Run("ffmpeg", "-nostdin -v error -y -f lavfi -i testsrc=size=200x200 -frames:v 1 \"" + patch + "\"");
                Form dialogForm = null;
                List<string> listed = new List<string>();
                driver.OnDialog = dialog =>
                {
                    if (dialog is TempListForm)
                    {
                        // Each row is recorded as its text plus its third column; the assertions
                        // below expect that column to end with the template's file name.
                        listed.AddRange(Find<ListView>(dialog, "listViewTemp").Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[2].Text));
                        dialog.Close();
                    }
                    else if (dialog is FormTempAdjust || dialog is FillForm)
                    {
                        dialogForm = dialog;
                    }
                    else
                    {
                        ChooseFile(dialog, patch);
                    }
                };
                PictureControl chart = driver.Invoke(() => Find<PictureControl>(driver, "pictureBoxEffectChart"));
                System.Drawing.Image before = driver.Invoke(() => chart.Image);
                // Posted so the test thread does not block on the click while the dialog it opens
                // is on screen.
                driver.Post(() => Find<Button>(driver, "btnTempAdjust").PerformClick());
                Assert.True(driver.WaitUntil(() => dialogForm != null && Find<PictureBox>(dialogForm, "picboxPreview").Image != null));
                // Invoke hands back the lambda's value, which is why these action blocks end with
                // return 0.
                driver.Invoke(() =>
                {
                    Find<CheckBox>(dialogForm, "checkBox1").Checked = true;
                    Find<Button>(dialogForm, "btnApply").PerformClick();
                    return 0;
                });
                // Compared by reference: the chart must hold a new Image object after the
                // adjustment is applied.
                Assert.True(driver.WaitUntil(() => chart.Image != null && chart.Image != before));
                // With checkBox1 ticked, the applied Project.pts must read back with IsStart set.
                Assert.True(TempOperation.LoadTempInfo(Path.Combine(temp, "Project.pts")).IsStart);

                driver.Invoke(() =>
                {
                    // Using the template at frame 60 adds a second entry beside the one for frame
                    // 1, saved as templates/Project_60.pts.
                    Find<TrackBar>(driver, "trackBarPreview").Value = 60;
                    Find<Button>(driver, "buttonUseTemp").PerformClick();
                    return 0;
                });
                driver.Post(() => Find<Button>(driver, "btnTempList").PerformClick());
                Assert.True(driver.WaitUntil(() => listed.Count == 2));
                Assert.Equal(new[] { 1, 60 }, TempInfo.tempList.Select(t => t.Frame).OrderBy(f => f));
                Assert.EndsWith("Project_60.pts", listed[1]);
                Assert.True(TempOperation.LoadTempInfo(Path.Combine(temp, "templates", "Project_60.pts")).IsStart);

                // Cleared so the wait below picks up the FillForm and not the FormTempAdjust
                // captured earlier.
                dialogForm = null;
                driver.Post(() => Find<Button>(driver, "btnFill").PerformClick());
                Assert.True(driver.WaitUntil(() => dialogForm != null));
                // The click opens a file chooser, which the last OnDialog branch answers with
                // patch.png.
                driver.Post(() => Click(Find<PictureBox>(dialogForm, "picboxFillImg")));
                Assert.True(driver.WaitUntil(() => Find<PictureBox>(dialogForm, "picboxFill").Image != null));
                driver.Invoke(() =>
                {
                    Find<Button>(dialogForm, "btnApply").PerformClick();
                    return 0;
                });
                // After the fill is applied the chart must show Temp/ProjectFill.jpg; the expected
                // path is joined with a literal backslash and compared as an exact string.
                Assert.True(driver.WaitUntil(() => chart.ImagePath == Application.StartupPath + "\\Temp\\ProjectFill.jpg"));
            }
        }

        [Fact]
        public void TempAdjustShowsTheTemplateToneAndAppliesTheChangedOne()
        {
            MediaFixture.UseOutputTools();
            // Six source images in Temp and a template with a #-tonal line inserted before the
            // first #-imgfile line, so the dialog starts from known tone values.
            StitchData.MakeImages(temp, 6);
            string project = Path.Combine(temp, "Project.pts"), preview = Path.Combine(temp, "Project2.pts");
            File.WriteAllText(project, StitchData.Template(6).Replace("\n#-imgfile", "\n#-tonal 0.3 0.2 -0.4 5 15 0 1\n#-imgfile"));

            using (FormDriver driver = new FormDriver(() => new FormTempAdjust(project, preview, StitchType.PTGui)))
            {
                // The five bars must take their starting values from the #-tonal line: 30, 120,
                // 60, 50 and 150.
                Assert.Equal(new[] { 30, 120, 60, 50, 150 }, driver.Invoke(() =>
                    new[] { "trbarBrightness", "trBarContrast", "trBarSaturation", "trBarShadow", "trBarHighlight" }.Select(n => Find<TrackBar>(driver, n).Value).ToArray()));
                Assert.False(driver.Invoke(() => Find<CheckBox>(driver, "chbAuto").Checked));
                PictureBox picture = driver.Invoke(() => Find<PictureBox>(driver, "picboxPreview"));
                Assert.True(driver.WaitUntil(() => picture.Image != null));
                System.Drawing.Image first = driver.Invoke(() => picture.Image);

                driver.Invoke(() =>
                {
                    TrackBar brightness = Find<TrackBar>(driver, "trbarBrightness");
                    brightness.Value = 80;
                    // Setting Value in code does not raise Scroll, so OnScroll is called through
                    // reflection to run the form's scroll handling before the preview.
                    typeof(TrackBar).GetMethod("OnScroll", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(brightness, new object[] { EventArgs.Empty });
                    Find<Button>(driver, "btnPreview").PerformClick();
                    return 0;
                });
                Assert.True(driver.WaitUntil(() => picture.Image != null && picture.Image != first));
                // Bar value 80 is stored as brightness 0.8 in the preview template Project2.pts.
                Assert.Equal(0.8m, TempOperation.LoadTempInfo(preview).Brightness);

                // 数值框里不是数字：提示，不预览也不应用
                System.Drawing.Image second = driver.Invoke(() => picture.Image);
                driver.Invoke(() =>
                {
                    Find<TextBox>(driver, "txbBrightness").Text = "abc";
                    Find<Button>(driver, "btnPreview").PerformClick();
                    Find<Button>(driver, "btnApply").PerformClick();
                    return 0;
                });
                // Each button reports the bad number once; the shown image stays the same object
                // and the preview template still holds 0.8.
                Assert.Equal(new[] { "参数格式错误!请输入数字", "参数格式错误!请输入数字" }, driver.Messages);
                Assert.False(driver.Exited);
                Assert.Same(second, driver.Invoke(() => picture.Image));
                Assert.Equal(0.8m, TempOperation.LoadTempInfo(preview).Brightness);

                driver.Invoke(() => Find<TextBox>(driver, "txbBrightness").Text = "0.8");
                // Apply closes the form with DialogResult.OK and writes Project.pts itself, which
                // keeps contrast 0.2 and the p w1000 h500 line.
                driver.Post(() => Find<Button>(driver, "btnApply").PerformClick());
                Assert.True(driver.WaitExit());
                Assert.Equal(DialogResult.OK, driver.Form.DialogResult);
                Assert.Equal(0.8m, TempOperation.LoadTempInfo(project).Brightness);
                Assert.Equal(0.2m, TempOperation.LoadTempInfo(project).Contrast);
                Assert.Contains("p w1000 h500 ", File.ReadAllText(project));
            }

            // 预览模板写不出（目录不在）：提示后关闭，而不是卡住
            using (FormDriver driver = new FormDriver(() => new FormTempAdjust(project, Path.Combine(temp, "missing", "Project2.pts"), StitchType.PTGui)))
            {
                // A preview path inside a directory that does not exist must end in one message
                // and a closed form, not a hang.
                Assert.True(driver.WaitExit());
                Assert.Equal(new[] { "模板加载失败!请关闭窗口尝试重新加载" }, driver.Messages);
            }
        }

        [Fact]
        public void FillFormTakesOnlyASquarePatchAndHandsBackItsHeight()
        {
            MediaFixture.UseOutputTools();
            string dir = StitchData.NewDir();
            // A 1500x750 panorama is written into Temp as Project.jpg for the fill preview.
            MediaFixture.Run("ffmpeg", "-nostdin -v error -y -f lavfi -i testsrc=size=1500x750 -frames:v 1 \"" + Path.Combine(temp, "Project.jpg") + "\"");
            string square = Path.Combine(dir, "square.png"), wide = Path.Combine(dir, "wide.png");
            MediaFixture.Run("ffmpeg", "-nostdin -v error -y -f lavfi -i testsrc=size=200x200 -frames:v 1 \"" + square + "\"");
            MediaFixture.Run("ffmpeg", "-nostdin -v error -y -f lavfi -i testsrc=size=200x100 -frames:v 1 \"" + wide + "\"");
            // Each file dialog takes the next path: the wide image first, then the square one; one
            // path must still be left at the end.
            Queue<string> choices = new Queue<string>(new[] { wide, square, square, square });
            List<object[]> applied = new List<object[]>();

            using (FormDriver driver = new FormDriver(() =>
            {
                FillForm form = new FillForm("", 0, false);
                // Each apply is recorded as isFill, path, height and the apply-to-all flag.
                form.ApplyFillEvent += (isFill, path, height, all) => applied.Add(new object[] { isFill, path, height, all });
                return form;
            }))
            {
                driver.OnDialog = dialog => ChooseFile(dialog, choices.Dequeue());
                bool again = false;
                driver.Invoke(() =>
                {
                    // 补地图还在处理时再点选图：不再打开选择框
                    PictureBox chooser = Find<PictureBox>(driver, "picboxFillImg");
                    chooser.Click += (s, e) =>
                    {
                        // A count of 1 means the third pick's path has just been taken. The
                        // handler then clicks once more while that patch is still being handled.
                        // Assert.Single later finds one path left, which shows this extra click
                        // opened no dialog.
                        if (choices.Count == 1 && !again)
                        {
                            again = true;
                            Click(chooser);
                        }
                    };
                    return 0;
                });
                Action pick = () => driver.Post(() => Click(Find<PictureBox>(driver, "picboxFillImg")));

                pick();
                // The 200x100 image fails the 1:1 check, so an Apply with no accepted patch
                // reports isFill false and an empty path.
                Assert.True(driver.WaitUntil(() => driver.Messages.Count == 1));
                Assert.Equal("补地图片比例错误无法使用!(正确宽高比例1:1)", driver.Messages[0]);
                driver.Invoke(() => { Find<Button>(driver, "btnApply").PerformClick(); return 0; });
                pick();
                PictureBox fill = driver.Invoke(() => Find<PictureBox>(driver, "picboxFill"));
                // The accepted square patch shows in a box 80 pixels high, and FillPreview.png is
                // written at 760x80.
                Assert.True(driver.WaitUntil(() => fill.Image != null && fill.Height == 80));
                Assert.Equal(new System.Drawing.Size(760, 80), StitchData.ImageSize(Path.Combine(temp, "FillPreview.png")));

                // 换一张补地图：旧图在界面线程上撤下
                bool offThread = false;
                System.Drawing.Image old = driver.Invoke(() => fill.Image);
                // Any invalidation raised on a thread other than the UI thread sets offThread, so
                // swapping out the old image must happen on the UI thread.
                fill.Invalidated += (s, e) => offThread |= fill.InvokeRequired;
                pick();
                Assert.True(driver.WaitUntil(() => fill.Image != null && fill.Image != old));
                Assert.False(offThread);
                Assert.Single(choices);

                driver.Invoke(() =>
                {
                    // Three applies run in one block. With the splitter at 150 and apply-to-all
                    // ticked, the square patch is reported with height 152. After Clear, the next
                    // apply reports no fill, height 2 and apply-to-all false.
                    Find<Splitter>(driver, "splitter").SplitPosition = 150;
                    Find<CheckBox>(driver, "chbApplyAll").Checked = true;
                    Find<Button>(driver, "btnApply").PerformClick();
                    Find<Button>(driver, "btnClear").PerformClick();
                    Find<Button>(driver, "btnApply").PerformClick();
                    return 0;
                });
                Assert.Equal(new object[] { false, "" }, applied[0].Take(2));
                Assert.Equal(new object[] { true, square, 152, true }, applied[1]);
                Assert.Equal(new object[] { false, "", 2, false }, applied[2]);
            }
            Directory.Delete(dir, true);
        }
    }
}
