/*
 * Static helpers that find, start and signal other processes, sharing no state. They look up a
 * process by name for its main window handle or its Process object, start an executable only if
 * the file exists, and open a URL through the shell, showing a warning box if that fails. They
 * also pass a string to another window with WM_COPYDATA, so a handle from FindProcess can feed
 * SendCopyData.
 */
using System; 
using System.Linq;
using System.Text;
using System.Diagnostics;
using Newtonsoft.Json;
using ValdaLin.Properties;
using System.IO;

namespace ValdaLin
{
    public class UBProcess
    { 
        public UBProcess()
        {
        }

        /// <summary>
        /// When several processes share the name, only the first one's main window handle is
        /// returned; IntPtr.Zero means no process matched.
        /// </summary>
        public static IntPtr FindProcess(string processName)
        {
            Process[] processes = Process.GetProcessesByName(processName);
            if (processes.Length < 1)
            {
                return IntPtr.Zero;
            }
            return processes[0].MainWindowHandle;
        }

        public static Process ProcessCheck(string module)
        {
            if (string.IsNullOrEmpty(module))
                return null;
            Process[] processes = Process.GetProcesses();
            var fileName = Path.GetFileName(module);
            // Drops the folder and extension and upper-cases the rest, so "C:\apps\Tool.exe"
            // becomes "TOOL" and matches a running "tool" process in any letter case.
            var moduleName = fileName.Substring(0, fileName.LastIndexOf(".")).ToUpper();
            return processes.FirstOrDefault(x => x.ProcessName.ToUpper() == moduleName);
        }

        public static Process Run(string module, string parameter, string dir) 
        {
            // A missing file gives null instead of an exception.
            if (!File.Exists(module))
            {
                return null;
            }
            ProcessStartInfo startInfo = new ProcessStartInfo
            {
                Arguments = parameter,
                FileName = module,
                WorkingDirectory = dir
            };
            return Process.Start(startInfo);
        }

        public static void Open(string url)
        {
            if (string.IsNullOrEmpty(url))
                return;
            try
            {
                Process.Start(url);
            }
            catch
            {
                UBMsgBox msgBox = new UBMsgBox();
                msgBox.MsgIcon = Resources.MsgWarning;
                msgBox.Show(url + "사이트에 접속할 수 없습니다.", "확인", System.Windows.Forms.MessageBoxButtons.OK);
            }            
        }       

        public static void SendCopyData(IntPtr handle, string data)
        {
            byte[] arrByte = Encoding.Default.GetBytes(data);

            Win32.COPYDATASTRUCT cds;
            cds.dwData = (IntPtr)0; 
            // Byte count under the system default code page, plus one for the terminating null.
            cds.cbData = arrByte.Length + 1; 
            cds.lpData = data;
            
            // SendMessage blocks until the target window has handled the message.
            Win32.SendMessage(handle, Win32.WM_COPYDATA, 0, ref cds); 
        }
    }
}
