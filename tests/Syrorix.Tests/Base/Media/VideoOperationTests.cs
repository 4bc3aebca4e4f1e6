/*
 * Exercises VideoOperation for one camera whose footage is split into two fixture clips, numbered
 * 0…29 and 30…59. Frame-number checks therefore show which clip and offset the code picked. Loaded
 * follows the program's setup: FrameCount is filled after InitVideoInfo, and the helper polls
 * until it is non-zero before other calls are made. Thumbnails are written to
 * Application.StartupPath\Temp.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Syrorix.Video.Base;
using Syrorix.Video.DataEntity;
using Xunit;

namespace Syrorix.Tests.Base.Media
{
    /// <summary>
    /// VideoOperation：一台相机的分段（两段各1秒的视频，帧号0…59）
    /// </summary>
    [Collection("StartupPath")]
    public class VideoOperationTests : IClassFixture<MediaFixture>
    {
        private readonly MediaFixture media;

        public VideoOperationTests(MediaFixture media)
        {
            this.media = media;
        }

        private VideoEntity Section()
        {
            VideoEntity entity = new VideoEntity();
            // first=30 continues the numbering in the second clip. Section frame 40 reads as 40
            // only if the code steps into clip two at offset 10.
            entity.list.Add(media.MakeClip("s1.mp4", 1, 0.5, 0));
            entity.list.Add(media.MakeClip("s2.mp4", 1, 0.5, 30));
            return entity;
        }

        /// <summary>
        /// 读取视频信息并等待帧数（与 StitchVideoOperation.InitVideo 相同）
        /// </summary>
        private static VideoOperation Loaded(VideoEntity entity, string imgFileName)
        {
            VideoOperation oper = new VideoOperation(imgFileName, 0, entity);
            oper.InitVideoInfo();
            Stopwatch sw = Stopwatch.StartNew();
            // Polls every 50 ms for up to 20 s. It returns even if FrameCount is still 0, leaving
            // the failure to the assertions.
            while (entity.FrameCount == 0 && sw.ElapsedMilliseconds < 20000)
            {
                Thread.Sleep(50);
            }
            return oper;
        }

        [Fact]
        public void InitVideoInfo_FillsFrameCountOfAllClips()
        {
            VideoEntity entity = Section();

            Loaded(entity, "f.~!@#$.jpg");

            Assert.Equal(50, entity.FrameCount);
        }

        [Fact]
        public void ShowVideo_WritesThumbnailAndRaisesEvent()
        {
            MediaFixture.UseOutputTools();
            // A GUID name keeps this thumbnail apart from other files in the shared Temp folder.
            string name = Guid.NewGuid().ToString("N") + ".~!@#$.jpg";
            VideoOperation oper = Loaded(Section(), name);
            ManualResetEvent shown = new ManualResetEvent(false);
            int frame = -1;
            long count = 0;
            // The handler reads the frame number from the image itself, records the reported frame
            // count, and then releases the wait.
            oper.ShowVideoEvent += (index, image, frameCount) => { frame = MediaFixture.FrameOf(image); count = frameCount; shown.Set(); };

            oper.ShowVideo(40);

            // The event is awaited for up to 20 s instead of being assumed to have fired during
            // ShowVideo.
            Assert.True(shown.WaitOne(20000));
            Assert.Equal(40, frame);
            Assert.Equal(50, count);
            string thumbnail = Path.Combine(Application.StartupPath, "Temp", name);
            Assert.Equal(40, MediaFixture.FrameOf(thumbnail));
            File.Delete(thumbnail);
        }

        [Fact]
        public void ApartVideoFrame_FillsTheBatchFoldersAcrossClips()
        {
            string backup = Path.Combine(media.Root, "Backup");
            for (int id = 1; id <= 15; id++)
            {
                Directory.CreateDirectory(Path.Combine(backup, "Stitch" + id.ToString().PadLeft(6, '0')));
            }
            // splitVideo is static, so a fresh SplitVideoInfo clears completion flags left behind
            // by earlier tests.
            CommonOperation.splitVideo = new SplitVideoInfo();
            VideoOperation oper = Loaded(Section(), "1.~!@#$.jpg");

            // 第二批：文件夹6…15，同步起始帧21
            oper.ApartVideoFrame(new object[] { 21, 100, backup, 10, 15 });

            // Worked case: folder n gets frame 21+n-1, so folder 6 shows 26 and folder 15 shows
            // 35. Frames 26…29 come from the first clip and 30…35 from the second. Folders 1…5
            // must stay empty.
            for (int id = 1; id <= 15; id++)
            {
                string image = Path.Combine(backup, "Stitch" + id.ToString().PadLeft(6, '0'), "1.~!@#$.jpg");
                Assert.Equal(id > 5, File.Exists(image));
                if (id > 5)
                {
                    Assert.Equal(21 + id - 1, MediaFixture.FrameOf(image));
                }
            }
            // No folders other than the Stitch ones may appear under the backup folder.
            Assert.Equal(new[] { "Stitch" }, Directory.GetDirectories(backup).Select(d => Path.GetFileName(d).Substring(0, 6)).Distinct());
            Assert.True(CommonOperation.splitVideo.isVideoComplete1);
        }

        [Fact]
        public void GetVideoWav_LeavesPartsForJoinAudioWav()
        {
            string backup = Path.Combine(media.Root, "Audio");
            Directory.CreateDirectory(backup);
            VideoOperation oper = Loaded(Section(), "a.~!@#$.jpg");

            // Frames 15…45 span both clips, so one part is written per clip. Joined, they last
            // about 30 frames, that is 1 s.
            oper.GetVideoWav(backup, 15, 45, new BackgroundWorker());

            Assert.Equal(new[] { "project_1.wav", "project_2.wav" }, Directory.GetFiles(backup).Select(Path.GetFileName).OrderBy(n => n).ToArray());
            ffmpegOperation.JoinAudioWav(backup);
            Assert.InRange(MediaFixture.Duration(Path.Combine(backup, "project.wav")), 0.95, 1.05);
        }

        [Fact]
        public void WavSetFrameStart_FindsTheBeepOfEachCamera()
        {
            VideoEntity early = new VideoEntity();
            early.list.Add(media.MakeClip("beep1.mp4", 2, 0.5));
            VideoEntity late = new VideoEntity();
            late.list.Add(media.MakeClip("beep2.mp4", 2, 1.2));

            // At 30 fps a beep at 0.5 s falls on frame 15 and one at 1.2 s on frame 36, with one
            // frame earlier also accepted. No InitVideoInfo call is made beforehand.
            Assert.InRange(new VideoOperation("1.~!@#$.jpg", 0, early).WavSetFrameStart(), 14, 15);
            Assert.InRange(new VideoOperation("2.~!@#$.jpg", 1, late).WavSetFrameStart(), 35, 36);
        }
    }
}
