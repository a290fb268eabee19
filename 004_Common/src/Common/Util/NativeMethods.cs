/*
 * Wraps Win32 SetDllDirectory; on false, Marshal.GetLastWin32Error gives the reason.
 */
using System.Runtime.InteropServices;

namespace LanmeVia.Util
{
    public static class NativeMethods
    {
        [ DllImport( "kernel32.dll", SetLastError = true, CharSet = CharSet.Auto ) ]
        public static extern bool SetDllDirectory( string lpPathName );
    }
}
