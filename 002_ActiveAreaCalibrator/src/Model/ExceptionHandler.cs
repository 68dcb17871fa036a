using System;
using System.IO;
using System.Text;
using System.Windows.Threading;

namespace ActiveAreaCalibrator.Model
{
    /// <summary>
    /// This class is used to capture unhandled exception and log it to file.
    /// </summary>
    public class ExceptionHandler
    {
        /// <summary>
        /// Handle the AppDispatcherUnhandledException event of the current WPF application.
        /// </summary>
        public void AppDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            Exception ex = e.Exception;
            StringBuilder error = new StringBuilder();
            error.AppendLine(ex.Message);
            error.AppendLine(ex.StackTrace);
            if (ex.InnerException != null)
            {
                // For the inner exception, only the message is kept, not its stack trace.
                error.AppendLine(ex.InnerException.Message);
            }
            string message = error.ToString();
            Log(message);
            // Marking the exception handled keeps the application running after it is logged.
            e.Handled = true;
        }
        /// <summary>
        /// Handle the UnhandledException event of the current AppDomain (include WPF/WinForm).
        /// </summary>
        public void AppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // This event cannot stop the process from ending. It can only record the error first.
            Exception ex = e.ExceptionObject as Exception;
            StringBuilder error = new StringBuilder();
            error.AppendLine(ex.Message);
            error.AppendLine(ex.StackTrace);
            if (ex.InnerException != null)
            {
                error.AppendLine(ex.InnerException.Message);
            }
            string message = error.ToString();
            Log(message);
        }
        /// <summary>
        /// Logs the specified message to a local file.
        /// </summary>
        /// <param name="message">The error message.</param>
        private void Log(string message)
        {
            // The name has one-second resolution. A second error in the same second replaces the
            // earlier file, because StreamWriter overwrites an existing file. The path is
            // relative, so the file goes to the current directory.
            string filename = "exception_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".log";
            using (StreamWriter writer = new StreamWriter(filename))
            {
                writer.Write(message);
            }
        }
    }
}
