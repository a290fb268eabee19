/*
 * Exposes kiosk device operations as public methods: ending or relaunching the app, powering off
 * or rebooting the machine, handing the screen to a remote-assistance tool, printing fixed
 * documents, speaking text, querying a printer by IP, writing script logs and reading a scanner.
 * Several methods log one line through LogHelper and then delegate to a helper class. Two printer
 * queries first block the calling thread for a caller-given number of seconds. The scanner read
 * subscribes to status events, opens the port and blocks until data arrives.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using FenbeTix.Helpers;
using static EldeVia.Common.Constants;
using EldeVia.Helper;
using EldeVia.Model;
using Kiosk_Updater.Helper;
using System.Linq;

namespace FenbeTix.Controllers
{
    public class DeviceController : ControllerBase
    {
        public void ShutdownKioskApp()
        {
            // The log line is written first because Environment.Exit ends the process at once with
            // exit code 0.
            LogHelper.Instance.Info("application Off");
            Environment.Exit(0);
        }

        public void RestartKioskApp()
        {
            LogHelper.Instance.Info("application restart");
            // Only starts the launcher executable, whose path is built from the base folder
            // returned by PathHelper.
            Process.Start(PathHelper.GetAlromexPath() + "\\ALROMEXKiosk\\Kiosk\\Launcher\\AlromexKiosk_Kiosk_Launcher.exe");
        }

        public void ShutdownDevice()
        {
            LogHelper.Instance.Info("system off");
            // Runs shutdown with a zero-second delay, so the machine powers off immediately.
            CmdHelper.RunPowershellCommand("shutdown -s -t 0");
        }

        public void RestartDevice()
        {
            LogHelper.Instance.Info("system restart");
            CmdHelper.RunPowershellCommand("shutdown -r -t 0");
        }

        public void RequestRemoteAssistance()
        {
            LogHelper.Instance.Info("remote assistance request");
            
            // Dispatcher.Invoke runs the block on the UI thread, which WPF requires for changing
            // window properties, and waits for it to finish.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Shows the cursor, drops the always-on-top flag and minimizes the main window, so
                // the launched tool is visible and usable.
                WinAPIHelper.ShowCursor(true);
                Application.Current.MainWindow.Topmost = false;
                Application.Current.MainWindow.WindowStyle = WindowStyle.SingleBorderWindow;
                Application.Current.MainWindow.WindowState = WindowState.Minimized;

                Process.Start(PathHelper.GetAlromexPath() + "\\Tool\\TMiso.exe");
            });
        }

        public void PrintGuideDocument()
        {
            LogHelper.Instance.Info("print guideDocument");
            PrinterHelper.PrintDocument(PrintManagementDoc.GuideDocument);
        }

        public void PrintGuideDocumentForAccessibility()
        {
            LogHelper.Instance.Info("print guideDocument");
            PrinterHelper.PrintDocument(PrintManagementDoc.AccessibilityGuideDocument);
        }

        public void PrintTonerCheckDocument()
        {
            LogHelper.Instance.Info("print tonerCheckDocument");
            PrinterHelper.PrintDocument(PrintManagementDoc.TonerCheckDocument);
        }

        public CheckLatestVersionDTO CheckLatestVersion()
        {
            LogHelper.Instance.Info("check latest version");
            return LS4Helper.CheckLatestVersion();
        }

        public void RunTTS([PrmtMasking()] string ttsMessage)
        {
            // The message text itself is written to the info log.
            LogHelper.Instance.Info("run tts - " + ttsMessage);
            TTSHelper.Play(ttsMessage);
        }
        public void RunDynamicTTS([PrmtMasking()] string ttsMessage, bool doWait)
        {
            LogHelper.Instance.Info("run dynamic tts - " + ttsMessage);
            TTSHelper.PlayDynamic(ttsMessage, doWait);
        }

        public object CheckPrinterErrorCodes(string printerIp, int checkTime)
        {
            // checkTime is in seconds and blocks the calling thread, for example 3 gives a 3000 ms
            // sleep before the query.
            Thread.Sleep(checkTime * 1000);
            // Keeps only Item1 and Item2 of each returned element, as an anonymous object with
            // those same property names.
            return PrinterHelper.GetPrinterErrorStatus(printerIp).Select(x => new { x.Item1, x.Item2 });
        }

        public object GetPrinterStatus(string printerIp, int checkTime)
        {
            Thread.Sleep(checkTime * 1000);
            return PrinterHelper.GetPrinterStatus(printerIp);
        }

        public bool CheckPrinterStatusUsable(string printerIp)
        {
            return PrinterHelper.CheckPrinterStatusUsable(printerIp);
        }

        public bool CheckPrinterBlackTonerEmpty(string printerIp)
        {
            // Returns true when the reported remaining black toner is 5 or more, and false below
            // 5.
            return PrinterHelper.GetPrinterBlackTonerRemain(printerIp) >= 5;
        }
        public int CheckPrinterBlackTonerRemain(string printerIp)
        {
            return PrinterHelper.GetPrinterBlackTonerRemain(printerIp);
        }

        public bool CheckPrinterTrayEmpty(string printerIp, int trayMibIndex)
        {
            // Returns true whenever the tray at the given MIB index reports any amount other than
            // 0.
            return PrinterHelper.GetTrayRemain(printerIp, trayMibIndex) != 0;
        }

        public void ErrorLog(string code, string msg)
        {
            // The code is padded on the right to 100 characters, so the message always starts at
            // the same column; for example "E1" is followed by 98 spaces.
            LogHelper.Instance.Error($"#Err#{code.PadRight(100)}#Err#{msg}");
        }

        public void WriteLog(string code, string msg)
        {
            // Only msg is written, and only when debug mode is on.
            if (LogHelper.IsDebugMode)
                LogHelper.Instance.Info($"#ScirptInfo#{msg}");
        }

        public void SetFixFocus(bool doFix)
        {
            MainWindow.fixFocus = doFix;
        }

        public string StartReadScanner() {
            Trace.Write("ReadScanner");

            var comm_port = EldeVia.Helper.CommPortHelper.Instance;
            // The handler is attached on each call before the port is opened, so status changes
            // during opening are logged.
            comm_port.StatusChanged += OnStatusChanged;
            try {
                comm_port.Open();
                // 지연 추가
                while (string.IsNullOrEmpty(comm_port._data)) {
                    // Polls every 10 ms until the helper's _data field holds a non-empty string.
                    Thread.Sleep(10);
                }
            } catch (Exception e) {
                // If opening or reading throws, the failure is logged and whatever _data currently
                // holds is returned.
                LogHelper.Instance.Error("QR SCAN FAILURE - ", e);
            }

            return comm_port._data;

        }
        public void StopReadScanner() {
            EldeVia.Helper.CommPortHelper.Instance.StopReading();
        }
        public void OnStatusChanged(string status)
        {
            Trace.WriteLine(status);
            LogHelper.Instance.Info(status);
        }
    }
}
