/*
 * Checks CommonOperation's file-level helpers on small hand-written inputs in a fresh directory
 * per test. Covered areas: camera lists and INFO.TXT records matched against a card's VIDEO
 * folders, and INFO.TXT and CONT.TXT rewrites after videos are deleted. Also covered: project
 * template resizing with tonal settings carried across, high-speed rig XML files, and frame and
 * time conversions. The rig test reads model XML from Tools\hspt\model under StartupPath.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Syrorix.Tests.Base.Media;
using Syrorix.Video.Base;
using Syrorix.Video.Base.TempAdjust;
using Syrorix.Video.DataEntity;
using Xunit;

namespace Syrorix.Tests.Base.Stitch
{
    /// <summary>
    /// 公共操作：信息盘与存储卡、模板、高速拼接文件、时间换算
    /// </summary>
    [Collection("StartupPath")]
    public class CommonOperationTests : System.IDisposable
    {
        /// <summary>
        /// A new folder for each test instance, removed with its contents in Dispose.
        /// </summary>
        private readonly string dir = StitchData.NewDir();

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private static string Line(int no, string type, string flags = "1,1,1,1,1,1")
        {
            // Builds a record such as 3,V,1,0,1,1,1,1: number, type, then six flags.
            return no + "," + type + "," + flags;
        }

        [Fact]
        public void CameraSectionsComeFromInfoDiskAndCard()
        {
            // The first line is the model and the rest are camera entries. The first entry matches
            // the card's WIFIMAC.TXT.
            File.WriteAllLines(dir + "/CameraVersion.txt", new[] { "TE-SE-6-0001", "AA01,0", "AA02,0", "AA03,0", "AA04,0", "AA05,0", "AA06,0" });
            File.WriteAllLines(dir + "/INFO.TXT", new[] { Line(1, "V"), Line(2, "P"), Line(3, "V", "1,0,1,1,1,1"), Line(4, "V") });
            string card = dir + "/card";
            Directory.CreateDirectory(card + "/MISC");
            File.WriteAllText(card + "/MISC/WIFIMAC.TXT", "AA01,0\r\n");
            // Card folders 0001, 0003 and 0004 hold one, one and two clips, and 0004/b.mp4 is
            // created before 0004/a.mp4.
            foreach (string clip in new[] { "0001/a.mp4", "0003/a.mp4", "0004/b.mp4", "0004/a.mp4" })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(card + "/VIDEO/" + clip));
                File.WriteAllText(card + "/VIDEO/" + clip, "");
            }

            IList<string> version = CommonOperation.GetInfoText(dir + "/CameraVersion.txt");
            ArrayList errors = null;
            // Only V records are kept, in order. A record with a 0 flag is kept and also added to
            // errors, which the call creates from null.
            IList<string> sections = CommonOperation.GetVideoInfoText(dir + "\\INFO.TXT", ref errors);
            List<VideoEntity> videos = CommonOperation.GetVideoSubsection(card, sections);

            // The MAC text is compared without its line break to the second line of the version
            // file.
            Assert.Equal(version[1], CommonOperation.GetWifiMac(card));
            Assert.True(CommonOperation.IsCameraModel(version[0]));
            Assert.Equal(new[] { Line(1, "V"), Line(3, "V", "1,0,1,1,1,1"), Line(4, "V") }, sections);
            Assert.Equal(new[] { Line(3, "V", "1,0,1,1,1,1") }, errors.Cast<string>());
            Assert.Equal(new[] { 1, 1, 2 }, videos.Select(v => v.list.Count));
            // With these arguments, section 2 resolves to 0004/a.mp4. Index 3 is past the three
            // sections and yields an empty string.
            Assert.Equal(card + "/VIDEO/0004/a.mp4", CommonOperation.GetVideoPath(card, 2, version[0], videos, errors, 1));
            Assert.Equal("", CommonOperation.GetVideoPath(card, 3, version[0], videos, errors, 1));
            Assert.Equal(new[] { 1, 2 }, CommonOperation.GetVideoSubsection(card, errors).Select(v => v.list.Count));
            // Counts every clip across all folders: 1 + 1 + 2 = 4.
            Assert.Equal(4, CommonOperation.GetVideoCount(card));

            foreach (string clip in new[] { "2/a.mp4", "10/a.mp4", "10/b.mp4" })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(dir + "/card2/VIDEO/" + clip));
                File.WriteAllText(dir + "/card2/VIDEO/" + clip, "");
            }
            // Folders 2 and 10 come back as 2 then 10 (counts 1 and 2), which is numeric order;
            // text order would put 10 first.
            Assert.Equal(new[] { 1, 2 }, CommonOperation.GetVideoSubsection(dir + "/card2", new ArrayList()).Select(v => v.list.Count));
        }

        [Fact]
        public void DeletingVideosKeepsPhotoRecordsAndClearsCounters()
        {
            int frame, second;
            string type;
            File.WriteAllLines(dir + "/INFO.TXT", new[] { Line(1, "V"), Line(2, "P"), Line(3, "V"), Line(4, "P") });
            File.WriteAllText(dir + "/CONT.TXT", "V,900,30");

            Assert.True(CommonOperation.CheckInfo(dir));
            // With true, the V records are dropped and the P records renumbered: 2,P becomes 1,P
            // and 4,P becomes 2,P.
            IList<string> content = CommonOperation.GetInfoVideo(dir, out frame, out second, out type, true);
            Assert.True(CommonOperation.EditCONT(dir, frame, second));

            Assert.Equal(new[] { Line(1, "P"), Line(2, "P") }, content);
            // CONT.TXT keeps its type, and both counters are reset to zero.
            Assert.Equal("V,0,0", File.ReadAllText(dir + "/CONT.TXT"));
            File.WriteAllText(dir + "/INFO.TXT", "1,V,1,x");
            // A malformed record, here with a non-numeric field and too few flags, makes CheckInfo
            // return false.
            Assert.False(CommonOperation.CheckInfo(dir));
        }

        [Fact]
        public void ChangePtSizeDecryptsResizesAndKeepsTonal()
        {
            string project = dir + "\\Project.pts", frame = dir + "\\PTGuiTemplate.pts";
            // Worked case: the fourth argument sets the width and the height is half of it, so
            // 1500 gives 750, and later 4000 gives 2000.
            Assert.True(CommonOperation.ChangePtSize(StitchData.WriteEncryptedTemplate(dir, 6), project, 8192, 1500, true, true));
            Assert.Contains("p w1500 h750 f2 v360 n\"JPEG q100\"", File.ReadAllLines(project));
            // The six image lines are listed in order with their 640x480 size.
            Assert.Equal(Enumerable.Range(1, 6).Select(k => "#-imgfile 640 480 \"" + k + ".~!@#$.jpg\""), CommonOperation.GetPixInfoText(project));

            TonalEntity tonal = TempOperation.LoadTempInfo(project);
            // Tonal values read from the template: brightness 0.5, contrast 0, highlight 20, auto
            // on, start off.
            Assert.Equal(new object[] { 0.5m, 0m, 20m, true, false }, new object[] { tonal.Brightness, tonal.Contrast, tonal.Highlight, tonal.IsAuto, tonal.IsStart });
            tonal.Brightness = 0.8m;
            tonal.IsStart = true;
            TempOperation.SaveTemp(project, tonal);
            // The edited tonal block must survive a second resize into another file.
            Assert.True(CommonOperation.ChangePtSize(project, frame, 2000, 4000, false, false));

            Assert.Contains("p w4000 h2000 f2 v360 n\"JPEG q100\"", File.ReadAllLines(frame));
            Assert.Equal(0.8m, TempOperation.LoadTempInfo(frame).Brightness);
            Assert.True(TempOperation.LoadTempInfo(frame).IsStart);
            // A missing source file returns false.
            Assert.False(CommonOperation.ChangePtSize(dir + "\\missing.pts", frame, 2000, 4000, false, false));
        }

        [Fact]
        public void HighSpeedRigFilesCarryGeometrySyncStartsAndOutput()
        {
            string model = Application.StartupPath + "\\Tools\\hspt\\model\\";
            List<VideoOperation> videos = new List<VideoOperation>();
            foreach (string[] clips in new[] { new[] { "a1.mp4", "a2.mp4" }, new[] { "b.mp4" } })
            {
                VideoEntity entity = new VideoEntity();
                entity.list.AddRange(clips);
                // Camera 0 has two clips at current frame 10, and camera 1 has one clip at current
                // frame 4 (10 - 6*1).
                videos.Add(new VideoOperation("x.jpg", videos.Count, entity) { currentFrame = 10 - 6 * videos.Count });
            }

            // Writes 6pt4.xml beside the project, holding six cameras at 1500x750 plus per-camera
            // geometry such as yaw 60, pitch -10, fov 120 on the second element.
            Assert.True(CommonOperation.CopyNewHsPt(StitchData.WriteEncryptedTemplate(dir, 6), dir + "\\Project.pts", true, 6));
            CommonOperation.ChangeHsPtStart(model + "6pt1.xml", dir + "\\synced.xml", videos, 0, 4, 10, true, false);
            // Worked case: with a start of 0, each camera keeps its own current frame (10 and 4).
            // With 100, each gets 100 plus its lead over the 4, so 100+6 = 106 and 100+0 = 100.
            // Every clip of a camera shares one start, and cameras are numbered from 1.
            CommonOperation.ChangeHsPtStart(model + "6pt1.xml", dir + "\\later.xml", videos, 100, 4, 10, true, false);
            // With the last flag set, the clip list becomes one file per camera, 1.mp4 and 2.mp4,
            // each starting at frame 0.
            CommonOperation.ChangeHsPtStart(model + "6pt1.xml", dir + "\\copied.xml", videos, 100, 4, 10, true, true);
            // The output element gets width 4000, a height of half that, and the given file path.
            CommonOperation.ChangeHsPtSize(model + "6pt2.xml", dir + "\\6pt2.xml", 4000, true, "D:\\out\\video.mp4");

            XElement rig = XDocument.Load(dir + "/6pt4.xml").Root;
            Assert.Equal(new[] { "6", "1500", "750" }, new[] { "cameras", "width", "height" }.Select(a => (string)rig.Attribute(a)));
            Assert.Equal(new[] { "60", "-10", "120" }, new[] { "yaw", "pitch", "fov" }.Select(a => (string)rig.Elements().ElementAt(1).Attribute(a)));
            Assert.Equal(new[] { "1 10 a1.mp4", "1 10 a2.mp4", "2 4 b.mp4" }, Videos(dir + "/synced.xml"));
            Assert.Equal(new[] { "1 106 a1.mp4", "1 106 a2.mp4", "2 100 b.mp4" }, Videos(dir + "/later.xml"));
            Assert.Equal(new[] { "1 0 1.mp4", "2 0 2.mp4" }, Videos(dir + "/copied.xml"));
            XElement output = XDocument.Load(dir + "/6pt2.xml").Root.Element("output");
            Assert.Equal(new[] { "4000", "2000", "D:\\out\\video.mp4" }, new[] { "width", "height", "file" }.Select(a => (string)output.Attribute(a)));
        }

        private static IEnumerable<string> Videos(string path)
        {
            // Produces one string per video element: camera, start_frame and file.
            return XDocument.Load(path).Root.Elements("video").Select(v => v.Attribute("camera").Value + " " + v.Attribute("start_frame").Value + " " + v.Attribute("file").Value);
        }

        [Fact]
        public void FramesAndTimesConvert()
        {
            string start, frameStart;
            // 1875 frames at 30 fps is 62.5 s. The whole seconds give 00:01:02.000, and the
            // remaining 15 frames give 00:00:00.500.
            CommonOperation.GetStartTime(1875, 30, out start, out frameStart);
            // A local fixture whose root is deleted when the using block ends.
            using (MediaFixture media = new MediaFixture())
            {
                VideoInfo info = ffmpegOperation.GetVideoInfo(media.MakeClip("c.mp4", 2));
                Assert.Equal(30, info.Fps);
                Assert.Equal(55, info.FrameCount);
            }

            // The same 62.5 s written as one time with milliseconds.
            Assert.Equal("00:01:02.500", CommonOperation.GetDatetime(1875, 30));
            // 75 frames / 30 fps = 2.5 s.
            Assert.Equal(2.5, CommonOperation.fpsConvertSecond(30, 75));
            Assert.Equal(new[] { "00:01:02.000", "00:00:00.500" }, new[] { start, frameStart });
            // The value before "fps" is taken, not the tbr value.
            Assert.Equal(29.97, CommonOperation.GetVideoFps("Stream #0:0: Video: h264, yuv420p, 1920x1080, 29.97 fps, 30 tbr"));
            // 1 min 23.45 s = 83.45, compared to three decimal places.
            Assert.Equal(83.45, CommonOperation.TimeConvertSeconds("00:01:23.45"), 3);
        }
    }
}
