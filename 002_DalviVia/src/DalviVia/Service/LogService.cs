/*
 * Appends timestamped lines to a per-process, per-day log file in the log folder resolved by
 * PathUtil. A lazily created shared instance is exposed through Instance, but the constructor is
 * public too. All instances share one static lock, so writes from any thread in the process are
 * serialized.
 */
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System;
using DalviVia.Utils;

namespace DalviVia.Service
{
    public class LogService
    {
        private static readonly Lazy<LogService> _instance =
        new Lazy<LogService>(() => new LogService());
        public static LogService Instance { get { return _instance.Value; } }
        private static readonly object _locker = new object();
        private string _logPath;
        private string _logFilePrefix;
        public LogService()
        {
            _logPath = PathUtil.GetAlromexLogPath();
            _logFilePrefix = Process.GetCurrentProcess().ProcessName + "_";
        }

        public void WriteLog(string msg)
        {
            const string headerFormat = "yyyyMMdd HH:mm:ss";

            // Each line is the local timestamp, " => ", the managed thread id as 16 upper-case hex
            // digits in brackets, the message and CRLF; thread 10 prints as [000000000000000A].
            StringBuilder sb = new StringBuilder((DateTime.Now).ToString(headerFormat));

            sb.Append(" => ");
            sb.Append("[");
            sb.Append((Thread.CurrentThread.ManagedThreadId.ToString("X16")));
            sb.Append("]");
            sb.Append(" ");
            sb.Append(msg);
            sb.Append("\r\n");

            // The file name is fixed before the lock is taken, so a call started just before
            // midnight writes to the previous day's file.
            string fileName = _logFilePrefix + DateTime.Today.ToString("yyyyMMdd") + ".log";
            string filePath = Path.Combine(_logPath, fileName);
            lock (_locker)
            {
                // Each call opens the file in append mode and closes it again, and any failure to
                // open or write it is ignored, so file errors never reach the caller.
                try
                {
                    StreamWriter logFile = new StreamWriter(filePath, true);
                    logFile.Write(sb);
                    logFile.Flush();
                    logFile.Close();
                }
                catch
                {
                }
            }
        }
    }

}
