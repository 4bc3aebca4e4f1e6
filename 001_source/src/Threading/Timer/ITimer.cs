using System;

namespace ValnoLio.Frameworks.Threading.Timer
{
    /// <summary>
    /// 定时器触发时激活
    /// </summary>
    /// <param name="sender">对象</param>
    /// <param name="e">定时器事件参数</param>
    public delegate void TickEventHandler(object sender, TickEventEventArgs e);

    /// <summary>
    /// 定时器事件参数
    /// </summary>
    public class TickEventEventArgs : EventArgs
    {
    }

    /// <summary>
    /// 定时器接口：在工作线程上反复激活Tick，两次之间等待Interval毫秒（0为立即再次激活）
    /// </summary>
    public interface ITimer
    {
        /// <summary>
        /// 定时器触发
        /// </summary>
        event TickEventHandler Tick;

        /// <summary>
        /// 触发间隔（毫秒），可在Tick中修改
        /// </summary>
        int Interval { get; set; }

        /// <summary>
        /// 是否正在运行
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// 启动定时器
        /// </summary>
        void Start();

        /// <summary>
        /// 停止定时器
        /// </summary>
        void Abort();
    }
}
