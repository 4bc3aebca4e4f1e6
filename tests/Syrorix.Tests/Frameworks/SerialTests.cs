/*
 * Tests ComPort on a pty pair made by socat. A C ioctl shim is built with gcc, a child program is
 * built with mcs against the ComPort assembly, and the child runs under mono with the shim
 * preloaded. The child prints what the peer end received and what DataAvailable delivered. The
 * test asserts on that output and requires the child to exit with code 0.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using ValnoLio.Frameworks.Communications.Serial;
using Xunit;

namespace Syrorix.Tests.Frameworks
{
    /// <summary>
    /// 串口收发：socat 建立一对虚拟串口（pty），ComPort 打开其中一端。
    /// Mono 的 SerialPort 打开串口时设置 DTR/RTS（TIOCMGET/TIOCMSET），Linux pty 对此返回 ENOTTY 而打开失败，且 Mono 从不激活 DataReceived，
    /// 因此由一个子进程在 LD_PRELOAD 垫片（pty 无调制解调线，这些调用按成功处理）下运行 ComPort，并在有数据时代为激活 DataReceived。
    /// 子进程的第二个 DataAvailable 订阅者抛出异常，未释放的 ComPort 被回收时其 OnClosed 订阅者抛出异常，子进程仍须正常结束。
    /// </summary>
    public class SerialTests
    {
        /// <summary>
        /// Wraps ioctl and forwards every call to the real one found with dlsym(RTLD_NEXT). Only
        /// when the real call fails with ENOTTY for a modem-line request does it report success; a
        /// TIOCMGET then reports no lines set. All other results pass through unchanged.
        /// </summary>
        private const string Shim = @"#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
int ioctl(int fd, unsigned long req, ...) {
    static int (*real)(int, unsigned long, void *);
    va_list ap; va_start(ap, req); void *arg = va_arg(ap, void *); va_end(ap);
    if (!real) real = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, ""ioctl"");
    int r = real(fd, req, arg);
    if (r == -1 && errno == ENOTTY && (req == TIOCMGET || req == TIOCMSET || req == TIOCMBIS || req == TIOCMBIC)) {
        if (req == TIOCMGET) *(int *)arg = 0;
        return 0;
    }
    return r;
}";

        /// <summary>
        /// Arguments are the port end and the peer end. The child sends 1,2,3 and reads them from
        /// the peer, looping because a read may return fewer bytes. It then writes 4,5,6 from the
        /// peer and polls every 50 ms; once three bytes are buffered, it raises the private
        /// OnDataReceived by reflection. Afterwards it opens a second port on a thread without
        /// disposing it and forces a collection with finalizers, so the throwing OnClosed handler
        /// runs before exit.
        /// </summary>
        private const string Child = @"using System; using System.IO; using System.IO.Ports; using System.Reflection; using System.Threading;
using ValnoLio.Frameworks.Communications.Serial;
class Child { static void Main(string[] a) {
    ComPort port = new ComPort(a[0], 9600);
    ManualResetEvent got = new ManualResetEvent(false);
    port.DataAvailable += (s, e) => { Console.WriteLine(""DATA "" + string.Join("","", e.Data)); got.Set(); };
    port.DataAvailable += (s, e) => { throw new InvalidOperationException(""listener""); };
    port.Open();
    using (FileStream peer = new FileStream(a[1], FileMode.Open, FileAccess.Read, FileShare.ReadWrite), peerOut = new FileStream(a[1], FileMode.Open, FileAccess.Write, FileShare.ReadWrite)) {
        port.Send(new byte[] { 1, 2, 3 });
        byte[] buf = new byte[3]; int n = 0;
        while (n < 3) n += peer.Read(buf, n, 3 - n);
        Console.WriteLine(""PEER "" + string.Join("","", buf));
        peerOut.Write(new byte[] { 4, 5, 6 }, 0, 3); peerOut.Flush();
        SerialPort sp = (SerialPort)typeof(ComPort).GetField(""serialPort"", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(port);
        while (!got.WaitOne(50))
            if (sp.BytesToRead >= 3)
                typeof(SerialPort).GetMethod(""OnDataReceived"", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(SerialDataReceivedEventArgs) }, null)
                    .Invoke(sp, new object[] { Activator.CreateInstance(typeof(SerialDataReceivedEventArgs), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { SerialData.Chars }, null) });
    }
    port.Dispose();
    Thread opener = new Thread(() => { ComPort forgotten = new ComPort(a[0], 9600); forgotten.OnClosed += (s, e) => { throw new InvalidOperationException(""closed""); }; forgotten.Open(); });
    opener.Start(); opener.Join();
    GC.Collect(); GC.WaitForPendingFinalizers();
} }";

        /// <summary>
        /// Both output streams are read asynchronously while waiting, so a child that writes a lot
        /// cannot block on a full pipe. The child is killed after 30 s, and the assert message
        /// carries its output and error text.
        /// </summary>
        private static string Run(string file, string args, string preload = null)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            if (preload != null)
                info.EnvironmentVariables["LD_PRELOAD"] = preload;
            using (Process process = Process.Start(info))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                var error = process.StandardError.ReadToEndAsync();
                bool exited = process.WaitForExit(30000);
                if (!exited)
                    process.Kill();
                // Ensures a killed process has fully exited before ExitCode is read.
                process.WaitForExit();
                Assert.True(exited && process.ExitCode == 0, file + ": " + output.Result + error.Result);
                return output.Result;
            }
        }

        [Fact]
        public void ComPortSendsAndRaisesDataAvailable()
        {
            string dir = Path.Combine(Path.GetTempPath(), "serial" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string a = Path.Combine(dir, "a"), b = Path.Combine(dir, "b");
            // socat links paths a and b to two connected ptys; raw with echo off passes bytes
            // through unchanged.
            Process socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + a + " pty,raw,echo=0,link=" + b) { UseShellExecute = false });
            try
            {
                File.WriteAllText(Path.Combine(dir, "shim.c"), Shim);
                File.WriteAllText(Path.Combine(dir, "child.cs"), Child);
                // -ldl provides dlsym for the shim.
                Run("gcc", "-shared -fPIC -o " + dir + "/shim.so " + dir + "/shim.c -ldl");
                Run("mcs", "-nologo -out:" + dir + "/child.exe -r:System.dll -r:" + typeof(ComPort).Assembly.Location + " " + dir + "/child.cs");
                // A copy of the assembly beside child.exe lets mono resolve it at run time.
                File.Copy(typeof(ComPort).Assembly.Location, Path.Combine(dir, Path.GetFileName(typeof(ComPort).Assembly.Location)));
                // Waits up to 5 s (100 × 50 ms) for socat to create both links.
                for (int i = 0; i < 100 && !(File.Exists(a) && File.Exists(b)); i++)
                    Thread.Sleep(50);

                string output = Run("mono", dir + "/child.exe " + a + " " + b, dir + "/shim.so");
                Assert.Contains("PEER 1,2,3", output);
                Assert.Contains("DATA 4,5,6", output);
            }
            finally
            {
                // socat is stopped before the folder holding its links is deleted.
                socat.Kill();
                socat.WaitForExit(5000);
                Directory.Delete(dir, true);
            }
        }
    }
}
