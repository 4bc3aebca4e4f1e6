/*
 * Base for originators: subclasses supply GetMemento to capture their state and SetState to
 * restore it. CreateMemento wraps GetMemento and stamps the result with this originator, so
 * Caretaker can later restore it without being told the owner.
 */
namespace ValnoLio.Frameworks.Patterns.Memento
{
    public abstract class OriginatorBase:IOriginator
    {
        /// <summary>
        /// 设置对象的状态
        /// </summary>
        /// <param name="memento">备忘录对象</param>
        public abstract void SetState(IMemento memento);

        /// <summary>
        /// 获取对象当前状态
        /// </summary>
        protected abstract IMemento GetMemento();

        /// <summary>
        /// 创建备忘录
        /// </summary>
        /// <returns>备忘录对象</returns>
        public IMemento CreateMemento()
        {
            IMemento memento = GetMemento();
            // A null from GetMemento is returned unchanged, but Caretaker.CreateMemento then fails
            // when it sets Originator on it.
            if (memento != null)
            {
                memento.Originator = this;
            }
            return memento;
        }
    }
}
