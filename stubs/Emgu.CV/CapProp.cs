// 代替 Emgu CV 3 的 Emgu.CV.CvEnum.CapProp（视频采集属性）。
namespace Emgu.CV.CvEnum
{
    /// <summary>
    /// 视频采集属性
    /// </summary>
    public enum CapProp
    {
        /// <summary>下一次读取的帧序号（从0开始）</summary>
        PosFrames = 1,
        /// <summary>总帧数</summary>
        FrameCount = 7
    }
}
