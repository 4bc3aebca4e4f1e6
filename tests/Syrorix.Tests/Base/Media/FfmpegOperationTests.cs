/*
 * Drives ffmpegOperation against small clips made with ffmpeg inside one MediaFixture that all
 * tests of this class share, so tests mostly keep to separate subfolders or file names under
 * media.Root. Results are checked from the outside. ffprobe reports sizes, frame counts, durations
 * and codecs. Single frames are extracted to PNG and their pixels sampled. The fixture's
 * brightness code tells which source frame a picture shows. Tests run one after another because
 * the assembly turns off parallel runs.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Syrorix.Video.Base;
using Syrorix.Video.DataEntity;
using Xunit;

namespace Syrorix.Tests.Base.Media
{
    /// <summary>
    /// ffmpegOperation：经 Tools\ffmpeg.exe 的视频合成、补地、转换、合并、音频与信息
    /// </summary>
    public class FfmpegOperationTests : IClassFixture<MediaFixture>
    {
        /// <summary>
        /// A single fixture instance serves the whole class, so its Root and the clips made in it
        /// persist across these tests.
        /// </summary>
        private readonly MediaFixture media;

        public FfmpegOperationTests(MediaFixture media)
        {
            this.media = media;
        }

        /// <summary>
        /// Creates a subfolder of the shared root, or reuses it if it already exists. Because the
        /// root is shared, each test needs its own folder name.
        /// </summary>
        private string NewDir(string name)
        {
            string dir = Path.Combine(media.Root, name);
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// A solid red 64x8 PNG, as wide as the 64-pixel test videos. The bottom-pixel checks (R
        /// above 200, G or B below 60) can tell it from the sources.
        /// </summary>
        private static string MakeFill(string dir)
        {
            string fill = Path.Combine(dir, "Fill.png");
            using (Bitmap bitmap = new Bitmap(64, 8))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.Red);
                bitmap.Save(fill, ImageFormat.Png);
            }
            return fill;
        }

        private static Color BottomColor(string video, string dir)
        {
            string frame = Path.Combine(dir, "bottom.png");
            // -y lets repeated calls overwrite the same bottom.png, and -frames:v 1 decodes only
            // the first frame.
            MediaFixture.Run("ffmpeg", string.Format("-nostdin -v error -y -i \"{0}\" -frames:v 1 \"{1}\"", video, frame));
            using (Bitmap bitmap = new Bitmap(frame))
            {
                // Samples the middle column on the second row from the bottom, which lies inside
                // an 8-pixel band laid along the bottom edge.
                return bitmap.GetPixel(bitmap.Width / 2, bitmap.Height - 2);
            }
        }

        /// <summary>
        /// Good runs without the fill and Size with it. In each case the bottom pixel must be red
        /// exactly when isFill is true.
        /// </summary>
        [Theory]
        [InlineData(CodeType.Good, false)]
        [InlineData(CodeType.Size, true)]
        public void StitchVideo_NumberedFrames_MakeVideoOfResolution(CodeType codeType, bool isFill)
        {
            string dir = NewDir("Video" + codeType);
            // The image sequence is numbered 0001.jpg…0010.jpg, because ffmpeg's numbering starts
            // at 1. StitchVideo turns these ten frames into video.mp4 in the same folder.
            MediaFixture.Run("ffmpeg", string.Format("-nostdin -v error -f lavfi -i testsrc=s=64x32:r=30 -frames:v 10 \"{0}/%04d.jpg\"", dir));
            string fill = MakeFill(media.Root);

            Assert.True(ffmpegOperation.StitchVideo(dir, 64, 30, codeType, "300", fill, isFill));

            string video = Path.Combine(dir, "video.mp4");
            // ffprobe prints width, height and frame count one per line. Removing \r lets Windows
            // line endings compare equal.
            Assert.Equal("64\n32\n10", MediaFixture.Probe(video, "stream=width,height,nb_frames").Replace("\r", ""));
            Assert.Equal(isFill, BottomColor(video, dir).R > 200 && BottomColor(video, dir).G < 60);
        }

        [Fact]
        public void FillVideo_OverlaysFillAtBottom()
        {
            string dir = NewDir("Fill");
            // A plain blue 0.3 s video named video.mp4 is the input. The overlaid result is read
            // back from FillVideo.mp4 beside it.
            MediaFixture.Run("ffmpeg", string.Format("-nostdin -v error -f lavfi -i color=c=blue:s=64x32:r=30:d=0.3 \"{0}/video.mp4\"", dir));

            Assert.True(ffmpegOperation.FillVideo(dir, MakeFill(dir)));

            Color bottom = BottomColor(Path.Combine(dir, "FillVideo.mp4"), dir);
            // Requiring B below 60 rules out the blue source, so the bottom pixel must come from
            // the fill.
            Assert.True(bottom.R > 200 && bottom.B < 60);
        }

        [Fact]
        public void ChangeVideo_CopiesToTempVideo()
        {
            string dir = NewDir("Change");
            // 0.5 s at 30 fps gives 15 frames, and TempVideo.mp4 must keep all 15.
            File.Copy(media.MakeClip("change.mp4", 0.5), Path.Combine(dir, "video.mp4"));

            Assert.True(ffmpegOperation.ChangeVideo(dir));

            Assert.Equal("15", MediaFixture.Probe(Path.Combine(dir, "TempVideo.mp4"), "stream=nb_frames"));
        }

        [Fact]
        public void JoinVideo_ConcatenatesPartsInNameOrder()
        {
            string dir = NewDir("Join");
            // The parts hold 15 frames numbered 0…14 and 30 frames numbered 15…44, so a complete
            // join has 15 + 30 = 45 frames.
            File.Copy(media.MakeClip("j1.mp4", 0.5, 1, 0), Path.Combine(dir, "video_1.mp4"));
            File.Copy(media.MakeClip("j2.mp4", 1, 1, 15), Path.Combine(dir, "video_2.mp4"));

            ffmpegOperation.JoinVideo(dir);

            // Single() throws unless exactly one video*.mp4 is left, so the parts must be gone
            // after the join, along with the list file.
            string joined = Directory.GetFiles(dir, "video*.mp4").Single();
            Assert.Equal("45", MediaFixture.Probe(joined, "stream=nb_frames"));
            Assert.False(File.Exists(Path.Combine(dir, "videolist.txt")));
        }

        [Fact]
        public void GetVideoWav_PartsJoinedByJoinAudioWav()
        {
            string dir = NewDir("Wav files");
            string clip = media.MakeClip("wav.mp4", 2);

            // The two calls cover 30 and 15 frames. At 30 fps that is 1.0 s + 0.5 s = 1.5 s, the
            // expected length of the joined file.
            ffmpegOperation.GetVideoWav(clip, dir, 0, 30, 30, 1);
            ffmpegOperation.GetVideoWav(clip, dir, 30, 45, 30, 2);
            ffmpegOperation.JoinAudioWav(dir);

            // Only project.wav may remain, because the join consumes the part files.
            Assert.Equal(new[] { "project.wav" }, Directory.GetFiles(dir).Select(Path.GetFileName).ToArray());
            Assert.InRange(MediaFixture.Duration(Path.Combine(dir, "project.wav")), 1.45, 1.55);
            // The clip is silent until its beep at 0.5 s. With reset=0, astats accumulates, so the
            // last printed peak covers the whole first 0.4 s and must still be -inf.
            Assert.EndsWith("Peak_level=-inf", MediaFixture.Run("ffmpeg", string.Format("-nostdin -v error -i \"{0}\" -t 0.4 -af astats=metadata=1:reset=0,ametadata=print:key=lavfi.astats.Overall.Peak_level:file=- -f null -", Path.Combine(dir, "project.wav"))).Trim());
        }

        [Fact]
        public void SyntheticAudioAndVideo_WritesVideoWithSoundBesideBackup()
        {
            // SyntheticAudioAndVideo is given the Backup folder and writes video.mp4 one level up,
            // in Out/PanoramaVideo.
            string backup = Path.Combine(media.Root, "Out\\PanoramaVideo\\Backup");
            Directory.CreateDirectory(backup);
            string clip = media.MakeClip("syn.mp4", 1);
            // Both inputs come from the same 1 s clip: a video-only video_1.mp4 and a separate
            // project.wav. Their paths use forward slashes in the ffmpeg arguments.
            MediaFixture.Run("ffmpeg", string.Format("-nostdin -v error -i \"{0}\" -an \"{1}/video_1.mp4\"", clip, backup.Replace('\\', '/')));
            MediaFixture.Run("ffmpeg", string.Format("-nostdin -v error -i \"{0}\" -vn \"{1}/project.wav\"", clip, backup.Replace('\\', '/')));

            Assert.True(ffmpegOperation.SyntheticAudioAndVideo(backup));

            string video = Path.Combine(media.Root, "Out/PanoramaVideo/video.mp4");
            Assert.Equal("30", MediaFixture.Probe(video, "stream=nb_frames"));
            // The output's first audio stream must be AAC, which shows the wav was muxed in.
            Assert.Equal("aac", MediaFixture.Probe(video, "stream=codec_name", "a:0"));
        }

        [Fact]
        public void GetVideoInfo_ReadsDurationFpsAndFrameCount()
        {
            string video = Path.Combine(media.Root, "info.mp4");
            MediaFixture.Run("ffmpeg", string.Format("-nostdin -v error -f lavfi -i testsrc=s=32x16:r=30:d=2 \"{0}\"", video));

            VideoInfo info = ffmpegOperation.GetVideoInfo(video);

            // Time for the 2 s testsrc clip is expected with two decimals.
            Assert.Equal("00:00:02.00", info.Time);
            Assert.Equal(30, info.Fps);
            Assert.Equal(55, info.FrameCount);
        }

        [Fact]
        public void GetVideoInfo_NotAVideo_ReturnsNull()
        {
            string text = Path.Combine(media.Root, "info.txt");
            File.WriteAllText(text, "no video");

            // A file ffmpeg cannot read as video gives null rather than an exception.
            Assert.Null(ffmpegOperation.GetVideoInfo(text));
        }

        [Fact]
        public void SplitCopyVideo_AfterSync_CutsFromStartFrame()
        {
            string clip = media.MakeClip("split.mp4", 2);
            string cut = Path.Combine(media.Root, "cut.mp4");

            // Frame 30 is a keyframe of the fixture clip (-g 15). The cut's first picture must
            // therefore show frame 30, and the cut must last about 0.5 s.
            Assert.True(ffmpegOperation.SplitCopyVideo(clip, cut, 30, 10, 0.5));

            string frame = Path.Combine(media.Root, "cut.png");
            MediaFixture.Run("ffmpeg", string.Format("-nostdin -v error -i \"{0}\" -frames:v 1 \"{1}\"", cut, frame));
            Assert.Equal(30, MediaFixture.FrameOf(frame));
            Assert.InRange(MediaFixture.Duration(cut, "v:0"), 0.45, 0.55);
        }

        [Fact]
        public void GetVideoAllImage_WritesNumberedImagesFromStartFrame()
        {
            string dir = NewDir("All");
            string clip = media.MakeClip("all.mp4", 2);

            // Five images start at source frame 10. They are numbered from 1 and carry the _2
            // suffix from the last argument, so image 1 shows frame 10 and image 5 shows frame 14.
            ffmpegOperation.GetVideoAllImage(clip, dir, 10, 5, 30, 2);

            Assert.Equal(10, MediaFixture.FrameOf(Path.Combine(dir, "Image000001_2.jpg")));
            Assert.Equal(14, MediaFixture.FrameOf(Path.Combine(dir, "Image000005_2.jpg")));
        }
    }
}
