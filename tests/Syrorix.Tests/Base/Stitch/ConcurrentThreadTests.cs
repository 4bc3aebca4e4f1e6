/*
 * Checks a thread pool capped at two jobs. While both slots are taken, further jobs are refused.
 * Once the running jobs are released and report done, a new job is accepted. The test expects
 * GetAliveCount to read 0 while both jobs are blocked and to reach 2 after they are released.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Syrorix.Video.Base;
using Xunit;

namespace Syrorix.Tests.Base.Stitch
{
    /// <summary>
    /// 自身模式逐帧拼合的线程池
    /// </summary>
    public class ConcurrentThreadTests
    {
        [Fact]
        public void RunsAtMostTheMaximumAndReusesFinishedSlots()
        {
            ConcurrentThread pool = new ConcurrentThread(2);
            ManualResetEvent release = new ManualResetEvent(false);
            int started = 0;
            Action<object> work = o => { Interlocked.Increment(ref started); release.WaitOne(); };

            Assert.True(pool.AddThread(work, 1));
            Assert.True(pool.AddThread(work, 2));
            // Refused because both slots are still held by jobs blocked on the event.
            Assert.False(pool.AddThread(work, 3));
            Assert.Equal(0, pool.GetAliveCount());

            release.Set();
            Stopwatch watch = Stopwatch.StartNew();
            // Polls every 10 ms, with one 5-second budget shared with the next wait, so a stuck
            // pool fails the test instead of hanging.
            while (pool.GetAliveCount() < 2 && watch.ElapsedMilliseconds < 5000)
            {
                Thread.Sleep(10);
            }
            Assert.True(pool.AddThread(work, 4));
            while (started < 3 && watch.ElapsedMilliseconds < 5000)
            {
                Thread.Sleep(10);
            }
            // Three starts are jobs 1, 2 and 4; job 3 was refused and never ran.
            Assert.Equal(3, started);
        }
    }
}
