namespace Syrorix.Video.DataEntity
{
    /// <summary>
    /// 编码方式（界面码率下拉框的序号）
    /// </summary>
    public enum CodeType
    {
        /// <summary>动态码率</summary>
        Good = 0,
        /// <summary>额定码率</summary>
        Size = 1
    }
}
