/*
 * Checks that FileInformation splits a Windows-style full path into a name, an extension with its
 * dot, and a directory with its trailing backslash. A name without a dot gets an empty extension,
 * and null content is accepted.
 */
using ValnoLio.Frameworks.IO.FileSystem;
using Xunit;

namespace Syrorix.Tests.Frameworks
{
    public class FileInformationTests
    {
        [Fact]
        public void SplitsFullNameIntoNameExtensionAndDirectory()
        {
            FileInformation video = new FileInformation("D:\\cam1\\video.mp4", new byte[] { 1 });
            Assert.Equal("video.mp4", video.Name);
            Assert.Equal(".mp4", video.Extension);
            Assert.Equal("D:\\cam1\\", video.DirectoryName);

            FileInformation info = new FileInformation("D:\\rig\\info", null);
            Assert.Equal("", info.Extension);
        }
    }
}
