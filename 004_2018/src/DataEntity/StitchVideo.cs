namespace Syrorix.Video.DataEntity
{
    /// <summary>
    /// 由全景帧生成的一段视频
    /// </summary>
    public class StitchVideo
    {
        #region 属性

        /// <summary>视频序号</summary>
        public int Id { get; set; }

        /// <summary>生成状态</summary>
        public SVState State { get; set; }

        /// <summary>已收集的全景帧数</summary>
        public int Count { get; set; }

        /// <summary>全景帧所在文件夹</summary>
        public string FilePath { get; set; }

        #endregion
    }
}
