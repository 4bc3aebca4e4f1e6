/*
 * Checks OpencvOperation's frame counting and single-frame export against fixture clips whose
 * brightness encodes the frame number.
 */
using System.IO;
using Syrorix.Video.Base;
using Xunit;

namespace Syrorix.Tests.Base.Media
{
    /// <summary>
    /// OpencvOperation：总帧数与指定帧截图
    /// </summary>
    public class OpencvOperationTests : IClassFixture<MediaFixture>
    {
        private readonly MediaFixture media;

        public OpencvOperationTests(MediaFixture media)
        {
            this.media = media;
        }

        [Fact]
        public void GetVideoFrameCount_CountsFrames()
        {
            // 1.5 s at 30 fps makes 45 frames.
            Assert.Equal(45, OpencvOperation.GetVideoFrameCount(media.MakeClip("count.mp4", 1.5)));
        }

        [Fact]
        public void GetVideoFrame_SavesThatFrameAsJpg()
        {
            string clip = media.MakeClip("frame.mp4", 2);
            string jpg = Path.Combine(media.Root, "frame.jpg");

            Assert.True(new OpencvOperation().GetVideoFrame(clip, jpg, 37));

            Assert.Equal(37, MediaFixture.FrameOf(jpg));
        }

        [Fact]
        public void GetVideoFrame_PastEnd_ReturnsFalse()
        {
            string clip = media.MakeClip("end.mp4", 0.5);

            // A 0.5 s clip has frames 0…14, so a request for frame 20 must return false.
            Assert.False(new OpencvOperation().GetVideoFrame(clip, Path.Combine(media.Root, "end.jpg"), 20));
        }
    }
}
