namespace ValnoLio.Frameworks.Threading.Timer
{
    /// <summary>
    /// 异步定时器：Tick在调用者之外的后台线程上反复激活
    /// </summary>
    public class AsyncTimer : ThreadTimer
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="interval">触发间隔（毫秒）</param>
        public AsyncTimer(int interval)
            : base(interval)
        {
        }
    }
}
