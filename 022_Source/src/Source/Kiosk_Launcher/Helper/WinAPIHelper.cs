/*
 * Declares native Windows calls from kernel32 and user32 for session lookup, finding and
 * positioning windows, creating and waiting on event objects, and closing handles.
 */
using System.Runtime.InteropServices;

namespace Kiosk_Launcher.Helper
{
    public static class WinAPIHelper
    {
        [DllImport("kernel32.dll", EntryPoint = "ProcessIdToSessionId")]
        public static extern bool ProcessIdToSessionId(uint dwProcessId, out uint pSessionId);

        /// <summary>
        /// Use with ProcessIdToSessionId to get the caller's session; a false return from that call
        /// means pSessionId holds no valid value.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetCurrentProcessId")]
        public static extern uint GetCurrentProcessId();

        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        public static extern System.IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
        public static extern System.IntPtr SetWindowPos(System.IntPtr hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, int wFlags);

        /// <summary>
        /// The returned handle stays open until passed to CloseHandle; WaitForSingleObject on it
        /// returns 0 when signalled and 0x102 on timeout.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "CreateEvent")]
        public static extern System.IntPtr CreateEvent(System.IntPtr lpEventAttrivutes, bool bManualReset, bool bInitialState, string lpName);

        [DllImport("kernel32.dll", EntryPoint = "WaitForSingleObject")]
        public static extern uint WaitForSingleObject(System.IntPtr tHandle, uint dwMilliseconds);

        [DllImport("kernel32.dll", EntryPoint = "CloseHandle")]
        public static extern bool CloseHandle(System.IntPtr hObject);
    }
}
