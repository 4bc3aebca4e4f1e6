using System;

namespace ValnoLio.Frameworks.Commons.Delegates
{
    /// <summary>
    /// 数据到达时激活
    /// </summary>
    /// <typeparam name="T">数据类型</typeparam>
    /// <param name="sender">对象</param>
    /// <param name="e">数据事件参数</param>
    public delegate void DataAvailableEventHandler<T>(object sender, DataEventArgs<T> e);

    /// <summary>
    /// 数据事件参数
    /// </summary>
    /// <typeparam name="T">数据类型</typeparam>
    public class DataEventArgs<T> : EventArgs
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="data">数据</param>
        public DataEventArgs(T data)
        {
            this.data = data;
        }

        /// <summary>
        /// Set once in the constructor and exposed read-only. For an array payload, handlers
        /// receive the same instance and can still change its contents.
        /// </summary>
        private T data;
        /// <summary>
        /// 数据
        /// </summary>
        public T Data
        {
            get { return data; }
        }
    }
}
