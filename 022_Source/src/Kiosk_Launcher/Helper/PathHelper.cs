/*
 * Finds install locations: the first existing YSR2000 folder from a fixed drive list, and an
 * executable path built from the InstallPath value stored under a registry key.
 */
using System.IO;
using System.Linq;
using Microsoft.Win32;
using static System.IO.Directory;

namespace Kiosk_Launcher.Helper
{
    public static class PathHelper
    {
        /// <summary>
        /// Probed in this order, so D: wins over C: when both exist; GetYsrPath returns an empty
        /// string when none exists.
        /// </summary>
        static readonly string[] YsrPaths = new[] { @"D:\YSR2000", @"C:\YSR2000", @"E:\YSR2000", @"F:\YSR2000" };
        public static readonly string LS4Path = @"C:\Program Files (x86)\UBcare\LiveService";

        public static string GetYsrPath() =>
            YsrPaths.FirstOrDefault(path => Exists(path)) ?? string.Empty;

        public static string GetAppPath(string executeFileName, string regPath)
        {
            var ysrReg = Registry.LocalMachine.CreateSubKey($@"{regPath}Update\13\");
            var installPath = ysrReg?.GetValue("InstallPath") ?? string.Empty;

            // The two strings are joined without a separator; if InstallPath is missing the result
            // is just executeFileName, e.g. "FenbeTix.exe".
            return installPath + executeFileName;
        }
    }
}
