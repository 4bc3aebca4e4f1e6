/*
 * Wraps the Win32 SetThreadExecutionState call so a long job can keep the system and display awake
 * and later release that request. The setting belongs to the calling thread, so EnableContinuous
 * should run on the same thread that called DisableContinuous.
 */
using System.Runtime.InteropServices;

namespace Syrorix.Video.Base
{
    /// <summary>
    /// 系统休眠控制：生成视频期间阻止系统休眠，结束后恢复
    /// </summary>
    public static class SystemSleep
    {
        #region 系统调用

        private const uint ES_CONTINUOUS = 0x80000000;
        private const uint ES_SYSTEM_REQUIRED = 0x00000001;
        private const uint ES_DISPLAY_REQUIRED = 0x00000002;

        [DllImport("kernel32.dll")]
        private static extern uint SetThreadExecutionState(uint esFlags);

        #endregion

        /// <summary>
        /// 恢复系统休眠
        /// </summary>
        public static void EnableContinuous()
        {
            SetThreadExecutionState(ES_CONTINUOUS);
        }

        /// <summary>
        /// 阻止系统休眠
        /// </summary>
        public static void DisableContinuous()
        {
            // The continuous flag keeps both requirements in force until they are cleared by a
            // call with ES_CONTINUOUS alone.
            SetThreadExecutionState(ES_CONTINUOUS | ES_SYSTEM_REQUIRED | ES_DISPLAY_REQUIRED);
        }
    }
}
