namespace Syrorix.Video.DataEntity
{
    /// <summary>
    /// 相机数据删除方式（中英文写法为同值别名）
    /// </summary>
    public enum DelType
    {
        /// <summary>删除全部数据</summary>
        AllData = 0,
        /// <summary>删除全部数据（别名）</summary>
        全部 = AllData,
        /// <summary>只删除视频数据</summary>
        Video = 1,
        /// <summary>只删除视频数据（别名）</summary>
        视频 = Video
    }
}
