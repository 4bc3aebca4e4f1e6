using System;

namespace ValnoLio.Frameworks
{
    /// <summary>
    /// 框架异常
    /// </summary>
    [Serializable]
    public class FrameworksException : Exception
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="message">异常信息</param>
        public FrameworksException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="message">异常信息</param>
        /// <param name="innerException">内部异常</param>
        public FrameworksException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
