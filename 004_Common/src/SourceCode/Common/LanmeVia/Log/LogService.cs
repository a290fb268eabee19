/*
 * Appends timestamped lines to a per-day log file named after the current process, through a
 * lazily created shared instance. Each level method funnels into WriteLog, which formats the line,
 * picks today's file and writes under a lock. The directory is created on every write, so a
 * deleted Log folder comes back.
 */
namespace LanmeVia.Log;

using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

using LanmeVia.Util;

/// <summary>
/// 날짜별 로그 파일(&lt;YSR2000&gt;\Log\&lt;프로세스&gt;_yyyyMMdd.log)에 기록한다.
/// </summary>
public class LogService
{
    private static readonly Lazy<LogService> _instance = new Lazy<LogService>(() => new LogService());
    public static LogService Instance { get { return _instance.Value; } }
    /// <summary>
    /// Static, so every LogService in the process, including ones built with the public
    /// constructor, serializes its writes through one lock.
    /// </summary>
    private static readonly object _locker = new object();
    private readonly string _logPath;
    private readonly string _logFilePrefix;

    public LogService()
    {
        _logPath = Path.Combine(PathUtil.GetYsrPath(), "Log");
        _logFilePrefix = Process.GetCurrentProcess().ProcessName + "_";
    }

    public void Debug(string msg) { WriteLog("DEBUG", msg); }

    public void Info(string msg) { WriteLog("INFO", msg); }

    public void Trace(string msg) { WriteLog("TRACE", msg); }

    public void Error(string msg) { WriteLog("ERROR", msg); }

    public void Error(Exception e) { WriteLog("ERROR", e?.ToString()); }

    public void Error(string msg, Exception e) { WriteLog("ERROR", msg + " " + e); }

    private void WriteLog(string level, string msg)
    {
        StringBuilder sb = new StringBuilder(DateTime.Now.ToString("yyyyMMdd HH:mm:ss"));
        // The thread id is written as 16 hex digits, so thread 10 gives 000000000000000A.
        sb.Append(" => [").Append(Thread.CurrentThread.ManagedThreadId.ToString("X16")).Append("] ");
        sb.Append(level).Append(' ').Append(msg).Append("\r\n");

        string filePath = Path.Combine(_logPath, _logFilePrefix + DateTime.Today.ToString("yyyyMMdd") + ".log");
        lock (_locker)
        {
            // Any I/O failure is swallowed, so a failed write drops that line without notice.
            try
            {
                Directory.CreateDirectory(_logPath);
                File.AppendAllText(filePath, sb.ToString());
            }
            catch
            {
            }
        }
    }
}
