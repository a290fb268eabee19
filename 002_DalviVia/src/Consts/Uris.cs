/*
 * Bare folder names and one DLL file name, with no separators or root, so callers must join them
 * onto a base directory, for example with Path.Combine.
 */
namespace DalviVia.Consts
{
    public static class Uris
    {        
        public static readonly string ZalrarenFolder = "Zalraren";
        public static readonly string IniFolder = "IniFiles";
        public static readonly string ExeFolder = "Exe";
        public static readonly string LogFolder = "Log";
        public static readonly string TempFolder = "Temp";
        public static readonly string GalahadFile = "Galahad.dll";

    }
}
