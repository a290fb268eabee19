/*
 * Finds the install root by taking the first existing directory among four fixed candidates,
 * checked in drive order D, C, E, F. From that root it builds the Zalraren, ini, exe, log and temp
 * subfolder paths, using the folder names in Uris.
 */
using System.IO;
using System.Linq;
using DalviVia.Consts;

namespace DalviVia.Utils
{
    class PathUtil
    {
        private static readonly string[] AlromexPaths =
            new[] { "D:\\ALROMEX2000", "C:\\ALROMEX2000", "E:\\ALROMEX2000", "F:\\ALROMEX2000" };
        public static string GetAlromexPath()
        {
            // Every helper probes the disk again. When no candidate exists the root is empty, and
            // Path.Combine then returns just the relative subfolder name.
            return AlromexPaths.FirstOrDefault(Directory.Exists) ?? string.Empty;
        }
        public static string GetAlromexZalrarenPath()
        {
            return Path.Combine(GetAlromexPath(), Uris.ZalrarenFolder);
        }

        public static string GetAlromexIniPath()
        {
            return Path.Combine(GetAlromexPath(), Uris.IniFolder);
        }

        public static string GetAlromexExePath()
        {
            return Path.Combine(GetAlromexPath(), Uris.ExeFolder);
        }

        public static string GetAlromexLogPath()
        {
            return Path.Combine(GetAlromexPath(), Uris.LogFolder);
        }

        public static string GetAlromexTempPath()
        {
            return Path.Combine(GetAlromexPath(), Uris.TempFolder);
        }
    }
}
