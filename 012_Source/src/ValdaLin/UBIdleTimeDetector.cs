/*
 * Measures user idle time as the gap between the system tick count and the tick Windows recorded
 * for the last input.
 */
using System;
using System.Runtime.InteropServices;

namespace ValdaLin
{
    public class IdleTimeInfo
    {
        public DateTime LastInputTime { get; internal set; }
        public TimeSpan IdleTime { get; internal set; }
        public int SystemUpdateMilliseconds { get; internal set; }
    }

    public static class UBIdleTimeDetector
    {
        [DllImport("User32.dll")]
        private static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);
 
        public static IdleTimeInfo GetIdleTimeInfo()
        {
            // Environment.TickCount and dwTime both count milliseconds since system start, so
            // their difference is the idle time.
            var systemUptimeMilliseconds = Environment.TickCount;
            var lastInputTicks = 0;
            var idleTicks = 0;
            
            var lastInputInfo = new LASTINPUTINFO();
            // GetLastInputInfo requires cbSize to hold the struct size before the call.
            lastInputInfo.cbSize = (uint)Marshal.SizeOf(lastInputInfo);
            lastInputInfo.dwTime = 0;
 
            // If the call fails, idleTicks stays 0, so IdleTime is zero and LastInputTime is now.
            if (UBIdleTimeDetector.GetLastInputInfo(ref lastInputInfo))
            {
                lastInputTicks = lastInputInfo.dwTime;
                idleTicks = systemUptimeMilliseconds - lastInputTicks;
            }

            return new IdleTimeInfo
            {
                LastInputTime = DateTime.Now.AddMilliseconds(-1 * idleTicks),
                IdleTime = new TimeSpan(0, 0, 0, 0, idleTicks),
                SystemUpdateMilliseconds = systemUptimeMilliseconds
            };
        }
    }
}
