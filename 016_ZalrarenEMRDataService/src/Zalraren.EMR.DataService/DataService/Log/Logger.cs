/*
 * Appends timestamped lines to a per-day log file under the local application data folder, through
 * one lazily created shared instance. The constructor either creates the folder or prunes old day
 * files, then fixes today's file path. Each write prefixes the message with time, assembly file
 * version, calling class and calling method.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Diagnostics;

namespace Zalraren.EMR.DataService.Log
{
    public sealed class Logger
    {
        #region singleton pattern
        private static readonly Lazy<Logger> lazy = new Lazy<Logger>(() => new Logger());
        public static Logger GetInstance => lazy.Value;
        #endregion

        static readonly string LOG_DIR = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Zalraren", "DataService");
        string logFilePath;
        public Logger()
        {
            if (!Directory.Exists(LOG_DIR))
            {
                Directory.CreateDirectory(LOG_DIR);
            }
            else
            {
                DateTime oneMonthAgo = DateTime.Now.AddMonths(-1);
                string[] files = Directory.GetFiles(LOG_DIR);
                foreach (string file in files)
                {
                    FileInfo info = new FileInfo(file);
                    string fileDt = Path.GetFileNameWithoutExtension(info.Name);
                    DateTime fileDate;
                    // Only names that parse exactly as yyyyMMdd count, and those dated more than
                    // one month before now are deleted. Any other file is left alone.
                    if (DateTime.TryParseExact(fileDt, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out fileDate)
                        && oneMonthAgo > fileDate)
                    {
                        File.Delete(info.FullName);
                    }
                }
            }
            // The date is taken once here, so an instance keeps writing to the file of the day it
            // was created.
            logFilePath = Path.Combine(LOG_DIR, DateTime.Now.ToString("yyyyMMdd") + ".log");
        }

        string GetVersion()
        {
            return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
        }

        string NameOfCallingClass()
        {
            string fullName;
            Type declaringType;
            // Frame 2 is the caller of Wirte, since frames 0 and 1 are this method and Wirte.
            // Frames declared in mscorlib.dll are skipped further, and a method with no declaring
            // type returns its own name.
            int skipFrames = 2;
            do
            {
                MethodBase method = new StackFrame(skipFrames, false).GetMethod();
                declaringType = method.DeclaringType;
                if (declaringType == null)
                {
                    return method.Name;
                }
                skipFrames++;
                fullName = declaringType.FullName;
            }
            while (declaringType.Module.Name.Equals("mscorlib.dll", StringComparison.OrdinalIgnoreCase));

            return fullName;
        }

        public void Wirte(string message)
        {
            try
            {
                using (StreamWriter logFile = File.AppendText(logFilePath))
                {
                    // Frame 1 of a new trace is the method that called Wirte, because frame 0 is
                    // Wirte itself.
                    string logText = string.Format("{0} [v{1}][{2}][{3}] {4}"
                        , DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")
                        , GetVersion()
                        , NameOfCallingClass()
                        , new StackTrace().GetFrame(1).GetMethod().Name
                        , message);
                    logFile.WriteLine(logText);
                }
            }
            catch
            {
                // Any failure while opening, formatting or writing is swallowed and only reported
                // on the console, so Wirte does not throw to its caller.
                System.Console.WriteLine("Logging fail");
            }
        }
    }
}
