/*
 * Runs Tick repeatedly on a background thread started by Start, pausing Interval milliseconds
 * between calls; Abort ends the loop and wakes any pause early. A generation counter ties each
 * thread to one Start. Start and Abort both bump it under lockHelper, and a Run loop exits once
 * its captured number differs. A thread left from an earlier start therefore stops even when the
 * timer is restarted before that thread notices. Interval is read again after every tick, so a
 * handler may change it.
 */
using System;
using System.Threading;

namespace ValnoLio.Frameworks.Threading.Timer
{
    /// <summary>
    /// 以独立后台线程运行的定时器
    /// </summary>
    public class ThreadTimer : ITimer
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="interval">触发间隔（毫秒）</param>
        public ThreadTimer(int interval)
        {
            Interval = interval;
        }

        private readonly object lockHelper = new object();
        private readonly AutoResetEvent wake = new AutoResetEvent(false);
        /// <summary>
        /// Volatile so the worker thread sees changes made by Start and Abort without taking the
        /// lock.
        /// </summary>
        private volatile int generation;
        private volatile bool isActive;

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
            get { return isActive; }
        }

        /// <summary>
        /// 启动定时器
        /// </summary>
        public void Start()
        {
            lock (lockHelper)
            {
                if (isActive)
                    return;
                isActive = true;
                // First Start sets generation 1, Abort sets 2, and a new Start sets 3. The old
                // thread, holding 1, leaves its loop while the new one runs.
                int current = ++generation;
                Thread thread = new Thread(() => Run(current));
                thread.IsBackground = true;
                thread.Start();
            }
        }

        /// <summary>
        /// 停止定时器
        /// </summary>
        public void Abort()
        {
            lock (lockHelper)
            {
                isActive = false;
                generation++;
                // Wakes a waiting thread at once instead of letting it sleep out the interval.
                // Being an AutoResetEvent, a Set with no waiter stays signalled until the next
                // wait, which then returns immediately.
                wake.Set();
            }
        }

        #endregion

        private void Run(int current)
        {
            while (isActive && current == generation)
            {
                // Copied to a local so a handler removed on another thread between the null check
                // and the call cannot cause a NullReferenceException.
                TickEventHandler handler = Tick;
                try
                {
                    if (handler != null)
                        handler(this, new TickEventEventArgs());
                }
                catch (Exception)
                {
                    //停止过程中回调访问已释放的资源而引发的异常不再抛出
                    if (isActive && current == generation)
                        throw;
                }
                int interval = Interval;
                // An Interval of 0 or less means the next tick follows at once. The state check
                // avoids waiting after Abort or a restart.
                if (interval > 0 && isActive && current == generation)
                    wake.WaitOne(interval);
            }
        }
    }
}
