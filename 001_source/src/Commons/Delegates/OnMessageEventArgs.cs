using System;

namespace ValnoLio.Frameworks.Commons.Delegates
{
    /// <summary>
    /// 服务信息事件参数
    /// </summary>
    public class OnMessageEventArgs : EventArgs
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="message">信息</param>
        public OnMessageEventArgs(string message)
        {
            this.message = message;
        }

        /// <summary>
        /// Assigned only in the constructor, so every handler sees the same message; null passes
        /// through unchanged.
        /// </summary>
        private string message;
        /// <summary>
        /// 信息
        /// </summary>
        public string Message
        {
            get { return message; }
        }
    }
}
