namespace Syrorix.Video.DataEntity
{
    /// <summary>
    /// 分段视频生成状态（按阶段对应，两套写法为同值别名）
    /// </summary>
    public enum SVState
    {
        /// <summary>收集全景帧中</summary>
        INITIAL = 0,
        /// <summary>收集全景帧中（别名）</summary>
        Template = INITIAL,
        /// <summary>全景帧已齐，等待生成视频</summary>
        PANORAMA = 1,
        /// <summary>全景帧已齐，等待生成视频（别名）</summary>
        Finish = PANORAMA,
        /// <summary>视频已生成</summary>
        COMPLETE = 2,
        /// <summary>视频已生成（别名）</summary>
        Complete = COMPLETE
    }
}
