/*
 * Holds one shared temp download folder path, built from the process's current directory.
 */
using System.IO;

namespace Zalraren.Rest
{
    public class Constants
    {
        public static readonly string TEMP_FILE_DOWNLOAD_DIRECTORY_PATH = Path.Combine(System.Environment.CurrentDirectory, "temp_download");
    }
}
