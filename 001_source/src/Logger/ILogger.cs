using System;

namespace ValnoLio.Frameworks.Logger
{
    /// <summary>
    /// 日志接口
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// 记录调试信息
        /// </summary>
        /// <param name="message">信息</param>
        void Debug(object message);

        /// <summary>
        /// 记录调试信息及异常
        /// </summary>
        /// <param name="message">信息</param>
        /// <param name="ex">异常</param>
        void Debug(object message, Exception ex);

        /// <summary>
        /// 记录错误信息
        /// </summary>
        /// <param name="message">信息</param>
        void Error(object message);

        /// <summary>
        /// 记录错误信息及异常
        /// </summary>
        /// <param name="message">信息</param>
        /// <param name="ex">异常</param>
        void Error(object message, Exception ex);
    }
}
