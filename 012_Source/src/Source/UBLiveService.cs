/*
 * Talks to an external update service through fctSendMessageAutomation in appinterface.dll. Each
 * call sends a numeric command with a parameter string of semicolon-separated key=value pairs and
 * bracketed blocks, and reads the reply from a shared 1024-character buffer. Every property and
 * method builds its parameter string and passes it to CallService, which substitutes a default
 * when the reply is empty. AvailableDownloadList first queries LastToolVersion, and ShowLastNotice
 * first queries LastNoticeVersion, so each makes two service calls. ShowDownloadUI blocks the
 * calling thread until a named event is signalled.
 */
using System;
using System.Runtime.InteropServices;

namespace ValdaLin
{
    public class UBLiveService
    {
        public const string ls4ItemCode = "01";
        public const UInt16 ls4SaveInfo = 256;
        public const UInt16 ls4GetInfo = 257;
        public const UInt16 ls4SubmitResult = 259;
        public const UInt16 ls4GetLocalUpdate = 260;
        public const UInt16 ls4GetServerUpdate = 261;
        public const UInt16 ls4Show = 264;
        public const UInt16 ls4ShowUI = 266;
        public const UInt16 ls4HealthCheck = 267;
        public const UInt16 ls4UpdateInfo = 276;
        
        [DllImport("appinterface.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern int fctSendMessageAutomation(UInt16 command, string param, char[] ret);

        // Get SessionID
        [DllImport("kernel32.dll")]
         private static extern bool ProcessIdToSessionId(uint dwProcessId, out uint pSessionId);

        // Get ProcessID
        [DllImport("kernel32.dll")]
        private static extern uint GetCurrentProcessId();
        
        /// <summary>
        /// A single static reply buffer that every CallService call reuses, so each reply must be
        /// copied into a string, as CallService does, before the next call.
        /// </summary>
        private static readonly char[] ReturnValues = new char[1024];

        protected static string CallService(UInt16 command, string param, string defaultValue)
        {
            // Clearing the buffer first keeps characters from a longer earlier reply from trailing
            // after a shorter one.
            Array.Clear(ReturnValues, 0, 1024);
            fctSendMessageAutomation(command, param, ReturnValues);
            // A one-element char array holds only NUL, so the Trim strips NUL padding from both
            // ends. An empty reply therefore becomes "" and falls back to defaultValue.
            string result = new string(ReturnValues).Trim(new char[1]);
            if (string.IsNullOrEmpty(result))
                result = defaultValue;

            return result;
        }

        /// <summary>
        /// Sends site and install details to the service. The parameter string ends in a bracketed
        /// Update block that carries the item code, the install path and the running version.
        /// </summary>
        public string SyncLiveService4(string yoyangNum, string hosNumber, string hosName, string hosAddr, string path, string lastVersion)
        {
            string resultXml = CallService(ls4SaveInfo, "yoyang_num=" + yoyangNum +
                                ";biz_num=" + hosNumber +
                                ";site_name=" + hosName +
                                ";site_addr=" + hosAddr +
                                ";[Update:item_code=" + ls4ItemCode +
                                ";install_path=" + path +
                                ";run_version=" + lastVersion +
                                ";]", "");
            return resultXml;
        }

        public string AvailableDownloadList
        {
            get
            {
                // Calls the service twice, because LastToolVersion is evaluated first to supply
                // run_version.
                return CallService(ls4GetLocalUpdate, "[Update:item_code=" + ls4ItemCode + ";run_version=" + LastToolVersion + ";]", "");
            }
        }

        public string DownLoadList
        {
            get
            {
                return CallService(ls4GetServerUpdate, "[Update:item_code=" + ls4ItemCode + ";ref_down=1;]", "");
            }
        }

        public string LiveServiceVersion
        {
            get { return CallService(257, "version=?;", "0.0.1.8"); }
        }
        public string LastToolVersion
        {
            get
            {
                return CallService(257, "[Update:item_code=01;run_version=?;]", "0.0.0.0");
            }
        }

        public string LastNoticeVersion
        {
            get
            {
                return CallService(257, "[Update:service_code=03;item_code=01;version=?;]", "0.0.0.0");
            }
        }

        public string Health
        {
            get
            {
                return CallService(ls4HealthCheck, "", "");
            }
        }

        public void ShowLastNotice()
        {
            CallService(ls4Show, "session_id=-1;[Service:service_code=03;item_code="+ ls4ItemCode+ ";is_force=1;run_version=" + LastNoticeVersion + ";]", "");
        }

        public void ShowDownloadUI()
        {
            uint sessionID;
            // The session id of the current process is sent as session_id. The return value of
            // ProcessIdToSessionId is not checked.
            ProcessIdToSessionId(GetCurrentProcessId(), out sessionID);
            CallService(ls4ShowUI, "session_id=" + sessionID + ";[Gui:type=1026;][Update:item_code=" + ls4ItemCode + ";ref_down=1;]", "");
            // Moves the window with this title to the top of the z-order. NOMOVE and NOSIZE keep
            // its position and size unchanged.
            Win32.SetWindowPos(Win32.FindWindow("", "라이브서비스4"), Win32.HWND.TopMost, 0, 0, 0, 0, (uint)(Win32.SWP.NOMOVE | Win32.SWP.NOSIZE));

            // 대기해라! 닫힐 때 까지
            IntPtr SendEvent = Win32.CreateEvent(IntPtr.Zero, true, false, "LiveService4_UpdateTool");
            // 0xFFFFFFFF is INFINITE, so this returns only after some process sets the named
            // manual-reset event. The calling thread, including a UI thread, is blocked until
            // then.
            Win32.WaitForSingleObject(SendEvent, 0xFFFFFFFF);
            Win32.CloseHandle(SendEvent);
        }

        public void PasswordUpdate()
        {
            // The timestamp uses local time in 24-hour format.
            string strNowTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            CallService(ls4UpdateInfo, "[Pair:key=Updated;value=1;ext=SecurityUpdate;][Pair:key=LastUpdateDateTime;value=" + strNowTime + ";ext=SecurityUpdate;]", "");
        }
        /// <summary>
        /// Static, unlike the other senders. It makes two separate ls4UpdateInfo calls, first with
        /// the application version and then with the local last-use time, both using the same ext
        /// value.
        /// </summary>
        public static void SubmitApplicationUsageStatus()
        {
            string param = "[Pair:key=version;value=" + UBFile.ValdaLinVersion + ";ext=PRIRIDEX;]";
            CallService(ls4UpdateInfo, param, "");

            string strNowTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            param = "[Pair:key=LastUse;value=" + strNowTime + ";ext=PRIRIDEX;]";
            CallService(ls4UpdateInfo, param, "");
        }

    }
}
