/*
 * Keeps bounded undo and redo lists of IMemento snapshots and moves an originator's state back and
 * forth between them. CreateMemento records the current state on the undo list, skipping a copy
 * equal to the last entry unless duplicates are allowed. It also drops the oldest entry at the
 * step limit and clears redo. Undo snapshots the current state onto redo before restoring the
 * newest undo entry, and Redo does the reverse. Each memento carries its originator, so the
 * parameterless Undo and Redo restore without one being passed.
 */
using System;
using System.Collections.Generic;

namespace ValnoLio.Frameworks.Patterns.Memento
{
    using System.Linq;
    /// <summary>
    /// 备忘录支持这个类(参考接口StateSupport)
    ///备忘录支持类 
    ///备忘录支持类,用来设定一个备忘录栈的长度,此长度可以由构造时设定,也可以通过属性来设定. 
    //不断create的备忘录放到undoMementos栈里，如果长度溢出就出栈，最老的就先删掉了； 
    //undo后的备忘录放到Caretaker的redoMementos栈里，redo后又放到undoMementos栈里； 
    //canUndo：如果undoMementos栈不为空，就可以做undo操作，状态回退到undoMementos栈中最后一个备忘录. 
    //canRedo: 如果redoMementos栈不为空，就可以做redo操作，状态前滚到redoMementos栈中最后一个备忘录. 
    ///注意，如果undo/redo操作前没有new一个Caretaker的话，一定要将新状态的备忘录先放到redo或者undo栈中。 
    ///当undo后执行create新备忘录的操作时，需要清空redo栈。
    /// </summary>
    public class Caretaker
    {
        /// <summary>
        /// 支持的步骤
        /// </summary>
        private int supportStepCount = 50;
        /// <summary>
        /// 支持的步骤
        /// </summary>
        public int SupportStepCount
        {
            get { return supportStepCount; }
            set
            {
                // The setter does not trim the undo list. Because CreateMemento removes at most
                // one entry before adding one, a list already longer than a lowered limit keeps
                // its length.
                supportStepCount = value;
            }
        }

        /// <summary>
        /// undo备忘录栈 
        /// </summary>
        private List<IMemento> undoMementos = new List<IMemento>();
        /// <summary>
        /// undo备忘录栈
        /// </summary>
        public List<IMemento> UndoMementos
        {
            get { return undoMementos; }
            set { undoMementos = value; }
        }

        /// <summary>
        /// redo备忘录栈 
        /// </summary>
        private List<IMemento> redoMementos = new List<IMemento>();
        /// <summary>
        /// redo备忘录栈
        /// </summary>
        public List<IMemento> RedoMementos
        {
            get { return redoMementos; }
            set { redoMementos = value; }
        }

        /// <summary>
        /// 判断当前是否可以回退 
        /// </summary>
        public bool CanUndo
        {
            get
            {
                if (UndoMementos.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// 判断当前是否可以回前 
        /// </summary>
        public bool CanRedo
        {
            get
            {
                if (RedoMementos.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        private bool isAllowDuplicate = false;
        /// <summary>
        /// 是否允许相同备忘录存在，如果允许相同备忘录存在，当状态与原状态相同也会存储在备忘录栈中 
        /// </summary>
        public bool IsAllowDuplicate
        {
            get { return isAllowDuplicate; }
            set { isAllowDuplicate = value; }
        }

        /// <summary>
        /// 创建备忘录。并根据需要放到undo或redo备忘录栈中 
        /// </summary>
        /// <param name="originator">发起人对象</param>
        public void CreateMemento(IOriginator originator)
        {
            IMemento memento = originator.CreateMemento();
            // Stamped here as well, so originators that do not derive from OriginatorBase still
            // get restored correctly. The originator must return a non-null memento, or this line
            // throws.
            memento.Originator = originator;
            IMemento prevMemento = null;
            if (UndoMementos.Count > 0)
            {
                prevMemento = UndoMementos[UndoMementos.Count - 1];
            }
            // Only the newest undo entry is compared. With MementoBase's default StateEquals, two
            // separately created mementos count as different, so duplicates are only skipped when
            // a subclass compares real state.
            if (IsAllowDuplicate || prevMemento == null || !memento.StateEquals(prevMemento))
            {
                // At the limit the oldest snapshot is removed first. With the default 50, the 51st
                // create removes index 0 and then adds, keeping 50 entries.
                if (!(UndoMementos.Count < SupportStepCount))
                {//说明栈满了，删除栈底最老的备忘录
                    UndoMementos.RemoveAt(0);
                }
                // Recording a new state after an undo discards the redo history, since it no
                // longer follows from the current state.
                if (CanRedo)
                    RedoMementos.Clear();
                //备忘录压入undo备忘录栈
                UndoMementos.Add(memento);
            }
        }

        /// <summary>
        /// 根据需要将状态回退到某个状态，并将回退后的状态放到redo备忘录栈中 
        /// </summary>
        /// <param name="originator">发起人对象</param>
        public void Undo(IOriginator originator)
        {
            if (CanUndo)
            {
                // Trace: with undo [A1, A2] and current state S, Undo leaves redo [S], restores A2
                // and leaves undo [A1]. A following Redo pushes the A2 state back onto undo and
                // restores S. The redo list has no step limit.
                IMemento memento = originator.CreateMemento();
                RedoMementos.Add(memento);
                //从undo栈上取出最上面的备忘录
                IMemento m = UndoMementos[UndoMementos.Count - 1];
                //将当前状态设置为最上面的备忘录对应的状态 
                m.Originator.SetState(m);
                //删除undo栈上最上面的备忘录 
                UndoMementos.RemoveAt(UndoMementos.Count - 1);
            }
        }

        public void Undo()
        {
            if (CanUndo)
            {
                // Uses the originator stored in the newest undo entry, so the caller does not need
                // to supply one.
                IMemento memento = UndoMementos[UndoMementos.Count - 1];
                Undo(memento.Originator);
            }
        }

        /// <summary>
        /// 根据需要将状态前滚到某个状态，并将前滚后的状态放到undo备忘录栈中 
        /// </summary>
        /// <param name="originator">发起人对象</param>
        public void Redo(IOriginator originator)
        {
            if (CanRedo)
            {
                // Mirrors Undo: the current state is pushed onto undo before the newest redo entry
                // is restored. This push bypasses both the step limit and the duplicate check.
                IMemento memento = originator.CreateMemento();
                UndoMementos.Add(memento);
                //从redo栈上取出最上面的备忘录 
                IMemento m = RedoMementos[RedoMementos.Count - 1];
                //将当前状态设置为最上面的备忘录对应的状态 
                m.Originator.SetState(m);
                //删除redo栈上最上面的备忘录 
                RedoMementos.RemoveAt(RedoMementos.Count - 1);
            }
        }

        public void Redo()
        {
            if (CanRedo)
            {
                // Uses the originator stored in the newest redo entry.
                IMemento memento = RedoMementos[RedoMementos.Count - 1];
                Redo(memento.Originator);
            }
        }
        /// <summary>
        /// 清空所有备忘录
        /// </summary>
        public void Clear()
        {
            // Both lists are emptied, so CanUndo and CanRedo become false together.
            this.UndoMementos.Clear();
            this.RedoMementos.Clear();
        }
    }
}
