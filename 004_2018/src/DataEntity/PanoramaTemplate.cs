namespace Syrorix.Video.DataEntity
{
    /// <summary>
    /// 相机模板（VideoTemplate.txt 的一行：编号,名称,文件名）
    /// </summary>
    public class PanoramaTemplate
    {
        #region 属性

        /// <summary>模板编号</summary>
        public long PanoramaTemplateId { get; set; }

        /// <summary>模板名称</summary>
        public string PanoramaTemplateName { get; set; }

        /// <summary>模板文件名（VideoTemplate文件夹下）</summary>
        public string PanoramaTemplateFileName { get; set; }

        #endregion
    }
}
