/*
 * Drives the stitcher end to end on real images and ffmpeg-made clips. Inputs go either into
 * Application.StartupPath\Temp or into a per-test folder. The Collection attribute keeps tests
 * that share the startup folder from running in parallel. Most tests preview first, since the
 * stitcher path is chosen then. The video-operation tests reach private fields and methods through
 * reflection, using the names MovePano, SplitVideoFrame, outPath, totalFrames and TakeFrameStep.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Syrorix.Tests.Base.Media;
using Syrorix.Video.Base;
using Syrorix.Video.DataEntity;
using Xunit;

namespace Syrorix.Tests.Base.Stitch
{
    /// <summary>
    /// 拼合器调用：预览（三种模式）、PTGui批量、自身逐帧、高速视频、补地预览
    /// </summary>
    [Collection("StartupPath")]
    public class StitchOperationTests : IDisposable
    {
        /// <summary>
        /// Shared folder where preview input frames are written and Project.jpg is expected.
        /// </summary>
        private readonly string temp = Application.StartupPath + "\\Temp";
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own directory, removed
        /// in Dispose.
        /// </summary>
        private readonly string dir = StitchData.NewDir();

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>预览一次（程序总是先预览再生成，拼合器路径由此选定）</summary>
        private StitchOperation Preview(StitchType type)
        {
            StitchData.MakeImages(temp, 6);
            StitchOperation stitch = new StitchOperation();
            stitch.StitchImage(StitchData.WriteEncryptedTemplate(dir, 6), true, false, type, 6);
            return stitch;
        }

        [Theory]
        [InlineData(StitchType.PTGui)]
        [InlineData(StitchType.Self)]
        [InlineData(StitchType.FastPanorama)]
        public void PreviewStitchesCameraImagesAtPreviewSize(StitchType type)
        {
            // The preview runs with the current directory set to the startup path; the old value
            // is restored in finally so other tests are unaffected.
            string cwd = Environment.CurrentDirectory;
            try
            {
                StitchData.MakeImages(temp, 6);
                // Deleting any earlier output proves that this call produced the file.
                File.Delete(temp + "\\Project.jpg");
                Environment.CurrentDirectory = Application.StartupPath;

                string jpg = new StitchOperation().StitchImage(StitchData.WriteEncryptedTemplate(dir, 6), true, false, type, 6);

                Assert.Equal(temp + "\\Project.jpg", jpg);
                // The preview comes out at 1500×750 even though the template asks for 8192 wide.
                Assert.Equal(new Size(1500, 750), StitchData.ImageSize(jpg));
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
        }

        /// <summary>模板无法读取时预览拼合失败（返回空），不一直重试</summary>
        [Theory]
        [InlineData(StitchType.PTGui)]
        [InlineData(StitchType.FastPanorama)]
        public void PreviewOfAMissingTemplateFails(StitchType type)
        {
            // Runs on a task so that endless retrying shows up as a 30-second timeout rather than
            // a hung test run.
            Task<string> preview = Task.Run(() => new StitchOperation().StitchImage(dir + "\\none.pts", true, false, type, 6));

            Assert.True(preview.Wait(30000));
            // An empty string is how a failed preview is reported.
            Assert.Equal("", preview.Result);
        }

        [Fact]
        public void PtguiBatchReportsAndDeletesUnfinishedPanoramas()
        {
            StitchOperation stitch = Preview(StitchType.PTGui);
            string good = dir + "\\Stitch000001", blank = dir + "\\Stitch000002";
            File.WriteAllText(dir + "/t.pts", StitchData.Template(6));
            foreach (string folder in new[] { good, blank })
            {
                // The good folder gets the testsrc pattern; the blank folder gets all-black
                // frames, which the test expects PTGui not to stitch.
                StitchData.MakeImages(folder, 6, folder == good ? "testsrc=size=640x480" : "color=c=black:size=640x480");
                // Each folder gets its own 2000-size template; the stitched result is checked as
                // 2000×1000.
                CommonOperation.ChangePtSize(dir + "/t.pts", folder + "\\PTGuiTemplate.pts", 2000, 2000, true, false);
            }

            // The batch argument is the quoted template paths, each followed by a space.
            string unfinished = stitch.PtguiStitchSimpleImage(string.Format("\"{0}\\PTGuiTemplate.pts\" \"{1}\\PTGuiTemplate.pts\" ", good, blank), 2000);

            // Unfinished templates come back unquoted, each with a trailing space, and their jpg
            // has been deleted.
            Assert.Equal(blank + "\\PTGuiTemplate.pts ", unfinished);
            Assert.Equal(new Size(2000, 1000), StitchData.ImageSize(good + "\\PTGuiTemplate.jpg"));
            Assert.False(File.Exists(blank + "\\PTGuiTemplate.jpg"));
        }

        [Fact]
        public void SelfStitchReportsEachFrameFinishedOrNot()
        {
            StitchOperation stitch = Preview(StitchType.Self);
            Dictionary<int, bool> finished = new Dictionary<int, bool>();
            // Records, for each pano id, whether the finish event reported success.
            stitch.StitchFinishEvent += (pano, ok) => finished[pano.Id] = ok;
            File.WriteAllText(dir + "/t.pts", StitchData.Template(6));
            for (int id = 1; id <= 2; id++)
            {
                string folder = dir + "\\Stitch00000" + id;
                StitchData.MakeImages(folder, 6, id == 1 ? "testsrc=size=640x480" : "color=c=black:size=640x480");
                CommonOperation.ChangePtSize(dir + "/t.pts", folder + "\\PTGuiTemplate.pts", 2000, 1000, true, false);
                // The asserts follow with no wait, so the test relies on the finish event having
                // been raised by the time each call returns.
                stitch.PTStitchSimpleImage(new StitchPano { Id = id, FilePath = folder, State = StitchState.LOADING });
            }

            Assert.True(finished[1]);
            Assert.False(finished[2]);
        }

        /// <summary>自身拼合的帧完成先后不定：移入视频的帧仍按帧序编号（六相机与七相机的生成各一）</summary>
        [Theory]
        [InlineData(typeof(StitchVideoOperation))]
        [InlineData(typeof(StitchVideoProOperation))]
        public void FramesFinishedOutOfOrderAreNumberedInFrameOrder(Type type)
        {
            // Both operation types are built with the same ("", 0) constructor arguments.
            object operation = Activator.CreateInstance(type, "", 0);
            type.GetField("outPath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(operation, dir);
            type.GetField("totalFrames", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(operation, 3);
            MethodInfo movePano = type.GetMethod("MovePano", BindingFlags.NonPublic | BindingFlags.Instance);
            ArrayList panoList = (ArrayList)type.GetField("panoList").GetValue(operation);
            for (int id = 1; id <= 3; id++)
            {
                string folder = Directory.CreateDirectory(Path.Combine(dir, "Stitch" + id)).FullName;
                File.WriteAllText(folder + "\\PTGuiTemplate.jpg", id.ToString());
                // Frame 1 is still loading while frames 2 and 3 are complete; each jpg holds only
                // its id as text so the moved files can be told apart.
                panoList.Add(new StitchPano { Id = id, FilePath = folder, State = id == 1 ? StitchState.LOADING : StitchState.COMPLETE });
            }

            // The first move runs while frame 1 is unfinished; the second runs after it completes.
            // The final check sorts Video1 by file name and expects the contents 1, 2, 3.
            movePano.Invoke(operation, null);
            ((StitchPano)panoList[0]).State = StitchState.COMPLETE;
            movePano.Invoke(operation, null);

            Assert.Equal(new[] { "1", "2", "3" }, Directory.GetFiles(Path.Combine(dir, "Video1")).OrderBy(f => f).Select(File.ReadAllText));
        }

        /// <summary>第二批拆帧开始后停止生成：各相机的拆帧线程随之结束，不再向拼接文件夹放入帧图（六相机与七相机的生成各一）</summary>
        [Theory]
        [InlineData(typeof(StitchVideoOperation), 6)]
        [InlineData(typeof(StitchVideoProOperation), 7)]
        public void StopDuringTheSecondSplitBatchEndsItsThreads(Type type, int cameras)
        {
            using (MediaFixture media = new MediaFixture())
            {
                object operation = Activator.CreateInstance(type, "", 0);
                string clip = media.MakeClip("c.mp4", 1);
                for (int k = 0; k < cameras; k++)
                {
                    VideoEntity entity = new VideoEntity();
                    entity.list.Add(clip);
                    // Each camera gets the same one-second clip, an image name such as
                    // 3.~!@#$.jpg, and its zero-based index.
                    type.GetMethod("AddVideo").Invoke(operation, new object[] { entity, (k + 1) + ".~!@#$.jpg", k });
                }
                type.GetMethod("InitVideo").Invoke(operation, new object[] { false });
                Action<string, object> set = (name, value) => type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(operation, value);
                set("outPath", dir);
                set("totalFrames", 20);
                set("TakeFrameStep", 5);
                set("worker_SplitVideoFrame", new BackgroundWorker());
                MethodInfo split = type.GetMethod("SplitVideoFrame", BindingFlags.NonPublic | BindingFlags.Instance);
                // Counts frame images in the five stitch folders of a batch: batch 1 is
                // Stitch000001–Stitch000005, batch 2 is Stitch000006–Stitch000010.
                Func<int, int> images = batch => Enumerable.Range(batch * 5 - 4, 5).Sum(id => Directory.GetFiles(Path.Combine(dir, "Stitch" + id.ToString().PadLeft(6, '0'))).Length);

                split.Invoke(operation, null);
                // Waits up to 30 s (300 × 100 ms) for batch 1 to fill, e.g. 6 cameras × 5 frames =
                // 30 images.
                for (int wait = 0; wait < 300 && images(1) < cameras * 5; wait++)
                {
                    Thread.Sleep(100);
                }
                // Starts the second batch and stops at once.
                split.Invoke(operation, null);
                type.GetMethod("StopPanoramaVideo").Invoke(operation, null);
                // The five-second pause gives any lingering split threads time to write, so an
                // empty batch 2 means they really ended.
                Thread.Sleep(5000);

                Assert.Equal(cameras * 5, images(1));
                Assert.Equal(0, images(2));
            }
        }

        [Fact]
        public void HighSpeedStitchWritesSyncedVideoWithSound()
        {
            using (MediaFixture media = new MediaFixture())
            {
                List<VideoOperation> videos = new List<VideoOperation>();
                for (int k = 0; k < 6; k++)
                {
                    VideoEntity entity = new VideoEntity();
                    entity.list.Add(media.MakeClip("c" + k + ".mp4", 2));
                    // Start frames are staggered by camera: 0, 3, 6 … 15.
                    videos.Add(new VideoOperation((k + 1) + ".~!@#$.jpg", k, entity) { currentFrame = k * 3 });
                }
                string model = Application.StartupPath + "\\Tools\\hspt\\model\\";
                // The high-speed stitcher reads Project.pts in the working folder, copied here
                // from the encrypted template.
                Assert.True(CommonOperation.CopyNewHsPt(StitchData.WriteEncryptedTemplate(dir, 6), dir + "\\Project.pts", true, 6));
                CommonOperation.ChangeHsPtStart(model + "6pt1.xml", dir + "\\6pt1.xml", videos, 0, 0, 15, true, false);
                // Sets output width 1000 and the output video path.
                CommonOperation.ChangeHsPtSize(model + "6pt2.xml", dir + "\\6pt2.xml", 1000, true, dir + "\\video.mp4");
                CommonOperation.CopyFile(model + "6pt5.xml", dir + "\\6pt5.xml", true);

                new StitchOperation().StitchHsVideo(dir, 6);

                string video = dir + "/video.mp4";
                Assert.Equal("1000", MediaFixture.Probe(video, "stream=width"));
                // Expects the video at about 1.3–1.55 s, shorter than the 2-second input clips,
                // and an audio stream of similar length.
                Assert.InRange(MediaFixture.Duration(video, "v:0"), 1.3, 1.55);
                Assert.InRange(MediaFixture.Duration(video, "a:0"), 1.2, 1.6);
            }
        }

        [Fact]
        public void FillPreviewLaysNadirStripOverPanorama()
        {
            // A 1500×750 panorama is written straight into Temp\Project.jpg; no preview is run.
            MediaFixture.Run("ffmpeg", string.Format("-nostdin -v error -y -f lavfi -i testsrc=size=1500x750 -frames:v 1 \"{0}/Temp/Project.jpg\"", Application.StartupPath));
            MediaFixture.Run("ffmpeg", string.Format("-nostdin -v error -y -f lavfi -i color=red:size=400x400 -frames:v 1 \"{0}/fill.png\"", dir));
            string result = null;
            ManualResetEvent done = new ManualResetEvent(false);
            StitchVideoOperation operation = new StitchVideoOperation("", 0);
            // The fill runs asynchronously and reports its output path through this event, so the
            // test waits on a signal.
            operation.StitchFillCompleteEvent += path => { result = path; done.Set(); };

            operation.StitchFillPreview(temp + "\\Project.jpg", 0.2m, dir + "/fill.png");

            Assert.True(done.WaitOne(30000));
            Assert.Equal(temp + "\\ProjectFill.jpg", result);
            using (Bitmap image = new Bitmap(new MemoryStream(File.ReadAllBytes(result))))
            {
                Assert.Equal(new Size(1500, 750), image.Size);
                // With 0.2 passed, the test expects pixel row 700 near the bottom of the 750-high
                // image to be red from the fill image, and row 100 not to match it.
                Color strip = image.GetPixel(750, 700), above = image.GetPixel(750, 100);
                Assert.True(strip.R > 200 && strip.G < 60 && strip.B < 60, strip.ToString());
                Assert.NotEqual(strip.ToArgb(), above.ToArgb());
            }
        }
    }
}
