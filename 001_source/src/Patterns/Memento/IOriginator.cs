namespace ValnoLio.Frameworks.Patterns.Memento
{
    /// <summary>
    /// 发起人接口
    /// </summary>
    public interface IOriginator
    {
        /// <summary>
        /// 创建备忘录
        /// </summary>
        /// <returns>备忘录对象</returns>
        IMemento CreateMemento();

        /// <summary>
        /// 设置对象的状态
        /// </summary>
        /// <param name="memento">备忘录对象</param>
        void SetState(IMemento memento);
    }
}
