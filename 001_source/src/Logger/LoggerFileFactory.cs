/*
 * Builds ILogger instances that append entries to a Log folder under the application base
 * directory, in a file named after the given name plus ".log". Every Debug and Error overload
 * forwards to Write with its level tag. Write formats one entry from the local time to
 * milliseconds, the managed thread id, the level and the message, adding the exception's full text
 * when one is given. It then creates the folder if needed and appends the entry as UTF-8.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;

namespace ValnoLio.Frameworks.Logger
{
    /// <summary>
    /// 文件日志工厂
    /// </summary>
    public static class LoggerFileFactory
    {
        /// <summary>
        /// 创建写入程序目录下Log\名称.log的日志
        /// </summary>
        /// <param name="name">日志名称</param>
        /// <returns>日志</returns>
        public static ILogger Create(string name)
        {
            return new FileLogger(Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log"), name + ".log"));
        }

        #region 文件日志

        /// <summary>
        /// 以追加方式写入文本文件的日志
        /// </summary>
        private class FileLogger : ILogger
        {
            /// <summary>
            /// Static, so all FileLogger instances share one lock, and writes through this class
            /// within one process never interleave, even when two loggers target the same file.
            /// </summary>
            private static readonly object lockHelper = new object();
            private readonly string filePath;

            public FileLogger(string filePath)
            {
                this.filePath = filePath;
            }

            public void Debug(object message)
            {
                Write("DEBUG", message, null);
            }

            public void Debug(object message, Exception ex)
            {
                Write("DEBUG", message, ex);
            }

            public void Error(object message)
            {
                Write("ERROR", message, null);
            }

            public void Error(object message, Exception ex)
            {
                Write("ERROR", message, ex);
            }

            private void Write(string level, object message, Exception ex)
            {
                StringBuilder text = new StringBuilder();
                // A null message renders as empty text after the dash.
                text.AppendFormat("{0:yyyy-MM-dd HH:mm:ss,fff} [{1}] {2} - {3}", DateTime.Now, Thread.CurrentThread.ManagedThreadId, level, message);
                text.AppendLine();
                if (ex != null)
                    text.AppendLine(ex.ToString());
                lock (lockHelper)
                {
                    // CreateDirectory does nothing when the folder exists; calling it on every
                    // write recreates a folder removed while the program runs.
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                    File.AppendAllText(filePath, text.ToString(), Encoding.UTF8);
                }
            }
        }

        #endregion
    }
}
