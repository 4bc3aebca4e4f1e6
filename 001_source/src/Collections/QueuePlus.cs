using System.Collections.Generic;

namespace ValnoLio.Frameworks.Collections
{
    /// <summary>
    /// 支持批量入队、出队的队列
    /// </summary>
    /// <typeparam name="T">元素类型</typeparam>
    public class QueuePlus<T> : Queue<T>
    {
        /// <summary>
        /// 将一组元素依次入队
        /// </summary>
        /// <param name="items">元素集合</param>
        public void EnqueueRange(IEnumerable<T> items)
        {
            foreach (T item in items)
                Enqueue(item);
        }

        /// <summary>
        /// 依次出队指定个数的元素
        /// </summary>
        /// <param name="count">出队个数</param>
        /// <returns>出队的元素数组</returns>
        public T[] DequeueRangeToArray(int count)
        {
            // count must not exceed Count, because Dequeue throws on an empty queue after earlier
            // elements are already removed. Zero returns an empty array.
            T[] result = new T[count];
            for (int i = 0; i < count; i++)
                result[i] = Dequeue();
            return result;
        }
    }
}
