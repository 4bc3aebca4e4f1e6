namespace Syrorix.Video.Base.TempAdjust
{
    /// <summary>
    /// 模板色调参数
    /// </summary>
    public class TonalEntity
    {
        #region 属性

        /// <summary>亮度（0~1，默认0.5）</summary>
        public decimal Brightness { get; set; }

        /// <summary>对比度（-1~1，默认0）</summary>
        public decimal Contrast { get; set; }

        /// <summary>饱和度（-1~1，默认0）</summary>
        public decimal Saturation { get; set; }

        /// <summary>提升阴影（0~20，默认20）</summary>
        public decimal Shadow { get; set; }

        /// <summary>减少高光（0~20，默认20）</summary>
        public decimal Highlight { get; set; }

        /// <summary>自动阴影高光</summary>
        public bool IsAuto { get; set; }

        /// <summary>启用色调调节</summary>
        public bool IsStart { get; set; }

        #endregion
    }
}
