/*
 * Records kiosk usage, meaning the version and a timestamp of the last execution or login, and
 * launches the updater executable. Usage is recorded either directly into an HKLM registry key or
 * by sending formatted pair text through LiveServiceMethods. Both routes pick the registry root
 * from the OS bitness. The service route succeeds at most once per process because a static flag
 * latches only when the send reports success.
 */
using Microsoft.Win32;
using System;
using LanmeVia.CommonType;
using LanmeVia.Constant;
using LanmeVia.Log;
using LanmeVia.Util;
using System.Diagnostics;

namespace CalveRia.Util
{
    public static class LiveUpdateUtil
    {
        #region Private Constants

        /// <summary>
        /// Each pair renders as "[Pair:key=K;value=V;ext=E;]", and the service message is two such
        /// pairs concatenated with no separator.
        /// </summary>
        const string UsageInfoStringFormat = "[Pair:key={0};value={1};ext={2};]";

        #endregion

        #region Private Variables

        /// <summary>
        /// Set only from the send result, so a failed send leaves it false and a later call retries
        /// from the start.
        /// </summary>
        static bool s_hasWrittenUsageInfo;

        #endregion

        #region Public Method

        public static void WriteUsageInformation(UsageInformationTypes usageInformation)
        {
            // 64-bit Windows uses the X64 path constant and otherwise the X32 one.
            var subKey = Environment.Is64BitOperatingSystem 
                ? Constants.Uris.Registry.LiveServiceX64 
                : Constants.Uris.Registry.LiveServiceX32;

            // If the outer CreateSubKey yields null, the null-conditional skips the inner call and
            // tmp becomes null.
            var tmp = Registry.LocalMachine.CreateSubKey(subKey)?.CreateSubKey(Constants.Uris.Registry.SubKeys.Custom 
                                                                               + "\\" 
                                                                               + Constants.Uris.Registry.SubKeys.AlromexSelfDesk);
            
            if (tmp == null)
            {
                LogService.Instance.Error(Constants.Messages.Errors.CantOpenSubKeyInRegistry);
                return;
            }

            tmp.SetValue(Constants.Uris.Registry.Names.Version, GlobalUtil.GetExecutingAssemblyVersion());
            // Only Execution selects LastExecutionDateTime, and every other enum value writes
            // LastLoginDateTime. The value is local time with the day name in parentheses,
            // formatted with the current culture.
            tmp.SetValue(usageInformation == UsageInformationTypes.Execution 
                                ? Constants.Uris.Registry.Names.LastExecutionDateTime 
                                : Constants.Uris.Registry.Names.LastLoginDateTime, 
                         DateTime.Now.ToString("yyyy-MM-dd(ddd) HH:mm:ss"));
        }


        /// <summary>
        /// The bool becomes the argument text "True" or "False". With shell execute, Process.Start
        /// may return null when no new process is started, so callers must allow for that.
        /// </summary>
        public static Process UpdateCheck(bool isShowConfirmForm = true)
        {
            LogService.Instance.Info("LiveUpdateUtil : UpdateCheck " + Constants.Programs.AssemblyNames.AlromexSelfDeskUpdater);
            string strProcessRunFile = Constants.Programs.AssemblyNames.AlromexSelfDeskUpdater + ".exe";
            return Process.Start(new ProcessStartInfo
            {
                FileName = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strProcessRunFile),
                Arguments = isShowConfirmForm.ToString(),
                WindowStyle = ProcessWindowStyle.Hidden,
                UseShellExecute = true,
            });

        }

        /// <summary>
        /// 생로그인경우 최초 1회만 서비스로 쓰기 시도한다.
        /// </summary>
        /// <param name="usageInformation"></param>
        public static void WriteUsageInformationByLs4(UsageInformationTypes usageInformation)
        {
            //// 이미 사용기록이 됐으면 다시 쓸 필요 없음.
            if (s_hasWrittenUsageInfo)
            {
                return;
            }

            // Same bitness rule as the direct registry writer, so both routes read under one root.
            var subkey = Environment.Is64BitOperatingSystem
                ? Constants.Uris.Registry.LiveServiceX64
                : Constants.Uris.Registry.LiveServiceX32;

            //// 실행버전 읽어오기
            var reader = Registry.LocalMachine.CreateSubKey($@"{subkey}\Update\13");

            // A null key means nothing is sent and the flag stays false.
            if (reader == null)
            {
                LogService.Instance.Error(Constants.Messages.Errors.CantOpenSubKeyInRegistry);
                return;
            }

            // GetValue returns null when the RunVersion value is absent, and in that case the send
            // is skipped.
            var runVersion = reader.GetValue("RunVersion"); //// 실행파일버전
            if (runVersion == null)
            {
                LogService.Instance.Error("RunVersion이 존재하지 않습니다.");
                return;
            }

            // The first pair carries the run version and the second the timestamp, both tagged
            // with the same ext value.
            var writeInfo =  string.Format(UsageInfoStringFormat, Constants.Uris.Registry.Names.Version, runVersion, Constants.Uris.Registry.SubKeys.AlromexSelfDesk);
            writeInfo += string.Format(UsageInfoStringFormat, usageInformation == UsageInformationTypes.Execution
                                                               ? Constants.Uris.Registry.Names.LastExecutionDateTime
                                                               : Constants.Uris.Registry.Names.LastLoginDateTime,
                                        DateTime.Now.ToString("yyyy-MM-dd(ddd) HH:mm:ss"),
                                        Constants.Uris.Registry.SubKeys.AlromexSelfDesk);

            var outputData = string.Empty;
            //// 라이브서비스로 사용기록 저장
            s_hasWrittenUsageInfo = LiveServiceMethods.SendMessageAutomation(Constants.Numbers.Commands.UsageInfomation, writeInfo, ref outputData);
        }
        #endregion
    }
}
