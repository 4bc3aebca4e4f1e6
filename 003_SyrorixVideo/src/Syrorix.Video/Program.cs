/*
 * Starts the WinForms message loop on one of two main windows, chosen by the first command-line
 * argument.
 */
using System;
using System.Windows.Forms;

namespace Syrorix.Video
{
    /// <summary>
    /// 程序入口
    /// </summary>
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点：无参数运行六镜头版（V6.0），参数 pro 运行七镜头专业版（V6.1）
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // WinForms accepts this call only before the first window is created, so it has to
            // stay ahead of both Application.Run calls.
            Application.SetCompatibleTextRenderingDefault(false);
            // Length is checked first so an empty array is never indexed. Only an exact,
            // case-sensitive "pro" opens FormVideoProMain; "Pro", "-pro" or any other first
            // argument falls through to FormVideoMain.
            if (args.Length > 0 && args[0] == "pro")
            {
                Application.Run(new FormVideoProMain());
            }
            else
            {
                Application.Run(new FormVideoMain());
            }
        }
    }
}
