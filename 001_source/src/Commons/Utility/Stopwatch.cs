/*
 * Reports the wall-clock milliseconds elapsed since construction or the last Update call, or -1 if
 * computing that difference throws.
 */
using System;

namespace ValnoLio.Frameworks.Commons.Utility
{
    public class Stopwatch
    {
        DateTime lastUpdateTime = DateTime.Now;

        public long GetTimeSpan()
        {
            try
            {
                TimeSpan ts = DateTime.Now.Subtract(lastUpdateTime);
                // Convert.ToInt64 rounds TotalMilliseconds to the nearest whole number, so 2.6 ms
                // gives 3.
                return Convert.ToInt64(ts.TotalMilliseconds);
            }
            catch { return -1; }
        }
        public void Update()
        {
            this.lastUpdateTime = DateTime.Now;
        }
    }
}
