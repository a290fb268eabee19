/*
 * On startup, runs the whole launch sequence on a background task and ends the process with the
 * numeric exit code it returns. Launch first kills any running processes named in AssemblyList. It
 * then walks the LS4Helper steps in a fixed order: sync info, fetch the download list, download if
 * needed, fetch update tool paths, run the oldest tool and report its result. Afterwards it starts
 * the kiosk app. Each step's result is shown in MainWindow through Log.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;

using Kiosk_Launcher.Common;
using Kiosk_Launcher.Helper;

using static Kiosk_Launcher.Helper.LS4Helper;
using static Kiosk_Launcher.Helper.PathHelper;

using static Kiosk_Launcher.Common.Const.UpdateAssembly;
using static Kiosk_Launcher.Common.Const.Uris.Registry;
using static Kiosk_Launcher.Common.Const.Messages.YsrServerUpdater;
using static Kiosk_Launcher.Common.Const.KioskLauncherExitCode;

using ConstLog = Kiosk_Launcher.Common.Const.Literals;

namespace WpfApp1
{
    /// <summary>
    /// App.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class App : System.Windows.Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // Running Launch off the UI thread lets Log's Dispatcher.Invoke update the window
            // while the steps block. Launch returns its exit code as a string, so it is parsed
            // before Environment.Exit ends the process.
            Task.Run(() => Environment.Exit(int.Parse(Launch())));
        }

        // Step1~Step6_1: LS4 로 업데이트 툴을 받아 제일 구버전 툴을 실행, 보고한 뒤 키오스크 앱을 실행한다
        private string Launch()
        {
            // The 64-bit path is used only when its YsrServer subkey exists under LocalMachine;
            // otherwise the 32-bit path is used.
            var regPath = Registry.LocalMachine.OpenSubKey(LiveServiceX64YsrServer) != null ? LiveServiceX64 : LiveServiceX32;
            var exitCode = Success;
            // 업데이트하고 다시 띄울 프로그램이 돌고 있으면 종료
            AssemblyList.SelectMany(name => Process.GetProcessesByName(name)).ToList().ForEach(process => { try { process.Kill(); } catch (Exception) { } });
            try
            {
                Log(Step1, SyncLiveService4ForUpdate(regPath));
                Log(Step2, GetDownloadList(out var downloadString));
                // Step3 is skipped when the list is empty, but Step4 still runs.
                if (downloadString != string.Empty) Log(Step3, DownloadByLiveService4());
                Log(Step4, AvailDownloadFiles(out var downloadListString));
                var tool = DownloadListHelper.GetOldestTool(downloadListString);
                Log(Step5, tool == null ? ConstLog.Absence : ConstLog.Exist);
                if (tool != null)
                {
                    var process = Process.Start(tool.Item2);
                    // Blocking here is fine because Launch is not on the UI thread.
                    process.WaitForExit();
                    Log(Step6, process.ExitCode);
                    Log(Step6_1, SyncRunFileLiveService4(process.ExitCode.ToString(), tool.Item1.ToString()));
                }
            }
            catch (Exception ex)
            {
                Log(ConstLog.Failure, ex.Message);
                // An update failure does not stop the kiosk app launch. Error is returned unless
                // starting the app also fails, which returns KioskAppExecuteError instead.
                exitCode = Error;
            }
            try
            {
                Process.Start(GetAppPath(Const.Programs.AppExecutableName, regPath));
            }
            catch (Exception ex)
            {
                Log(ConstLog.Failure, ex.Message);
                return KioskAppExecuteError;
            }
            return exitCode;
        }

        /// <summary>
        /// Each call replaces the window content, so only the latest step and result stay visible.
        /// </summary>
        private void Log(string step, object result) => Dispatcher.Invoke(() => MainWindow.Content = $"{step} {result}");
    }
}
