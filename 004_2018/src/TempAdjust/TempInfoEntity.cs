namespace Syrorix.Video.Base.TempAdjust
{
    /// <summary>
    /// 分段模板信息
    /// </summary>
    public class TempInfoEntity
    {
        #region 属性

        /// <summary>模板来源路径</summary>
        public string TempPath { get; set; }

        /// <summary>本地模板路径（Temp\templates\Project_帧.pts）</summary>
        public string LocalTempPath { get; set; }

        /// <summary>模板起用的帧</summary>
        public int Frame { get; set; }

        /// <summary>起用时间点（时:分:秒）</summary>
        public string TimePoint { get; set; }

        #endregion
    }
}
