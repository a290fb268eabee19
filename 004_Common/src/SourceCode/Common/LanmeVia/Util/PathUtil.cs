/*
 * Resolves the application's install root by probing fixed drive folders and builds its subfolder
 * paths from it. Every getter probes the disk again through GetYsrPath. When no root exists, each
 * combined path is just the relative subfolder name.
 */
namespace LanmeVia.Util;

using System.IO;
using System.Linq;

using LanmeVia.Constant;

public class PathUtil
{
    /// <summary>
    /// Probed in this order, so the D: folder wins over the C: one when both exist.
    /// </summary>
    private static readonly string[] YsrPaths = new[]
        {
            @"D:\YSR2000", @"C:\YSR2000", @"E:\YSR2000", @"F:\YSR2000",
        };

    public static string GetYsrPath()
    {
        return YsrPaths.FirstOrDefault(Directory.Exists) ?? string.Empty;
    }

    public static string GetYsrExePath()
    {
        return Path.Combine(GetYsrPath(), Constants.Uris.ExeFolder);
    }

    public static string GetYsrMobilePath()
    {
        return Path.Combine(GetYsrPath(), Constants.Uris.MobileFolder);
    }

    public static string GetYsrToolPath()
    {
        return Path.Combine(GetYsrPath(), Constants.Uris.ToolFolder);
    }

    public static string GetYsrZalrarenPath()
    {
        return Path.Combine(GetYsrPath(), Constants.Uris.ZalrarenFolder);
    }

    public static string GetYsrTempPath()
    {
        return Path.Combine(GetYsrPath(), Constants.Uris.TempFolder);
    }

    public static string GetYsrAEIRequestPath()
    {
        return Path.Combine(GetYsrTempPath(), Constants.Uris.AEIRequestFolder);
    }

    /// <summary>
    /// Takes a file path and creates its parent directory and any missing ancestors. An existing
    /// directory is left as it is, and a null directory part is skipped.
    /// </summary>
    public static void CreateIfFolderNotExist(string path)
    {
        var dirName = Path.GetDirectoryName(path);
        if (dirName != null)
        {
            Directory.CreateDirectory(dirName);
        }
    }

    public static string GetYsrIniPath()
    {
        return Path.Combine(GetYsrPath(), Constants.Uris.IniFolder);
    }
}
