/*
 * Removes three Windows services, named in code, by stopping each one and running its uninstall
 * PowerShell script through cmd.exe. Each service's files live under c:\elk in its own versioned
 * folder. Other helpers download and unzip a package, install and start a service, and refresh a
 * service's .yml config and filters folder from a bundled content directory. The refresh copies
 * only files whose first-line version is higher than the installed copy, then restarts the
 * service. All members are static and keep no shared state, so each call stands alone.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.ServiceProcess;
using System.Threading.Tasks;
using EldeVia.Helper;

namespace FenbeTix.Helpers
{
    class ManagerELK
    {
        /// <summary>
        /// Starts three independent background tasks, one per service, and returns at once without
        /// waiting for them. The removals therefore run concurrently and may still be running after
        /// the caller moves on. Each task logs its outcome and an end marker whether or not the
        /// removal succeeded.
        /// </summary>
        public static void UninstallELK(string yoyangNum, string pcName)
        {
            LogHelper.Instance.Info("======================UninstallELK ELK========================");

            // winlogbeat 제거
            Task.Run(() =>
            {
                try
                {
                    UninstallService("winlogbeat", "c:\\elk\\winlogbeat-8.10.3-windows-x86_64", "C:\\Windows\\System32\\WindowsPowerShell\\v1.0\\powershell.exe");
                    LogHelper.Instance.Info("winlogbeat services uninstalled");
                }
                catch (System.Exception e)
                {
                    LogHelper.Instance.Info(e.Message);
                }
                LogHelper.Instance.Info("================================Ended winlogbeat uninstall=========================");
            });

            // metricbeat 제거
            Task.Run(() =>
            {
                try
                {
                    UninstallService("metricbeat", "c:\\elk\\metricbeat-8.10.3-windows-x86_64", "C:\\Windows\\System32\\WindowsPowerShell\\v1.0\\powershell.exe");
                    LogHelper.Instance.Info("metricbeat services uninstalled");
                }
                catch (System.Exception e)
                {
                    LogHelper.Instance.Info(e.Message);
                }
                LogHelper.Instance.Info("================================Ended metricbeat uninstall=========================");
            });

            // filebeat 제거
            Task.Run(() =>
            {
                try
                {
                    UninstallService("filebeat", "c:\\elk\\filebeat-8.10.3-windows-x86_64", "C:\\Windows\\System32\\WindowsPowerShell\\v1.0\\powershell.exe");
                    LogHelper.Instance.Info("filebeat services uninstalled");
                }
                catch (System.Exception e)
                {
                    LogHelper.Instance.Error(e.Message);
                }
                LogHelper.Instance.Info("================================Ended filebeat uninstall=========================");
            });
        }

        /// <summary>
        /// 다운로드 & 압축해제
        /// </summary>
        private static void DownloadAndExtract(string serviceName, string url, string destinationPath, string extractFolderName)
        {
            // The zip is saved beside the extract folder. For example, destinationPath c:\elk and
            // extractFolderName pkg give c:\elk\pkg.zip.
            string zipFilePath = Path.Combine(destinationPath, extractFolderName + ".zip");
            if (!Directory.Exists(destinationPath))
            {
                Directory.CreateDirectory(destinationPath);
            }
            // The service's .exe inside the extracted folder marks a finished install, and when it
            // exists nothing is downloaded. A folder that lacks the exe is downloaded again.
            if (File.Exists(Path.Combine(destinationPath, extractFolderName, serviceName + ".exe")))
            {
                LogHelper.Instance.Info(extractFolderName + " is exist.");
                return;
            }

            using (HttpClient httpClient = new HttpClient())
            {
                // Blocks the calling thread on the async calls through .Result and .Wait(). A
                // non-success HTTP status throws HttpRequestException before any file is created.
                HttpResponseMessage response = httpClient.GetAsync(url).Result;
                response.EnsureSuccessStatusCode();

                // FileMode.Create overwrites a zip left from an earlier attempt.
                using (FileStream fileStream = new FileStream(zipFilePath, FileMode.Create))
                {
                    response.Content.CopyToAsync(fileStream).Wait();
                }
            }

            LogHelper.Instance.Info("Downloaded " + zipFilePath);

            // Extracts into destinationPath itself, so the archive has to contain a top folder
            // named extractFolderName for the exe check above to find it on the next run.
            // ExtractToDirectory throws if a target file already exists.
            ZipFile.ExtractToDirectory(zipFilePath, destinationPath);

            LogHelper.Instance.Info("Extracted " + Path.Combine(destinationPath, extractFolderName));
        }

        /// <summary>
        /// ELK 서비스 설정파일 수정
        /// </summary>
        private static void UpdateBeatsConfiguration(string serviceName, string beatsPath, string yoyangNum, string pcName)
        {
            // The bundled files come from Contents\ELK\<serviceName> under the path returned by
            // PathHelper.GetAlromexPath(). If that folder or its <serviceName>.yml is missing, the
            // method returns early and the service is not restarted.
            string updateFilesDir = Path.Combine(Kiosk_Updater.Helper.PathHelper.GetAlromexPath(), "ALROMEXKiosk", "Kiosk", "Contents", "ELK", serviceName);
            LogHelper.Instance.Info(string.Format("{0} update check - {1}:{2} / {3}:{4}", serviceName, updateFilesDir, Directory.Exists(updateFilesDir), Path.Combine(updateFilesDir, serviceName + ".yml"), File.Exists(Path.Combine(updateFilesDir, serviceName + ".yml"))));
            if (!Directory.Exists(updateFilesDir))
            {
                return;
            }

            if (!File.Exists(Path.Combine(updateFilesDir, serviceName + ".yml")))
            {
                return;
            }

            try
            {
                // doParser stays true when no installed .yml exists, so the first copy always
                // happens.
                bool doParser = true;
                if (File.Exists(Path.Combine(beatsPath, serviceName + ".yml")))
                {
                    // The first line of each .yml holds a dotted version after '#'. Each part is
                    // left-padded to five digits and the parts are joined. For example, "#1.2.3"
                    // becomes 000010000200003, which is 10000200003, so parts up to 99999 compare
                    // in order. If the bundled line does not parse, the exception reaches the
                    // outer catch; the filter step is skipped but the restart still runs.
                    long updateMetricVer = Convert.ToInt64(String.Join("", File.ReadAllLines(Path.Combine(updateFilesDir, serviceName + ".yml"))[0].Replace("#", "").Split('.').Select(x => x.PadLeft(5, '0'))));
                    try
                    {
                        // An installed version that cannot be read counts as older, so the bundled
                        // file replaces it.
                        long ver = Convert.ToInt64(String.Join("", File.ReadAllLines(Path.Combine(beatsPath, serviceName + ".yml"))[0].Replace("#", "").Split('.').Select(x => x.PadLeft(5, '0'))));
                        // The comparison is strictly greater, so an equal version leaves the
                        // installed file alone.
                        doParser = updateMetricVer > ver;
                    }
                    catch
                    {
                        doParser = true;
                    }
                }

                if (doParser)
                {
                    File.Copy(Path.Combine(updateFilesDir, serviceName + ".yml"), Path.Combine(beatsPath, serviceName + ".yml"), true);
                    LogHelper.Instance.Info("update " + serviceName + " config yml: " + Path.Combine(updateFilesDir, serviceName + ".yml") + " => " + Path.Combine(beatsPath, serviceName + ".yml"));
                }

                // 필터설정
                // /Contents/[{wineventlog, filebeat, metricbeat}]/filters/*.js
                Directory.GetFiles(Path.Combine(updateFilesDir, "filters"), "*.*").ToList().ForEach(f =>
                {
                    try
                    {
                        bool doFilters = true;
                        if (File.Exists(Path.Combine(beatsPath, "filters", Path.GetFileName(f))))
                        {
                            try
                            {
                                long updateFilterVer = Convert.ToInt64(String.Join("", File.ReadAllLines(f)[0].Replace("//", "").Split('.').Select(x => x.PadLeft(5, '0'))));
                                long originFilterVer = Convert.ToInt64(String.Join("", File.ReadAllLines(Path.Combine(beatsPath, "filters", Path.GetFileName(f)))[0].Replace("//", "").Split('.').Select(x => x.PadLeft(5, '0'))));
                                doFilters = updateFilterVer > originFilterVer;
                            }
                            catch
                            {
                                doFilters = true;
                            }
                        }
                        if (doFilters)
                        {
                            // The placeholders are replaced in the bundled source file itself
                            // before it is copied, so the values are written into that file once.
                            // Later runs find no ##YOYANG_NUM## and copy the file unchanged.
                            // ##PC_NAME## is replaced only when ##YOYANG_NUM## is present.
                            if (Path.GetFileName(f) == "filter.js")
                            {
                                string body = File.ReadAllText(f);
                                if(body.Contains("##YOYANG_NUM##"))
                                {
                                    File.WriteAllText(f, body.Replace("##YOYANG_NUM##", yoyangNum).Replace("##PC_NAME##", pcName));
                                }
                            }
                            if (!Directory.Exists(Path.Combine(beatsPath, "filters")))
                            {
                                Directory.CreateDirectory(Path.Combine(beatsPath, "filters"));
                            }
                            File.Copy(f, Path.Combine(beatsPath, "filters", Path.GetFileName(f)), true);

                            LogHelper.Instance.Info(serviceName + " filter update: " + f + " => " + Path.Combine(beatsPath, "filters", Path.GetFileName(f)));
                        }
                    }
                    catch (Exception e)
                    {
                        LogHelper.Instance.Error(serviceName + " filter js update failure [" + f + "] - " + e.Message + "\n" + e.StackTrace);
                    }
                });
            }
            catch (Exception e)
            {
                LogHelper.Instance.Error("elk " + serviceName + " configuration update failure - " + e.Message + "\n" + e.StackTrace);
            }

            // The restart runs after every configuration outcome, including a caught failure. It
            // sits outside the try, so ServiceController errors, such as an unknown service name,
            // reach the caller. WaitForStatus has no timeout here and blocks until the state is
            // reached.
            LogHelper.Instance.Info(serviceName + " service restart");
            ServiceController svcMetricBeat = new ServiceController(serviceName);
            if (svcMetricBeat.Status != ServiceControllerStatus.Stopped)
            {
                svcMetricBeat.Stop();
                svcMetricBeat.WaitForStatus(ServiceControllerStatus.Stopped);
            }
            LogHelper.Instance.Info(serviceName + " service stopped");
            svcMetricBeat.Start();
            svcMetricBeat.WaitForStatus(ServiceControllerStatus.Running);
            LogHelper.Instance.Info(serviceName + " service restarted");
        }

        /// <summary>
        /// Runs the install script only when no service with exactly this name is registered, and
        /// waits for it to finish. It then starts the service unless it is already running. Any
        /// failure, including a service still absent after the script, is logged and swallowed.
        /// </summary>
        private static void InstallAndStartService(string serviceName, string servicePath, string powerShellPath)
        {
            try
            {
                bool isInstall = ServiceController.GetServices().Any(s => s.ServiceName == serviceName);
                if (!isInstall)
                {
                    // ExecutePSScript catches everything, so GetResult only waits and never
                    // rethrows. The script gets at most five seconds.
                    Task task = ExecutePSScript(MakePSCommand(powerShellPath, servicePath + "\\install-service-" + serviceName + ".ps1"));
                    task.GetAwaiter().GetResult();
                }

                ServiceController svcMetricBeat = new ServiceController(serviceName);
                if (svcMetricBeat.Status == ServiceControllerStatus.Running)
                {
                    LogHelper.Instance.Info(serviceName + " service is already running. Skipping start.");
                    return;
                }
                svcMetricBeat.Start();
                svcMetricBeat.WaitForStatus(ServiceControllerStatus.Running);

                LogHelper.Instance.Info(serviceName + " service started");
            }
            catch (Exception e)
            {
                LogHelper.Instance.Error(serviceName + " service start failure - " + e.Message + "\n" + e.StackTrace);
            }
        }

        /// <summary>
        /// An absent service returns at once. A running service is stopped and awaited before the
        /// uninstall script runs, while a service in any other state goes straight to the script.
        /// </summary>
        private static void UninstallService(string serviceName, string servicePath, string powerShellPath)
        {
            try
            {
                bool isInstall = ServiceController.GetServices().Any(s => s.ServiceName == serviceName);
                if (!isInstall)
                {
                    return;
                }

                ServiceController svcMetricBeat = new ServiceController(serviceName);
                if (svcMetricBeat.Status == ServiceControllerStatus.Running)
                {
                    svcMetricBeat.Stop();
                    svcMetricBeat.WaitForStatus(ServiceControllerStatus.Stopped);
                }
                Task task = ExecutePSScript(MakePSCommand(powerShellPath, servicePath + "\\uninstall-service-" + serviceName + ".ps1"));
                task.GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                LogHelper.Instance.Error(serviceName + " service start failure - " + e.Message + "\n" + e.StackTrace);
            }
        }

        /// <summary>
        /// Runs the command line through "cmd.exe /c" with no window. The wait runs on a pool
        /// thread, and cmd.exe is killed if it has not exited after 5000 ms. Exceptions are logged
        /// at Info level and swallowed, so the returned task completes without a fault.
        /// </summary>
        private static async Task ExecutePSScript(string command)
        {
            try
            {
                using (Process process = new Process())
                {
                    process.StartInfo.FileName = "cmd.exe";
                    process.StartInfo.Arguments = "/c " + command;
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.RedirectStandardOutput = true;
                    process.StartInfo.RedirectStandardError = true;
                    process.StartInfo.CreateNoWindow = true;

                    LogHelper.Instance.Info("process start");
                    process.Start();
                    await Task.Run(() =>
                    {
                        if (!process.WaitForExit(5000))
                        {
                            // 타임 아웃 발생. 프로세스 강제 종료
                            process.Kill();
                        }
                    });
                    LogHelper.Instance.Info("process end");
                }

            }
            catch (System.Exception e)
            {
                LogHelper.Instance.Info(e.ToString());
            }

        }

        /// <summary>
        /// Builds a call that skips the PowerShell profile, sets the execution policy to
        /// Unrestricted, and runs the script through -File. Only the script path is wrapped in
        /// quotes, for example &lt;powershell.exe&gt; -NoProfile -ExecutionPolicy Unrestricted
        /// -File "…\install-service-x.ps1".
        /// </summary>
        private static string MakePSCommand(string powerShellPath, string scriptPath)
        {
            string psCommand = powerShellPath + " -NoProfile -ExecutionPolicy Unrestricted -File \"" + scriptPath + "\"";
            LogHelper.Instance.Info("elk command: " + psCommand);
            return psCommand;
        }
    }
}
