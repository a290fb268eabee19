/*
 * Launches hidden PowerShell without a profile to run the given command text, and returns without
 * waiting for it.
 */
using System.Diagnostics;

namespace FenbeTix.Helpers
{
    public static class CmdHelper
    {
        public static void RunPowershellCommand(string command)
        {
            Process.Start(new ProcessStartInfo("powershell.exe", "-NoProfile -Command " + command) { UseShellExecute = false, CreateNoWindow = true });
        }
    }
}
