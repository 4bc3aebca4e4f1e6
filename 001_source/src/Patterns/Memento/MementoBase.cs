/*
 * Base for mementos: it stores the originator that produced the snapshot. By default it treats two
 * mementos as having equal state only when targetMemento.Equals(this) holds, which without an
 * Equals override means they are the same object. Subclasses override StateEquals to compare real
 * state so that Caretaker can skip repeated snapshots.
 */
using System;

namespace ValnoLio.Frameworks.Patterns.Memento
{
    public abstract class MementoBase : IMemento
    {
        /// <summary>
        /// 发起人对象
		/// </summary>
        private IOriginator originator;
        /// <summary>
        /// 发起人对象
		/// </summary>
        public IOriginator Originator
		{
			get{return originator;}
            set { originator = value; }
        }
		

        /// <summary>
        /// 只比较引用否
        /// </summary>
        /// <param name="targetMemento"></param>
        /// <returns></returns>
        public virtual bool StateEquals(IMemento targetMemento)
        {
            // A null targetMemento throws here; Caretaker only calls this after checking that the
            // previous memento exists.
            if (targetMemento.Equals(this))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
