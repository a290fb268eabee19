/*
 * Compares certificate folders under the user profile with stored certificate info and runs an
 * external tool to refresh those whose stored end date is later than the certificate file's
 * NotAfter date. Each subfolder is matched to a DAO record by its folder name. The tool gets an
 * action code and that name, runs hidden, and is awaited before the next folder is checked. Any
 * exception ends the whole scan and is logged by its message only. Start and end log lines bracket
 * every run.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using CalveRia.Service.Base;
using LanmeVia.Constant;
using LanmeVia.Log;
using LanmeVia.Util;
using NorveTix.Repository;

namespace CalveRia.Service
{
    public class CertificateService : ICertificateService
    {
        private readonly ICertificateInfoDao _certificateInfoDao;

        public CertificateService()
        {
            _certificateInfoDao = DI.KernelFactory.GetInstance<ICertificateInfoDao>();
        }

        public void UpdateCertificate()
        {
            LogService.Instance.Info(string.Format("========={0} 시작: {1}===========", MethodBase.GetCurrentMethod().Name, DateTime.Now));
            try
            {
                string alromexToolPath = Path.Combine(PathUtil.GetYsrToolPath(), Constants.Uris.CertificateFile) ?? "";
                // Without the tool nothing can be refreshed, so the method returns before
                // scanning; the finally block still logs the end.
                if (!File.Exists(alromexToolPath))
                {
                    LogService.Instance.Info(alromexToolPath + " not exits.");
                    return;
                }
                DirectoryInfo dir = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile).ToString(), Constants.Uris.UserCertificateFolder) ?? "");

                if (dir.Exists)
                {
                    foreach (var item in dir.GetDirectories())
                    {
                        // Every subfolder is expected to hold the sign certificate file; a missing
                        // or unreadable file throws and skips all remaining folders.
                        var cert = new X509Certificate2(Path.Combine(item.FullName, Constants.Uris.SignCertFile));

                        if (cert != null)
                        {
                            var info = _certificateInfoDao.GetCertificateInfoByDirName(item.Name);

                            // Folders with no stored record are skipped without logging.
                            if (info != null)
                            {
                                // Only the date parts are compared, and Compare returns 1 only
                                // when the stored end date is later. A stored date one day after
                                // NotAfter runs the tool; an equal or earlier date is logged as
                                // latest.
                                if (DateTime.Compare(Convert.ToDateTime(info.EndDate).Date, cert.NotAfter.Date) == 1)
                                {
                                    ProcessStartInfo start = new ProcessStartInfo();
                                    start.FileName = alromexToolPath;
                                    // Arguments are the action code written as its byte number and
                                    // the folder name, each in quotes.
                                    start.Arguments = string.Format("\"{0}\" \"{1}\"", (byte)AlromexToolAction.UPDATE_CERTIFICATEINFO_USINGDB, item.Name);
                                    start.WindowStyle = ProcessWindowStyle.Hidden;
                                    var proc = Process.Start(start);
                                    // Blocks until the tool exits so that ExitCode can be read.
                                    proc.WaitForExit();

                                    // A positive exit code is logged as complete; zero or a
                                    // negative code is logged as failed.
                                    if (proc.ExitCode > 0)
                                    {
                                        LogService.Instance.Info(item.Name + " update complete.");
                                    }
                                    else
                                    {
                                        LogService.Instance.Info(item.Name + " update failed.");
                                    }
                                }
                                else
                                {
                                    LogService.Instance.Info(item.Name + " certificatefile is latest version.");
                                }
                            }
                        }
                    }
                }
                else
                {
                    LogService.Instance.Info(string.Format("{0} not exits.", dir));
                }
            }
            catch (Exception e)
            {
                LogService.Instance.Error(e.Message);
            }
            finally
            {
                LogService.Instance.Info(string.Format("========={0} 종료: {1}===========", MethodBase.GetCurrentMethod().Name, DateTime.Now));
            }
        }
    }
}
