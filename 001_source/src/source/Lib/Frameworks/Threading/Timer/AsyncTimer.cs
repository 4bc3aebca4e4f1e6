using System;
using System.Threading;

namespace ValnoLio.Frameworks.Threading.Timer
{
    /// <summary>
    /// 以线程池异步回调运行的定时器
    /// </summary>
    public class AsyncTimer : ITimer
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="interval">触发间隔（毫秒）</param>
        public AsyncTimer(int interval)
        {
            Interval = interval;
        }

        private readonly object lockHelper = new object();
        private System.Threading.Timer timer;
        private object token;

        #region ITimer 成员

        /// <summary>
        /// 定时器触发
        /// </summary>
        public event TickEventHandler Tick;

        /// <summary>
        /// 触发间隔（毫秒），可在Tick中修改
        /// </summary>
        public int Interval { get; set; }

        /// <summary>
        /// 是否正在运行
        /// </summary>
        public bool IsActive
        {
            get { return timer != null; }
        }

        /// <summary>
        /// 启动定时器
        /// </summary>
        public void Start()
        {
            lock (lockHelper)
            {
                if (timer != null)
                    return;
                token = new object();
                timer = new System.Threading.Timer(Callback, token, Timeout.Infinite, Timeout.Infinite);
                timer.Change(0, Timeout.Infinite);
            }
        }

        /// <summary>
        /// 停止定时器
        /// </summary>
        public void Abort()
        {
            lock (lockHelper)
            {
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
            }
        }

        #endregion

        private void Callback(object state)
        {
            if (state != token)
                return;
            TickEventHandler handler = Tick;
            if (handler != null)
                handler(this, new TickEventEventArgs());
            lock (lockHelper)
            {
                if (timer != null && state == token)
                    timer.Change(Math.Max(Interval, 0), Timeout.Infinite);
            }
        }
    }
}
