namespace Syrorix.Video.DataEntity
{
    /// <summary>
    /// 一帧全景图的拼接对象
    /// </summary>
    public class StitchPano
    {
        #region 属性

        /// <summary>帧序号</summary>
        public int Id { get; set; }

        /// <summary>帧文件夹路径（各相机帧图片与PTGuiTemplate.pts）</summary>
        public string FilePath { get; set; }

        /// <summary>拼接状态</summary>
        public StitchState State { get; set; }

        #endregion
    }
}
