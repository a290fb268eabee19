/*
 * User32 imports for synthesizing key events and for ShowCursor, whose counter-based hide is used
 * to hide the kiosk's cursor.
 */
using System.Runtime.InteropServices;

namespace FenbeTix.Helpers
{
    public static class WinAPIHelper
    {
        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, ref int dwExtraInfo);

        [DllImport("user32.dll", EntryPoint = "ShowCursor")]
        public static extern int ShowCursor(bool bShow);
    }
}
