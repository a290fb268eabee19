/*
 * Wraps one native entry point in appinterface.dll, sending it a command code and a text parameter
 * string and reading its reply from a char buffer. Every method reuses the same static
 * StringBuilder and buffer, so each one clears _params before building its request. The App
 * launcher calls the methods one after another in this order: SyncLiveService4ForUpdate,
 * GetDownloadList, DownloadByLiveService4 (only if something is listed), AvailDownloadFiles, then
 * SyncRunFileLiveService4. Requests use a key=value; format, with bracketed sections such as
 * [Update:...] or [Result:...].
 */
using System;
using System.Text;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using Kiosk_Launcher.Common;
using static Kiosk_Launcher.Common.Const;
using static Kiosk_Launcher.Common.Const.LiveServiceCommand;

namespace Kiosk_Launcher.Helper
{
    public static class LS4Helper
    {
        [DllImport("appinterface.dll", SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "fctSendMessageAutomation", CallingConvention = CallingConvention.StdCall)]
        private static extern int SendMessageAutomation(ushort mCommand, string mParams, char[] mReturnValue);

        private static readonly StringBuilder _params = new StringBuilder();

        /// <summary>
        /// Receives the native reply for every call. Replies are turned into strings from this
        /// whole array, so it is zeroed before a call where old content would otherwise leak into
        /// the result.
        /// </summary>
        private static readonly char[] _returnValues = new char[1024];

        public static int SyncLiveService4ForUpdate(string regPath)
        {
            _params.Clear();

            var regLS4 = Registry.LocalMachine.OpenSubKey(regPath, true);
            _params.Append("yoyang_num=" + GetRegValue(regLS4, "YoyangNum") + ";");

            // This is null when regLS4 is null or the Update\13 subkey is missing.
            var regLS4YsrServiceUpdater = regLS4?.OpenSubKey(@"Update\13", true);

            string runVer;
            if (regLS4YsrServiceUpdater == null)
            {
                runVer = "0.0.0.0";
            }
            else
            {
                try
                {
                    runVer = GetRegValue(regLS4YsrServiceUpdater, "RunVersion");

                    if (runVer.Trim() == string.Empty)
                    {
                        runVer = "0.0.0.0";
                    }
                }
                catch (Exception)
                {
                    runVer = "0.0.0.0";
                }
            }

            _params.Append(@"[Update:item_code=13;");
            _params.Append("install_path=" + PathHelper.GetYsrPath() + @"\YSRKiosk\Kiosk\" + ";");
            _params.Append("run_version=" + runVer + ";]");

            return SendMessageAutomation(mCommand: SaveInfosOnRegistry, mParams: Convert.ToString(_params), mReturnValue: _returnValues);
        }

        public static int GetDownloadList(out string downloadString)
        {
            _params.Clear();
            _params.Append("[Update:item_code=13;ref_down=1;]");

            Array.Clear(_returnValues, 0, _returnValues.Length);

            var result = SendMessageAutomation(mCommand: GetUpdatableFileList, mParams: Convert.ToString(_params), mReturnValue: _returnValues);

            downloadString = new string(_returnValues).Trim(Const.Characters.EndOfLine);

            return result;
        }

        public static int DownloadByLiveService4()
        {
            _params.Clear();
            // The current process's session id is sent so the native side knows which user session
            // to create its window in.
            WinAPIHelper.ProcessIdToSessionId(WinAPIHelper.GetCurrentProcessId(), out var sessionId);
            _params.Append("session_id=" + Convert.ToString(sessionId) + ";");
            _params.Append("[Gui:type=1026;]");
            _params.Append("[Update:item_code=13;ref_down=1;]");

            const string title = "라이브서비스4";
            var result = SendMessageAutomation(mCommand: CreateWindowOnUserSession, mParams: Convert.ToString(_params), mReturnValue: _returnValues);
            // The window is positioned and the wait happens only when the native call returned 0.
            // Any other code is returned right away.
            if (result == 0)
            {
#pragma warning disable CA1416 // 플랫폼 호환성 유효성 검사
                WinAPIHelper.SetWindowPos(WinAPIHelper.FindWindow(null, title), 0, 0, 0, 0, 0, 3);
                // Creates a named manual-reset event that starts unsignaled. The next line waits
                // on it with no timeout until another process signals it. Any wait result other
                // than 0 makes the method return -1.
                var myHandle = WinAPIHelper.CreateEvent(IntPtr.Zero, true, false, "LiveService4_UpdateTool");
                var objSignaled = WinAPIHelper.WaitForSingleObject(myHandle, uint.MaxValue);

                if (objSignaled != 0)
                {
                    return -1;
                }

                WinAPIHelper.CloseHandle(myHandle);
#pragma warning restore CA1416 // 플랫폼 호환성 유효성 검사
            }
            return result;
        }

        public static int AvailDownloadFiles(out string downloadListString)
        {
            _params.Clear();

            for (var i = 0; i < _returnValues.Length; i++)
            {
                _returnValues[i] = '\0';
            }

            _params.Append("[Update:item_code=13;run_version=?;]");
            // The "?" placeholder asks for the stored run version, and the call's return code is
            // ignored. Only the text before the first '\0' is taken as the version.
            _ = SendMessageAutomation(mCommand: GetInfosFromRegistry, mParams: _params.ToString(), mReturnValue: _returnValues);

            var storedRunVer = new string(_returnValues).Split('\0')[0].Trim();
            _params.Replace("?", storedRunVer == string.Empty ? "0.0.0.0" : storedRunVer);

            for (var i = 0; i < _returnValues.Length; i++)
            {
                _returnValues[i] = '\0';
            }

            var result = SendMessageAutomation(mCommand: GetUpdatableFilePaths, mParams: Convert.ToString(_params), mReturnValue: _returnValues);

            downloadListString = new string(_returnValues).Trim(Const.Characters.EndOfLine);

            return result;
        }

        public static int SyncRunFileLiveService4(string resultCode, string updateToolVersion)
        {
            _params.Clear();

            for (var i = 0; i < _returnValues.Length; i++)
            {
                _returnValues[i] = '\0';
            }

            _params.Append("[Result:item_code=13;");
            _params.Append("run_version=" + updateToolVersion + ";");
            _params.Append("result_code=" + resultCode + ";]");

            return SendMessageAutomation(mCommand: ReportResultsToServer, mParams: _params.ToString(), mReturnValue: _returnValues);
        }

        /// <summary>
        /// Returns an empty string when reg is null, the value is missing, or its kind is neither
        /// String nor MultiString. MultiString values are joined with "|", so {"a","b"} becomes
        /// "a|b".
        /// </summary>
        public static string GetRegValue(RegistryKey reg, string regName)
        {
            if (reg?.GetValue(regName) == null)
            {
                return string.Empty;
            }

            if (reg.GetValueKind(regName) == RegistryValueKind.MultiString)
            {
                return string.Join("|", (string[])reg.GetValue(regName));
            }
            else if (reg.GetValueKind(regName) == RegistryValueKind.String)
            {
                return Convert.ToString(reg.GetValue(regName));
            }

            return string.Empty;
        }
    }
}
