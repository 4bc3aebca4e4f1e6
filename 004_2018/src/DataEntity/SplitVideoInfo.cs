namespace Syrorix.Video.DataEntity
{
    /// <summary>
    /// 各相机视频帧拆分完成标志
    /// </summary>
    public class SplitVideoInfo
    {
        #region 字段

        /// <summary>相机1拆分完成</summary>
        public bool isVideoComplete1;
        /// <summary>相机2拆分完成</summary>
        public bool isVideoComplete2;
        /// <summary>相机3拆分完成</summary>
        public bool isVideoComplete3;
        /// <summary>相机4拆分完成</summary>
        public bool isVideoComplete4;
        /// <summary>相机5拆分完成</summary>
        public bool isVideoComplete5;
        /// <summary>相机6拆分完成</summary>
        public bool isVideoComplete6;
        /// <summary>相机7拆分完成</summary>
        public bool isVideoComplete7;

        #endregion
    }
}
