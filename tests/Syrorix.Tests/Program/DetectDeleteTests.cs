/*
 * Drives the six-camera main window and the delete dialogs through FormDriver against RigData
 * fixtures. The detection tests seed FormVideoMain's private fields by reflection, as if the
 * cameras had been found on portable devices, then watch the pictures load and clear. One test
 * runs the real executable under mono with a prepared RunRecord.ini to cover the continue path.
 * The clear tests press a delete button with a queued OK answer, then inspect the folders and
 * record files left behind. The StartupPath collection runs these tests one at a time with the
 * others in that collection.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Syrorix.Tests.Base.Media;
using Syrorix.Video;
using Syrorix.Video.Base.IO;
using Syrorix.Video.DataEntity;
using Xunit;

namespace Syrorix.Tests.Program
{
    /// <summary>
    /// 六相机窗口：自动检测相机（便携设备）、继续生成时重新识别相机、清空数据
    /// </summary>
    [Collection("StartupPath")]
    public class DetectDeleteTests
    {
        /// <summary>
        /// Version[0] is the rig serial, and Version[1] to Version[6] are "SD1,0" to "SD6,0", one
        /// per camera; OpenOnDevices maps them to keys "sd1" to "sd6".
        /// </summary>
        private static readonly string[] Version = new[] { "TE-SE-3-0001" }.Concat(Enumerable.Range(1, 6).Select(k => "SD" + k + ",0")).ToArray();

        public DetectDeleteTests()
        {
            // RunRecordIni values are static and outlive a test, so each test starts with no
            // pending run and no pending delete.
            RunRecordIni.IsRun = "0";
            RunRecordIni.IsDel = "0";
        }

        private static T Find<T>(FormDriver driver, string name) where T : Control
        {
            // Searches child controls recursively by name; Single throws when there is no match or
            // more than one, which fails the test.
            return (T)driver.Form.Controls.Find(name, true).Single();
        }

        private static void Set(Form form, string field, object value)
        {
            // Writes a private FormVideoMain field by name, so these strings must match the form's
            // field names.
            typeof(FormVideoMain).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, value);
        }

        /// <summary>打开相机在便携设备上的窗体：信息盘只能从可移动盘列表中找到（这里不能挂载），按找到时的样子记下它</summary>
        private static FormDriver OpenOnDevices(RigData rig)
        {
            return new FormDriver(() =>
            {
                FormVideoMain form = new FormVideoMain();
                Set(form, "infoPath", rig.InfoPath + "\\");
                Set(form, "sn", Version[0]);
                Set(form, "sdHashTable", new Hashtable(Enumerable.Range(1, 6).ToDictionary(k => "sd" + k, k => Version[k])));
                return form;
            });
        }

        [Fact]
        public void AutoDetectionLoadsTheDeviceCamerasAndResetsWhenTheInfoDiskGoes()
        {
            using (RigData rig = new RigData(sections: 1, seconds: 2))
            {
                rig.MoveClipsToDevices(Version);
                // The finally block clears SYRORIX_WPD_ROOT whatever the outcome, so no later test
                // sees a devices root left by this one.
                try
                {
                    using (FormDriver driver = OpenOnDevices(rig))
                    {
                        // Loading is complete when all six picture boxes hold an image; the wait
                        // allows 120 s and reports the collected message texts on failure.
                        Func<bool> loaded = () => Enumerable.Range(1, 6).All(k => Find<PictureBox>(driver, "pictureBox" + k).Image != null);
                        Assert.True(driver.WaitUntil(loaded, 120000), string.Join("|", driver.Messages));
                        // One section in the rig, so the count label must read 1.
                        Assert.Equal("1", driver.Invoke(() => Find<Label>(driver, "labelAllCount").Text));
                        Assert.True(File.Exists(Path.Combine(Application.StartupPath, "Temp", "6.mp4")));

                        int messages = driver.Messages.Count;
                        // Clearing the devices root and deleting the info disk acts as removal of
                        // the device; the window must then clear its pictures and the first video
                        // path box.
                        Environment.SetEnvironmentVariable("SYRORIX_WPD_ROOT", null);
                        Directory.Delete(rig.InfoPath, true);
                        Assert.True(driver.WaitUntil(() => !loaded() && Find<TextBox>(driver, "textBoxVideo1").Text == ""));
                        // The message count is unchanged, so the reset happens without any message
                        // box.
                        Assert.Equal(messages, driver.Messages.Count);
                    }
                }
                finally
                {
                    Environment.SetEnvironmentVariable("SYRORIX_WPD_ROOT", null);
                }
            }
        }

        [Fact]
        public void ADeviceCameraWithoutTheSectionsClipIsReportedWithoutFreezingTheWindow()
        {
            using (RigData rig = new RigData(sections: 1, seconds: 2))
            {
                rig.MoveClipsToDevices(Version);
                // Removes camera 6's clip for the single section, so its copy can never complete.
                File.Delete(Path.Combine(rig.Root, "devices", "usb-SD6-0001", "DCIM", "V001.mp4"));
                try
                {
                    using (FormDriver driver = OpenOnDevices(rig))
                    {
                        // 相机6没有这一段：复制不会完成，界面线程不能一直等下去
                        Assert.True(System.Threading.Tasks.Task.Run(() => driver.WaitUntil(() => driver.Messages.Count > 0, 90000)).Wait(100000), "界面线程无响应");
                        // Exactly one message box appears: the error about the missing video file.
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
        public void ContinuingAnAutoDetectedRunWithoutCamerasRefusesAndEnds()
        {
            // A unique temporary working directory holds a RunRecord.ini marking an unfinished,
            // auto-detected run, plus a Backup folder under PanoramaVideo.
            string dir = Path.Combine(Path.GetTempPath(), "syrorix-run-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "PanoramaVideo", "Backup"));
            File.WriteAllLines(Path.Combine(dir, "RunRecord.ini"), new[] { "[CS]", "IsRun=1", "OutPath=" + dir, "IsAutoDetection=1" });
            try
            {
                // 继续生成？→ 是；识别不到相机：逐个显示路径（7个空串）；提示接入相机后退出
                Process exe = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Syrorix.Video.exe") + "\"")
                {
                    UseShellExecute = false,
                    WorkingDirectory = dir
                });
                // Presses Return through xdotool about once a second, up to 30 times, to answer
                // each dialog until the program exits.
                int presses = 0;
                while (!exe.WaitForExit(1000) && presses < 30)
                {
                    Process.Start("xdotool", "key Return").WaitForExit();
                    presses++;
                }
                Assert.True(exe.HasExited);
                Assert.Equal(0, exe.ExitCode);
                // The yes answer, seven path boxes and the final notice need at least nine
                // presses; at most 29 shows the program exited before the press limit.
                Assert.InRange(presses, 9, 29);
                // The record keeps IsRun=1, so the refused run remains available to continue
                // later.
                Assert.Contains("IsRun=1", File.ReadAllLines(Path.Combine(dir, "RunRecord.ini")));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// 在相机数据上点击删除按钮并确认，返回弹出的消息。信息盘的记录文件为 INFO.TXT
        /// </summary>
        private static string[] Clear(RigData rig, string button)
        {
            // Deletes every case variant of the record file before writing INFO.TXT, so only one
            // spelling exists on a case-sensitive file system.
            foreach (string name in new[] { "info.txt", "Info.txt", "INFO.TXT" })
            {
                File.Delete(Path.Combine(rig.InfoPath, name));
            }
            // Two records, a V line numbered 1 and a P line numbered 2; the video clear must leave
            // only the P line, renumbered to 1.
            File.WriteAllLines(Path.Combine(rig.InfoPath, "INFO.TXT"), new[] { "1,V,1,1,1,1,1,1", "2,P,1,1,1,1,1,1" });
            // Adds a PHOTO folder on the first card; clearing video must keep it, and clearing all
            // must remove it.
            Directory.CreateDirectory(Path.Combine(rig.CameraPaths[0], "PHOTO"));
            // Passes the six camera folders followed by the info disk, in that order, to
            // DeleteOptionForm.
            ArrayList paths = new ArrayList(rig.CameraPaths.Concat(new[] { rig.InfoPath }).ToArray());
            // The queued OK answers the confirmation box, and FormDriver answers any later box
            // with OK as well.
            using (FormDriver driver = new FormDriver(() => new DeleteOptionForm(paths), DialogResult.OK))
            {
                // Post is used instead of Invoke because the click opens a modal box, which would
                // block an Invoke call.
                driver.Post(() => Find<Button>(driver, button).PerformClick());
                Assert.True(driver.WaitExit());
                return driver.Messages.ToArray();
            }
        }

        [Fact]
        public void ClearingVideoDataDeletesTheVideoFoldersAndTheVideoRecords()
        {
            using (RigData rig = new RigData(sections: 1, seconds: 1))
            {
                Assert.Equal(new[] { "确定要删除相机内视频数据吗？", "清空相机数据成功！" }, Clear(rig, "btnDelVideo"));

                // On the first card only MISC and PHOTO remain, sorted by name; every other card
                // keeps only MISC.
                Assert.Equal(new[] { "MISC", "PHOTO" }, Directory.GetDirectories(rig.CameraPaths[0]).Select(Path.GetFileName).OrderBy(n => n));
                Assert.All(rig.CameraPaths.Skip(1), card => Assert.Equal(new[] { "MISC" }, Directory.GetDirectories(card).Select(Path.GetFileName)));
                Assert.Equal(new[] { "1,P,1,1,1,1,1,1" }, File.ReadAllLines(Path.Combine(rig.InfoPath, "INFO.TXT")));
                // After the video clear, CONT.TXT must hold exactly "V,0,0".
                Assert.Equal("V,0,0", File.ReadAllText(Path.Combine(rig.InfoPath, "CONT.TXT")));
                Assert.Equal("0", RunRecordIni.IsDel);
            }
        }

        [Fact]
        public void ClearingAllDataKeepsOnlyMiscAndRemovesTheRecords()
        {
            using (RigData rig = new RigData(sections: 1, seconds: 1))
            {
                Assert.Equal(new[] { "确定要删除相机内全部数据吗？", "清空相机数据成功！" }, Clear(rig, "btnDelAll"));

                Assert.All(rig.CameraPaths, card => Assert.Equal(new[] { "MISC" }, Directory.GetDirectories(card).Select(Path.GetFileName)));
                // Clearing everything leaves only the two configuration text files on the info
                // disk.
                Assert.Equal(new[] { "CameraVersion.txt", "VideoTemplate.txt" }, Directory.GetFiles(rig.InfoPath).Select(Path.GetFileName).OrderBy(n => n));
                Assert.Equal("0", RunRecordIni.IsDel);
            }
        }

        [Fact]
        public void TheDeleteProgressClosesOnItsWindowThread()
        {
            using (RigData rig = new RigData(sections: 1, seconds: 1))
            using (FormDriver driver = new FormDriver(() => new Form()))
            {
                ArrayList paths = new ArrayList(rig.CameraPaths.Concat(new[] { rig.InfoPath }).ToArray());
                bool? onWindowThread = null;
                DialogResult result = DialogResult.None;
                driver.Post(() =>
                {
                    // FormDelete is shown modally from the window thread through Post; FormClosed
                    // records whether the close ran on the thread that owns the form.
                    FormDelete form = new FormDelete(paths, DelType.AllData);
                    form.FormClosed += (s, e) => onWindowThread = !form.InvokeRequired;
                    result = form.ShowDialog();
                });
                // result leaves None only after ShowDialog returns.
                Assert.True(driver.WaitUntil(() => result != DialogResult.None));
                Assert.Equal(DialogResult.OK, result);
                Assert.True(onWindowThread);
            }
        }
    }
}
