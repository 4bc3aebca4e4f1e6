/*
 * Launches an external program named by a menu item, or brings its window forward if a process
 * with that name is already running. Execute reads a target string from the command's Tag and
 * splits it at the first comma into an executable path and an argument string. It derives a
 * process name from the last segment of the path and looks for running processes with that name. A
 * new process is started with the parsed arguments only when no running process matches.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using ValnoLio.Frameworks.WindowsUI.Menus;
using ValnoLio.Frameworks.WindowsUI.MessageDialog.DevForms;

namespace ValnoLio.Frameworks.WindowsUI.Commands
{
    /// <summary>
    /// 应用程序运行命令
    /// </summary>
    public class ApplicationCommand:CommandBase
    {
        /// <summary>
        /// 隐藏窗口，并激活另一个窗口
        /// </summary>
        private const int SW_HIDE = 0;

        /// <summary>
        /// 激活并显示一个窗口。如果窗口最小化或最大化，则系统将其恢复到原来的尺寸和大小。
        /// 应用程序在第一次显示窗口的时候应该指定此标志。
        /// </summary>
        private const int SW_SHOWNORMAL = 1;

        /// <summary>
        /// 激活窗口并将其最小化。
        /// </summary>
        private const int SW_SHOWMINIMIZED = 2;

        /// <summary>
        /// 激活窗口并将其最大化。
        /// </summary>
        private const int SW_SHOWMAXIMIZED = 3;

        /// <summary>
        /// 以窗口最近一次的大小和状态显示窗口。
        /// 激活窗口仍然维持激活状态。
        /// </summary>
        private const int SW_SHOWNOACTIVATE = 4;

        /// <summary>
        /// 激活窗口并显示它。如果窗口最小化或最大化，则系统将其恢复到原来的尺寸和大小。
        /// </summary>
        private const int SW_RESTORE = 9;

        /// <summary>
        /// 默认值
        /// </summary>
        private const int SW_SHOWDEFAULT = 10;

        /// <summary>
        /// 设定当前应用程序到最高层
        /// </summary>
        /// <param name="hWnd">应用程序窗口句柄</param>
        /// <returns></returns>
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// 设置窗口是否显示状态
        /// </summary>
        /// <param name="hWnd">应用程序窗口句柄</param>
        /// <param name="nCmdShow">表示窗口显示或隐藏的参数</param>
        /// <returns></returns>
        [DllImport("user32.dll", EntryPoint = "ShowWindowAsync")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);
        /// <summary>
        /// Filled by Execute from the menu target. If Execute returns early because Tag is not a
        /// menu item entity, the values from the previous run remain.
        /// </summary>
        private string strApplicationPath;

        /// <summary>
        /// 应用程序绝对路径
        /// </summary>
        public string ApplicationPath
        {
            get { return strApplicationPath; }
            private set { strApplicationPath = value; }
        }
        private string args;

        /// <summary>
        /// 应用程序参数
        /// </summary>
        public string Args
        {
            get { return args; }
            private set { args = value; }
        }
        /// <summary>
        /// Ececute
        /// </summary>
        public override void Execute()
        {
            // Tag carries the menu item that triggered the command; any other object, or null,
            // makes Execute do nothing.
            IMenuItemEntity menuItemEntity = (this.Tag as IMenuItemEntity);
            if (menuItemEntity == null)
            {
                return;
            }
            string target = menuItemEntity.Target;

            //获取要启动的应用程序全完整名
            ApplicationPath = GetApplicationFullName(target);
            //获取要启动的应用程序启动参数
            Args = GetApplicationArgs(target);

            // The path is empty when the target is null, empty, has no comma, or starts with a
            // comma; e.g. a bare "notepad.exe" with no comma yields an empty path and this dialog.
            if (string.IsNullOrEmpty(ApplicationPath))
            {
                DevMessageDialog.ShowDialog("应用程序目标为Null,无法启动");
                return;
            }
            bool isExce = false;
            //判断要启动的应用程序是否已经启动
            Process[] excePs = Process.GetProcessesByName(this.GetProcessName(ApplicationPath));
            // Every returned process is disposed after inspection. isExce becomes true for any
            // match, even one without a main window, and that alone suppresses a new launch.
            foreach (Process eachPs in excePs)
            {
                //如果存在，获取应用程序的句柄，并置顶窗口
                if (eachPs.ProcessName == this.GetProcessName(ApplicationPath))
                {
                    isExce = true;
                    // A zero handle means the process has no main window, so nothing is brought
                    // forward for it.
                    int ihandle = eachPs.MainWindowHandle.ToInt32();
                    IntPtr pHandle = eachPs.MainWindowHandle;
                    if (ihandle != 0)
                    {
                        // Brings the window to the foreground, then asks for the normal show state
                        // so that a minimized window is restored; ShowWindowAsync does not wait
                        // for the target's thread.
                        SetForegroundWindow(pHandle);
                        ShowWindowAsync(pHandle, SW_SHOWNORMAL);
                    }
                }
                eachPs.Dispose();
            }
            //如果未启动
            if (!isExce)
            {
                //则启动应用程序
                using (Process.Start(new ProcessStartInfo { 
                    FileName = ApplicationPath,Arguments=Args,
                    UseShellExecute = false,
                    RedirectStandardInput = true, //接受来自调用程序的输入信息
                    RedirectStandardOutput = false,//输出留在程序自己的窗口（无人读取的重定向管道写满后程序会阻塞）
                    RedirectStandardError = false,//标准错误输出同上，不重定向
                    CreateNoWindow = false ,//显示程序窗口
                })) { }
            }
        }

        /// <summary>
        /// 通过应用程序的绝对路径，获取进程名
        /// </summary>
        /// <param name="applicationPath"></param>
        /// <returns></returns>
        private string GetProcessName(string applicationPath)
        {
            // Takes the segment after the last backslash and drops its final four characters,
            // assuming an extension such as ".exe"; e.g. "C:\Tools\app.exe" gives "app", the
            // extension-less form GetProcessesByName expects.
            string[] paths = applicationPath.Split('\\');
            return paths[paths.Length - 1].Substring(0,paths[paths.Length-1].Length-4);
        }

        /// <summary>
        /// 获取应用程序的全名
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        private string GetApplicationFullName(string target)
        {
            if (string.IsNullOrEmpty(target))
                return string.Empty;
            // Only the first comma splits the target; e.g. "C:\a\b.exe,-x,y" gives the path
            // "C:\a\b.exe". A comma at index 0, or no comma at all, gives an empty string.
            int index = target.IndexOf(',',0);

            return index > 0 ? target.Substring(0, index) : string.Empty;
        }

        /// <summary>
        /// 获取应用程序的启动参数
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        private string GetApplicationArgs(string target)
        {
            if (string.IsNullOrEmpty(target))
                return string.Empty;
            int index = target.IndexOf(',', 0);

            // Returns everything after the first comma, later commas included; e.g.
            // "C:\a\b.exe,-x,y" gives "-x,y", and "C:\a\b.exe," gives an empty string.
            return index > 0 ? target.Substring(index + 1, target.Length - index - 1) : string.Empty;
        }
    }
}
