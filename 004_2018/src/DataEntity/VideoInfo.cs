namespace Syrorix.Video.DataEntity
{
    /// <summary>
    /// ffmpeg读取的视频信息
    /// </summary>
    public class VideoInfo
    {
        #region 属性

        /// <summary>
        /// 时长（00:00:00.00）
        /// </summary>
        public string Time { get; set; }

        /// <summary>
        /// 帧率
        /// </summary>
        public double Fps { get; set; }

        /// <summary>
        /// 总帧数
        /// </summary>
        public long FrameCount { get; set; }

        #endregion
    }
}
