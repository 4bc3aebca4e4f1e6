namespace ValnoLio.Frameworks.Commons.Utility
{
    /// <summary>
    /// 序列化格式类型
    /// </summary>
    public enum FormatterType
    {
        /// <summary>
        /// 二进制格式
        /// </summary>
        Binary,
        /// <summary>
        /// SOAP格式
        /// </summary>
        Soap
    }
}
