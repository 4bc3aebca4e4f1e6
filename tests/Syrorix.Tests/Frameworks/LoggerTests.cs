/*
 * Checks that a logger from LoggerFileFactory writes to Log\<name>.log under the base directory,
 * one line for each debug or error message, with the exception text on the line after the error.
 */
using System;
using System.IO;
using ValnoLio.Frameworks.Logger;
using Xunit;

namespace Syrorix.Tests.Frameworks
{
    public class LoggerTests
    {
        [Fact]
        public void FileLoggerWritesDebugAndErrorLines()
        {
            // A unique name keeps this run from reading another run's log.
            string name = "FrameworksTest" + Guid.NewGuid().ToString("N");
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", name + ".log");
            try
            {
                ILogger logger = LoggerFileFactory.Create(name);
                logger.Debug("开始拼接");
                logger.Error("拼接失败", new InvalidOperationException("boom"));

                string[] lines = File.ReadAllLines(file);
                Assert.Contains("DEBUG - 开始拼接", lines[0]);
                Assert.Contains("ERROR - 拼接失败", lines[1]);
                Assert.Contains("System.InvalidOperationException: boom", lines[2]);
            }
            finally
            {
                // The log is removed whether or not the asserts pass.
                File.Delete(file);
            }
        }
    }
}
