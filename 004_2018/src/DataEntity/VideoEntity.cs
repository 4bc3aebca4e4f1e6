using System.Collections.Generic;

namespace Syrorix.Video.DataEntity
{
    /// <summary>
    /// 一台相机一个分段的视频
    /// </summary>
    public class VideoEntity
    {
        #region 属性

        /// <summary>
        /// 分段的总帧数（由VideoOperation.InitVideoInfo异步填写）
        /// </summary>
        public long FrameCount { get; set; }

        /// <summary>
        /// 分段包含的视频文件路径（按录制顺序）
        /// </summary>
        public List<string> list = new List<string>();

        #endregion
    }
}
