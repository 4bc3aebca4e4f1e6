namespace Syrorix.Video.DataEntity
{
    /// <summary>
    /// 全景帧拼接状态（按阶段对应，两套写法为同值别名）
    /// </summary>
    public enum StitchState
    {
        /// <summary>已建文件夹，等待帧图片</summary>
        INITIAL = 0,
        /// <summary>已建文件夹，等待帧图片（别名）</summary>
        Split = INITIAL,
        /// <summary>模板已复制，等待拼接</summary>
        SPLIT = 1,
        /// <summary>模板已复制，等待拼接（别名）</summary>
        Template = SPLIT,
        /// <summary>拼接中</summary>
        LOADING = 2,
        /// <summary>拼接中（别名）</summary>
        Stitch = LOADING,
        /// <summary>拼接完成</summary>
        COMPLETE = 3,
        /// <summary>拼接完成（别名）</summary>
        Finish = COMPLETE
    }
}
