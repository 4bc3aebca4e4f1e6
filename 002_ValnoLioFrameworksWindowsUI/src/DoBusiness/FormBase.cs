/*
 * Runs work on a BackgroundWorker thread and passes its int result to completed. When DoWorkAsync
 * is called on the UI thread, RunWorkerCompleted is raised on that thread, so completed may touch
 * controls. The worker disposes itself just before calling completed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ValnoLio.Frameworks.WindowsUI.DoBusiness
{
    /// <summary>
    /// 业务窗体基类：在后台执行耗时操作，完成后回到界面线程
    /// </summary>
    public class FormBase : Form
    {
        #region 后台操作

        /// <summary>
        /// 异步执行操作
        /// </summary>
        /// <param name="work">后台线程中执行的操作，参数为 argument，返回结果</param>
        /// <param name="argument">传给操作的参数</param>
        /// <param name="completed">操作完成后在界面线程中执行，参数为操作的结果</param>
        public void DoWorkAsync(Func<object, int> work, object argument, Action<int> completed)
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (sender, e) => e.Result = work(e.Argument);
            worker.RunWorkerCompleted += (sender, e) =>
            {
                worker.Dispose();
                completed((int)e.Result);
            };
            worker.RunWorkerAsync(argument);
        }

        #endregion
    }
}
