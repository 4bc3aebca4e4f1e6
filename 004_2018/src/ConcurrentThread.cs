/*
 * Caps how many background worker threads run at once by keeping up to MaxConcurrentNum started
 * threads in a list. AddThread starts a new thread while the list has room, and once it is full it
 * reuses the slot of the first thread that has finished. If every thread in a full list is still
 * running, it returns false and starts nothing, so the caller must retry later. GetAliveCount
 * reports how many slots are free. The list is read and changed without locking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Syrorix.Video.Base
{
    /// <summary>
    /// 线程操作类
    /// </summary>
    public class ConcurrentThread
    {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="ConcurrentNum">最大并发数</param>
        public ConcurrentThread(int ConcurrentNum)
        {
            // The cap is never checked, so 0 or a negative number makes AddThread return false on
            // every call.
            MaxConcurrentNum = ConcurrentNum;
        }
        /// <summary>
        /// 最大并发数
        /// </summary>
        int MaxConcurrentNum;
        /// <summary>
        /// 线程集
        /// </summary>
        List<Thread> threadList = new List<Thread>();
        /// <summary>
        /// 添加线程
        /// </summary>
        /// <param name="method"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool AddThread(Action<object> method, object param)
        {
            //线程数小于最大并发数
            if (threadList.Count < MaxConcurrentNum)
            {
                // method.Invoke binds as a ParameterizedThreadStart, so param is handed to the
                // Action when the thread starts. Background threads do not keep the process alive
                // at exit.
                Thread t = new Thread(method.Invoke);
                t.IsBackground = true;
                t.Start(param);
                threadList.Add(t);
                return true;
            }
            else
            {
                //查找已完成的线程
                Thread t = threadList.Where(l => !l.IsAlive).FirstOrDefault();
                // Finished threads leave the list only here, when it is full. Below the cap, dead
                // threads stay in it and still count toward Count.
                if (t != null)
                {
                    // The dead thread's entry is dropped before the new one is added, so the list
                    // never grows past MaxConcurrentNum.
                    threadList.Remove(t);
                    t = new Thread(method.Invoke);
                    t.IsBackground = true;
                    t.Start(param);
                    threadList.Add(t);
                    return true;
                }
                else
                {
                    //没有空余线程
                    return false;
                }
            }
        }
        /// <summary>
        /// 获取可用线程数
        /// </summary>
        /// <returns></returns>
        public int GetAliveCount()
        {
            // Only running threads are counted. With a cap of 4 and 3 alive threads this returns
            // 1, even if the list also holds finished threads.
            int iAliveCount = threadList.Where(l => l.IsAlive).Count();
            return MaxConcurrentNum - iAliveCount;
        }
    }
}
