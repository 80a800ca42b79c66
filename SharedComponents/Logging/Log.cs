using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;

namespace TobiiPeltemex.SharedComponents.Logging
{
    /// <summary>
    /// Plain file logging: once Configure has named the application, every line is appended to
    /// LocalApplicationData/&lt;application&gt;/&lt;application&gt;.log. Every line also goes to Trace.
    /// </summary>
    public static class Log
    {
        private static readonly object Sync = new object();
        private static string _filePath;

        public static void Configure(string applicationName)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), applicationName);
            Directory.CreateDirectory(folder);
            lock (Sync)
            {
                _filePath = Path.Combine(folder, applicationName + ".log");
            }
        }

        public static void Info(string message)
        {
            Write("INFO", message, null);
        }

        public static void InfoFormat(string format, params object[] args)
        {
            Write("INFO", string.Format(format, args), null);
        }

        public static void Warn(string message)
        {
            Write("WARN", message, null);
        }

        public static void Warn(string message, Exception exception)
        {
            Write("WARN", message, exception);
        }

        public static void WarnFormat(string format, params object[] args)
        {
            Write("WARN", string.Format(format, args), null);
        }

        public static void WarnFormat(Exception exception, string format, params object[] args)
        {
            Write("WARN", string.Format(format, args), exception);
        }

        public static void Error(string message)
        {
            Write("ERROR", message, null);
        }

        public static void Error(string message, Exception exception)
        {
            Write("ERROR", message, exception);
        }

        public static void ErrorFormat(Exception exception, string format, params object[] args)
        {
            Write("ERROR", string.Format(format, args), exception);
        }

        private static void Write(string level, string message, Exception exception)
        {
            var line = string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2} {3}",
                DateTime.Now, Thread.CurrentThread.ManagedThreadId, level, message);
            if (exception != null)
            {
                line += Environment.NewLine + exception;
            }

            Trace.WriteLine(line);
            lock (Sync)
            {
                if (_filePath == null)
                {
                    return;
                }

                try
                {
                    File.AppendAllText(_filePath, line + Environment.NewLine);
                }
                catch (IOException)
                {
                    // A log line that cannot be written must not stop the application.
                }
            }
        }
    }
}
