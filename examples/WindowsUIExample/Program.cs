/*
 * Starts the example by turning on visual styles, registering the exception handler and adding the
 * sample account. It then runs DevMainForm when the first argument is "dev", and MainForm
 * otherwise.
 */
using System;
using System.Windows.Forms;
using ValnoLio.Frameworks.Permissions;
using ValnoLio.Frameworks.WindowsUI.Forms;

namespace WindowsUIExample
{
    /// <summary>
    /// 示例程序入口
    /// </summary>
    static class Program
    {
        /// <summary>
        /// 无参数打开 FormBase 主窗体；参数 dev 打开 DevFormBase 主窗体
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            ExceptionLogger.Instance.RegisterExceptionHandler();
            DefaultSecurityService.Instance.AddUser("admin", "123456");//示例账号：用户名 admin，密码 123456
            // The comparison is exact and case-sensitive, so "Dev" or "-dev" opens MainForm, and
            // arguments after the first are ignored.
            if (args.Length > 0 && args[0] == "dev")
                Application.Run(new DevMainForm());
            else
                Application.Run(new MainForm());
        }
    }
}
