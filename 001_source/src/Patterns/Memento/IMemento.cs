namespace ValnoLio.Frameworks.Patterns.Memento
{
    /// <summary>
    /// 备忘录接口
    /// </summary>
    public interface IMemento
    {
        /// <summary>
        /// 发起人对象
        /// </summary>
        IOriginator Originator { get; set; }

        /// <summary>
        /// 比较两个备忘录的状态是否相同
        /// </summary>
        /// <param name="targetMemento">目标备忘录</param>
        /// <returns>相同返回true</returns>
        bool StateEquals(IMemento targetMemento);
    }
}
