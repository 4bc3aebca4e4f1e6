/*
 * Process-wide singleton that logs unhandled exceptions and shows them to the user.
 * RegisterExceptionHandler hooks it to the WinForms UI-thread event and to the AppDomain event.
 * Each handler logs first, then asks MessageDialog what to do, and ends the process with exit code
 * 0 when the user chooses Abort.
 */
using System;
using System.Windows.Forms;
using ValnoLio.Frameworks.Logger;

namespace ValnoLio.Frameworks.WindowsUI.Forms
{
    public class ExceptionLogger
    {
        /// <summary>
        /// Created once along with the singleton, so every exception handled here goes to the same
        /// "ApplicationLog" logger.
        /// </summary>
        ILogger logger = LoggerFileFactory.Create("ApplicationLog");
        private IExceptionLogDialog messageDialog = new ExceptionLogDialog();
        private static readonly ExceptionLogger instance = new ExceptionLogger();
        private ExceptionLogger() { }

        public static ExceptionLogger Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// The handlers read this at each exception, so assigning another dialog takes effect from
        /// the next exception on.
        /// </summary>
        public IExceptionLogDialog MessageDialog
        {
            get { return messageDialog; }
            set { messageDialog = value; }
        }

        /// <summary>
        /// Each call adds the handlers again, so after two calls every exception is logged and
        /// shown twice.
        /// </summary>
        public void RegisterExceptionHandler()
        {
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(OnThreadException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledThreadException);
        }

        void OnThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            DialogResult result = DialogResult.Ignore;
            // Any exception thrown while logging, showing the dialog or exiting is discarded, so
            // the handler itself does not throw. Results other than Abort simply return.
            try
            {
                this.logger.Error(e.Exception);
                result = MessageDialog.ShowException(e.Exception.Message, e.Exception);
                switch (result)
                {
                    case DialogResult.Abort:
                        Environment.Exit(0);
                        break;
                    case DialogResult.Ignore:
                        break;
                }
            }
            catch
            {
            }
        }

        void OnUnhandledThreadException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = e.ExceptionObject as Exception;
            if (ex != null)
            {
                DialogResult result = DialogResult.Ignore;
                try
                {
                    this.logger.Error(ex);
                    result = MessageDialog.ShowException(ex.Message, ex);
                    switch (result)
                    {
                        case DialogResult.Abort:
                            Environment.Exit(0);
                            break;
                        case DialogResult.Ignore:
                            break;
                    }
                }
                catch { }
            }
            else
            {
                // ExceptionObject is not an Exception here. The raw object is logged, and its
                // ToString text is shown with no exception passed to the dialog.
                DialogResult result = DialogResult.Ignore;
                try
                {
                    this.logger.Error(e.ExceptionObject);
                    result = MessageDialog.ShowException(string.Format("非CLS异常：{0}", e.ExceptionObject.ToString()), null);
                    switch (result)
                    {
                        case DialogResult.Abort:
                            Environment.Exit(0);
                            break;
                        case DialogResult.Ignore:
                            break;
                    }
                }
                catch { }
            }

        }
    }
}
