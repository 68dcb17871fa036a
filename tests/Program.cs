using System;
using System.Diagnostics;
using System.Text;

namespace Tests
{
    /// <summary>
    /// Starts a program of the build under Mono as its users do, from the test output folder.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Returns the exit code (the program is killed after a minute) and what it wrote to
        /// standard output and standard error.
        /// </summary>
        public static int Run(string arguments, out string output)
        {
            var start = new ProcessStartInfo("mono", arguments)
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            var log = new StringBuilder();
            using (var process = Process.Start(start))
            {
                DataReceivedEventHandler append = (sender, e) => { lock (log) { log.AppendLine(e.Data); } };
                process.OutputDataReceived += append;
                process.ErrorDataReceived += append;
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                if (!process.WaitForExit(60000))
                {
                    process.Kill();
                }
                process.WaitForExit();

                lock (log)
                {
                    output = log.ToString();
                }
                return process.ExitCode;
            }
        }
    }
}
