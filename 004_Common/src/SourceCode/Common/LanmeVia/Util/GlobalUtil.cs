/*
 * Holds stateless helpers used across the application: launching external executables found
 * through PathUtil, age and period arithmetic, assembly version and build-time lookup, fixed-width
 * and quoted-literal string formatting, step-based decimal rounding, version and string
 * comparison, local and external IPv4 lookup, and reading flags from appSettings. The members
 * share no fields. The only state they touch is the file system, the process list, the network and
 * the configuration file. The launchers find an executable under a folder that PathUtil resolves
 * and start it without waiting for it to exit.
 */
namespace LanmeVia.Util;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;

using LanmeVia.CommonType;
using LanmeVia.Constant;
using LanmeVia.Log;
using Age = AlromexKiosk_Manager_Common.CommonType.Age;

public static class GlobalUtil
{
    /// <summary>
    /// Ysr2000_Client.exe 실행
    /// </summary>
    /// <param name="arguments"></param>
    public static void ExecuteYsrMobileMsgClient(string arguments)
    {
        string path = Path.Combine(PathUtil.GetYsrMobilePath(), Constants.Uris.YsrMobileMsgClientFile);
        // A missing executable is not treated as an error: the method returns without starting
        // anything.
        if (!File.Exists(path))
        {
            return;
        }

        Process.Start(path, arguments);
    }

    /// <summary>
    /// TZalraren2016_sender.exe 실행
    /// </summary>
    /// <param name="arguments"></param>
    public static void ExecuteTZalrarenSender(string arguments)
    {
        // Start and end markers bracket every attempt. The end marker is written from the finally
        // block, so it appears even when Process.Start throws, while the exception still
        // propagates to the caller.
        LogService.Instance.Info(
            $"========={nameof(ExecuteTZalrarenSender)} 시작: {DateTime.Now}===========");
        LogService.Instance.Info("arguments : " + arguments);

        try
        {
            var path = Path.Combine(PathUtil.GetYsrToolPath(),
                          Constants.Uris.TZalrarenSenderFile) ??
                      "";

            if (File.Exists(path) == false)
            {
                LogService.Instance.Info(path + " not exits.");
                return;
            }

            // UseShellExecute set to true lets the shell start the file, and a hidden window is
            // requested; the started process is not awaited or tracked.
            ProcessStartInfo startInfo = new ProcessStartInfo()
                {
                    FileName = path, Arguments = arguments,
                    WindowStyle = ProcessWindowStyle.Hidden, UseShellExecute = true,
                };

            LogService.Instance.Info("[Process.Start] : Prepare");

            Process.Start(startInfo);

            LogService.Instance.Info("[Process.Start] : Done");
        }
        finally
        {
            LogService.Instance.Info(
                $"========={nameof(ExecuteTZalrarenSender)} 종료: {DateTime.Now}===========");
        }
    }

    /// <summary>
    /// TDPaymentAgent.exe (원격대기모드 실행기) 실행
    /// </summary>
    public static void ExecuteDalviVia()
    {
        // Same launch pattern as ExecuteTGnAciAgent, but from the folder given by
        // GetYsrZalrarenPath and with no arguments.
        var path = Path.Combine(PathUtil.GetYsrZalrarenPath(),
                       Constants.Uris.DalviViaFile) ??
                   "";

        if (File.Exists(path) == false)
        {
            return;
        }

        Process.Start(new ProcessStartInfo()
        {
            FileName = path, WindowStyle = ProcessWindowStyle.Hidden, UseShellExecute = true,
        });
    }

    /// <summary>
    /// TGnAciAgent.exe (ACI 원격대기모드 실행기) 실행
    /// </summary>
    public static void ExecuteTGnAciAgent()
    {
        // As in ExecuteDalviVia, a missing file returns silently and the started process is
        // neither awaited nor kept.
        var path = Path.Combine(PathUtil.GetYsrToolPath(),
                       Constants.Uris.TGnAciAgentFile) ??
                   "";

        if (File.Exists(path) == false)
        {
            return;
        }

        Process.Start(new ProcessStartInfo()
        {
            FileName = path, WindowStyle = ProcessWindowStyle.Hidden, UseShellExecute = true,
        });
    }

    /// <summary>
    /// 비주얼 스튜디오의 디자인 모드인지 확인
    /// </summary>
    public static bool IsDesignMode
    {
        get
        {
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                return true;
            }

            // When LicenseManager does not report design time, the current process name is checked
            // for devenv, the Visual Studio host process; the using declaration disposes the
            // Process object.
            using var curProcess = Process.GetCurrentProcess();
            return curProcess.ProcessName.ToLowerInvariant().Contains("devenv");
        }
    }

    /// <summary>
    /// 지정한 날짜 기준으로 나이를 구한다.
    /// </summary>
    /// <param name="birthDate">생일</param>
    /// <param name="baseDate">기준 일자</param>
    /// <returns>나이</returns>
    public static Age GetAge(DateTime birthDate, DateTime baseDate)
    {
        int years;
        int months;
        // Accepts a base date on or after the birth date (a later year, or the same year with a
        // later month, or the same month with an equal or later day) and throws ArgumentException
        // otherwise.
        if (baseDate.Year - birthDate.Year > 0 ||
            (baseDate.Year - birthDate.Year == 0 &&
             (birthDate.Month < baseDate.Month ||
              (birthDate.Month == baseDate.Month && birthDate.Day <= baseDate.Day))))
        {
            // day is the length of the birth month. Example: birth month 3 (31 days) day 15, base
            // month 5 day 20, ten years on: days = 20 + 16 = 36, 36 / 31 = 1, so years = 10 and
            // months = 5 - 4 + 1 = 2. With base day 10, days = 26 gives 0 and months = 1.
            var day = DateTime.DaysInMonth(birthDate.Year, birthDate.Month);
            var days = baseDate.Day + (day - birthDate.Day);

            if (baseDate.Month > birthDate.Month)
            {
                years = baseDate.Year - birthDate.Year;
                months = baseDate.Month - (birthDate.Month + 1) + Math.Abs(days / day);
            }
            else if (baseDate.Month == birthDate.Month)
            {
                // Inside the birth month, a base day before the birth day means the year is not
                // complete, so the result is one year fewer plus 11 months.
                if (baseDate.Day >= birthDate.Day)
                {
                    years = baseDate.Year - birthDate.Year;
                    months = 0;
                }
                else
                {
                    years = (baseDate.Year - 1) - birthDate.Year;
                    months = 11;
                }
            }
            else
            {
                // A base month before the birth month also leaves the year incomplete. Example:
                // birth month 8 (31 days) day 15, base month 5 day 20: days = 36, months = 5 + 3 +
                // 1 = 9, years one less than the year difference.
                years = (baseDate.Year - 1) - birthDate.Year;
                months = baseDate.Month + (11 - birthDate.Month) + Math.Abs(days / day);
            }
        }
        else
        {
            throw new ArgumentException(Constants.Messages.Errors.InvalidBirthday);
        }

        // Days is always 0; only whole years and months are computed.
        return new Age()
            {
                Years = years,
                Months = months,
                Days = 0
            };
    }

    /// <summary>
    /// 처방 투여기간 계산
    /// </summary>
    /// <param name="period"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public static double GetDaysByPeoriod(string period, string value)
    {
        // An empty period gives 0 without parsing the value.
        if (string.IsNullOrEmpty(period))
        {
            return 0;
        }

        PeriodTypes periodType = EnumUtil<PeriodTypes>.GetEnum(period);
        double dValue = string.IsNullOrEmpty(value) ? 0 : Convert.ToDouble(value);
        switch (periodType)
        {
            case PeriodTypes.Day:
                return dValue;
            case PeriodTypes.Month:
                return dValue / 4;
            case PeriodTypes.Year:
                return dValue / 48;
            // Any period type not listed gives 0.
            default:
                return 0;
        }
    }

    /// <summary>
    /// 지정한 날짜 기준으로 만나이를 구한다.
    /// </summary>
    /// <param name="birthDate">생일</param>
    /// <param name="baseDate">기준 일자</param>
    /// <returns>만나이</returns>
    public static int GetAgeYear(DateTime birthDate, DateTime baseDate)
    {
        // The year difference drops by one when the base date falls before the birthday within its
        // year. Example: birth month 8 day 15 and base month 5 day 20, ten years later, gives 9.
        var age = baseDate.Year - birthDate.Year;

        if (baseDate.Month < birthDate.Month ||
            (baseDate.Month == birthDate.Month && baseDate.Day < birthDate.Day))
        {
            age--;
        }

        return age;
    }

    /// <summary>
    /// 실행중인 어셈블리의 버젼 정보
    /// </summary>
    /// <returns>Version</returns>
    public static Version GetAssemblyVersion()
    {
        // The executing assembly is the one that contains this code, not the process's startup
        // assembly read by GetEntryAssemblyVersion.
        return Assembly.GetExecutingAssembly().GetName().Version;
    }

    /// <summary>
    /// 프로그램 빌드일자
    /// </summary>
    /// <returns></returns>
    public static DateTime GetBuildDateTime()
    {
        var entryAssemblyVersion = GetEntryAssemblyVersion();
        var buildDate = new DateTime(2000, 01, 01);
        var buildDateTime = buildDate.AddDays(entryAssemblyVersion.Build);
        buildDateTime = buildDateTime.AddSeconds(entryAssemblyVersion.Revision * 2);

        return buildDateTime;
    }

    /// <summary>
    /// 조건 결과를 각각 비트로 표현하여 정수로 반환한다.
    /// </summary>
    /// <param name="conditions">조건 결과</param>
    /// <returns>각 비트 조합의 10진수</returns>
    public static int GetCheckConditionCombinationValue(params bool[] conditions)
    {
        // Condition i sets bit i, so (true, false, true) gives 1 + 4 = 5, and no arguments give 0.
        return conditions.Select((c, i) => (c ? 1 : 0) << i).Sum();
    }

    /// <summary>
    /// 프로세스가 실행한 어셈블리의 Configuration Mode를 반환 Release : Configuration이 “Release”일 때 반환
    /// </summary>
    /// <returns> Debug, Release 또는 Unknown</returns>
    public static string GetEntryAssemblyConfiguration()
    {
        // The attribute holds whatever text the build configuration set, so values other than
        // Debug and Release pass through as they are.
        var attributes = Assembly.GetEntryAssembly().GetCustomAttributes(
            typeof(AssemblyConfigurationAttribute), false);

        if (attributes.Length == 0)
        {
            return "Unknown";
        }
        else
        {
            return ((AssemblyConfigurationAttribute)attributes[0]).Configuration;
        }
    }

    /// <summary>
    /// 프로세스가 실행한 어셈블리의 버전
    /// </summary>
    /// <returns> Version </returns>
    public static Version GetEntryAssemblyVersion()
    {
        return Assembly.GetEntryAssembly().GetName().Version;
    }

    /// <summary>
    /// 실행중인 어셈블리의 버전
    /// </summary>
    /// <returns> Version </returns>
    public static Version GetExecutingAssemblyVersion()
    {
        return Assembly.GetExecutingAssembly().GetName().Version;
    }

    /// <summary>
    /// 실행파일의 버전정보를 반환
    /// </summary>
    /// <param name="fileName">bin에 포함된 dll,exe파일명 ex) TestApp.exe(실제 파일명이 들어감)</param>
    /// <returns></returns>
    public static string GetFileVersion(string fileName)
    {
        // A relative file name resolves against the current working directory, and FileVersionInfo
        // throws FileNotFoundException when the file is missing.
        return FileVersionInfo.GetVersionInfo(fileName).FileVersion;
    }

    /// <summary>
    /// Left-pads with '0' to a width counted in bytes by Constants.EucKr. Example: "123" with
    /// length 5 gives "00123"; null or blank input becomes length zeros.
    /// </summary>
    public static string GetStrToZeroStr(string value
        , int length)
    {
        value = string.IsNullOrWhiteSpace(value) ? string.Empty : value.Trim();
        int byteCnt = Constants.EucKr.GetByteCount(value);
        // Text longer than length is cut by SubStringWidthPad and gets no zeros, because
        // zeroLength is floored at 0 from the original byte count.
        value = byteCnt <= length ? value
            : SubStringWidthPad(value, length);

        int zeroLength = length - byteCnt < 0 ? 0 : length - byteCnt;

        return new string('0', zeroLength) + value;
    }

    /// <summary>
    /// 수납에서 특이점이 있어서 존재함. 원본 문자열을 length길이로 PadRight함
    /// </summary>
    /// <param name="value"></param>
    /// <param name="length"></param>
    /// <returns></returns>
    private static string SubStringWidthPad(string value, int length)
    {
        var vByteLength = System.Text.Encoding.Default.GetByteCount(value);
        if (vByteLength > length)
        {
            // Trims from the end, estimating two bytes for any character above 127 and one
            // otherwise, until the estimate fits. The byte count is then measured again. Example:
            // "AB" plus one two-byte character, with length 3, drops that character.
            var endIndex = value.Length - 1;
            while (vByteLength > length)
            {
                vByteLength -= value[endIndex] > 127 ? 2 : 1;
                endIndex -= 1;
            }

            value = value.Substring(0, endIndex + 1);
            vByteLength = System.Text.Encoding.Default.GetByteCount(value);
        }

        // Adds length minus the measured byte count as one-byte spaces, so in the example above
        // "AB" becomes "AB ".
        value = value.PadRight((value.Length + length) - vByteLength);
        return value;
    }

    /// <summary>
    /// null, 공백은 제외
    /// </summary>
    /// <param name="values"></param>
    /// <returns></returns>
    public static int GetSumValue(params string[] values)
    {
        // Null and blank entries are skipped and the rest go through Convert.ToInt32, so ("1",
        // null, " ", "4") gives 5, and non-numeric text throws FormatException.
        return values.Where(x => !string.IsNullOrWhiteSpace(x)).Sum(Convert.ToInt32);
    }

    /// <summary>
    /// 주로 Min, Max 예외발생으로 가독성 높일 겸 만든 메써드
    /// </summary>
    /// <param name="values"></param>
    /// <returns></returns>
    public static int GetSumValue(params int[] values)
    {
        // Enumerable.Sum over int is checked, so a total beyond int range throws
        // OverflowException; no arguments give 0.
        return values.Sum();
    }

    /// <summary>
    /// 주로 Convert.ToDouble 사용하던데 Double의 Overload 정의
    /// </summary>
    /// <param name="values"></param>
    /// <returns></returns>
    public static double GetSumValue(params double[] values)
    {
        return values.Sum();
    }

    public static string GetYsrPatientClassString(PatientClasses patientClass)
    {
        // Only Outpatient maps to the outpatient suffix; every other value, including undefined
        // ones, gets the inpatient suffix.
        switch (patientClass)
        {
            case PatientClasses.Outpatient:
            {
                return Constants.Literals.Affixes.Postfix.Outpatient;
            }

            default:
            {
                return Constants.Literals.Affixes.Postfix.Inpatient;
            }
        }
    }

    /// <summary>
    /// null, 공백은 제외
    /// </summary>
    /// <param name="separator"></param>
    /// <param name="values"></param>
    /// <returns></returns>
    public static string JoinString(string separator, params string[] values)
    {
        // Blank entries are removed before joining, so separators never double up: ("-", "a",
        // null, " ", "b") gives "a-b".
        return string.Join(separator, values.Where(value => !string.IsNullOrWhiteSpace(value)));
    }

    /// <summary>
    /// '값' Format으로 만든다. ' 나 " 나올 경우 패배
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static string QuotedString(object value)
    {
        if (value != null)
        {
            // Embedded single quotes are doubled, so it's becomes 'it''s'. Null gives the
            // NullString constant instead of a quoted value.
            return "'" + Convert.ToString(value).Replace("'", "''") + "'";
        }
        else
        {
            return Constants.Literals.NullString;
        }
    }

    /// <summary>
    /// '값' Format으로 만든다. ' 나 " 나올 경우 패배
    /// </summary>
    /// <param name="datetime"></param>
    /// <returns></returns>
    public static string QuotedString(DateTime datetime, bool isTimeIncluded = false)
    {
        // DateTime.MinValue is treated as no value and gives the NullString constant. Otherwise
        // the date, or the date and time to milliseconds, is quoted in a fixed format.
        if (datetime > DateTime.MinValue)
        {
            return $"'{(isTimeIncluded ? datetime.ToString("yyyy-MM-dd HH:mm:ss.fff") : datetime.ToString("yyyy-MM-dd"))}'";
        }
        else
        {
            return Constants.Literals.NullString;
        }
    }

    public static string QuotedString(DateTime? datetime, bool isTimeIncluded = false)
    {
        // A null argument fails the lifted comparison and also gives the NullString constant.
        if (datetime > DateTime.MinValue && datetime != null)
        {
            return $"'{(isTimeIncluded ? datetime.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") : datetime.Value.ToString("yyyy-MM-dd"))}'";
        }
        else
        {
            return Constants.Literals.NullString;
        }
    }

    /// <summary>
    /// Rounds value to a step derived from decimals, which must be positive; otherwise
    /// ArgumentException is thrown.
    /// </summary>
    public static decimal UBRound(decimal value, decimal decimals, RoundingTypes roundingTypes)
    {
        if (decimals <= 0)
        {
            throw new ArgumentException(Constants.Messages.Errors.InvalidRoundDecimals);
        }

        // Reduces the step to a power of ten by dividing it by its own significant digits. A whole
        // number drops trailing zeros (250 / 25 = 10, 100 / 1 = 100). A fraction drops the point
        // symbol and divides by the resulting integer (0.05 / 5 = 0.01).
        if (!decimals.ToString(CultureInfo.CurrentCulture).Contains(Constants.Literals.Symbols.Point))
        {
            decimals /= Convert.ToDecimal(decimals.ToString(CultureInfo.CurrentCulture).TrimEnd('0'));
        }
        else
        {
            decimals /= Convert.ToInt32(decimals.ToString(CultureInfo.CurrentCulture)
                                                .Replace(Constants.Literals.Symbols.Point, string.Empty));
        }

        // Example with step 100 and value 1234: Floor gives 1200, Ceiling 1300 and RoundOff 1200.
        // Value 1250 with RoundOff gives 1300, because midpoints round away from zero.
        switch (roundingTypes)
        {
            case RoundingTypes.Floor:
            {
                return (decimal)Math.Floor(value / decimals) * decimals;
            }

            case RoundingTypes.Ceiling:
            {
                return (decimal)Math.Ceiling(value / decimals) * decimals;
            }

            // None falls through to ordinary rounding.
            case RoundingTypes.None:
            case RoundingTypes.RoundOff:
            {
                return Math.Round(value / decimals, MidpointRounding.AwayFromZero) * decimals;
            }

            default:
            {
                throw new ArgumentOutOfRangeException(nameof(roundingTypes), roundingTypes, null);
            }
        }
    }

    public static int UBRoundInteger(decimal value, decimal decimals, RoundingTypes roundingTypes)
    {
        // Convert.ToInt32 on a decimal rounds halves to even (2.5 gives 2) and throws
        // OverflowException outside int range; this matters only for fractional steps or large
        // results.
        return Convert.ToInt32(UBRound(value, decimals, roundingTypes));
    }

    /// <summary>
    /// Nic 타입이 XXX인 Nic의 IPv4 주소 목록을 반환
    /// 
    /// 예) XXX.XXX.XXX.XXX
    /// </summary>
    /// <param name="networkInterfaceType">Nic Type</param>
    /// <returns>IPv4 주소 목록</returns>
    public static IEnumerable<string> GetAllLocalIPv4s(NetworkInterfaceType networkInterfaceType)
    {
        return GetAllLocalIPv4s(new[] { networkInterfaceType });
    }

    /// <summary>
    /// Nic 타입이 XXX인 Nic의 IPv4 주소 목록을 반환
    /// 
    /// 예) XXX.XXX.XXX.XXX
    /// </summary>
    /// <param name="neteworkInterfaceTypes">Nic Type List</param>
    /// <returns>IPv4 주소 목록</returns>
    public static IEnumerable<string> GetAllLocalIPv4s(NetworkInterfaceType[] neteworkInterfaceTypes)
    {
        var ipAddresses = new List<string>();
        // Only interfaces that are Up and whose type is in the list contribute, and only their
        // IPv4 unicast addresses are kept; the list is empty when nothing qualifies.
        foreach (var networkInterface in NetworkInterface.GetAllNetworkInterfaces()
                                                         .Where(
                                                             item => neteworkInterfaceTypes.Contains(
                                                                         item.NetworkInterfaceType)
                                                                     && item.OperationalStatus
                                                                     == OperationalStatus.Up))
        {
            ipAddresses.AddRange(networkInterface.GetIPProperties()
                                                 .UnicastAddresses
                                                 .Where(ip => ip.Address.AddressFamily
                                                              == AddressFamily.InterNetwork)
                                                 .Select(ip => ip.Address.ToString()));
        }

        return ipAddresses;
    }

    /// <summary>
    /// 외부 공인 IP 주소를 반환
    /// 
    /// 예) XXX.XXX.XXX.XXX
    /// </summary>
    /// <returns></returns>
    public static string GetExternalIPAddress()
    {
        // Fetches the address as plain text from an external lookup service over HTTP and strips
        // tabs and line breaks; network failures surface as WebException from WebClient.
        return Regex.Replace(new WebClient().DownloadString("http://ipinfo.io/ip"), @"\t|\n|\r", string.Empty);
    }

    /// <summary>
    /// source와 target의 버전을 비교하여 결과를 반환합니다. 
    /// </summary>
    /// <param name="target">비교 대상 버전</param>
    /// <param name="source">비교 원본 버전</param>
    /// <returns>
    /// Target 버전이 Source 버전보다 크다면 양수, 
    /// Target 버전이 Source 버전보다 작다면 음수, 
    /// Source 버전과 Target 버전이 같다면 0을 반환합니다.
    /// </returns>
    public static int CompareVersion(string target, string source, char separator = '.')
    {
        // Segments are compared as numbers, and the raw difference is returned rather than just
        // its sign: "1.10" against "1.9" gives 1, and "1.5" against "1.2" gives 3.
        List<string> tVersion = target.Split(separator)
                                      .ToList();
        List<string> sVersion = source.Split(separator)
                                      .ToList();
        int maxLength = Math.Max(tVersion.Count, sVersion.Count);
        for (int i = 0; i < maxLength; ++i)
        {
            // A segment missing from the shorter version comes back null, and
            // Convert.ToInt32(null) gives 0. An empty segment becomes "0". So "1.2" equals
            // "1.2.0", while non-numeric segments throw FormatException.
            string segT = tVersion.ElementAtOrDefault(i) == string.Empty ? "0" : tVersion.ElementAtOrDefault(i);
            string segS = sVersion.ElementAtOrDefault(i) == string.Empty ? "0" : sVersion.ElementAtOrDefault(i);
            int result = Convert.ToInt32(segT) - Convert.ToInt32(segS);

            if (result != 0)
            {
                return result;
            }

            if (i == (maxLength - 1))
            {
                return 0;
            }
        }

        // Split always yields at least one element, so the loop returns before reaching this line.
        throw new Exception("This exception should not occur.");
    }

    /// <summary>
    /// A call with two strings binds to this overload, not the separator one, because C# prefers
    /// the candidate that needs no default arguments. Here the order is source then target, and the
    /// result is positive when source is the higher version. If either string lacks a dot the
    /// result is -1, and malformed text makes the Version constructor throw.
    /// </summary>
    public static int CompareVersion(string source, string target)
    {
        if (target.Contains(".") == false || source.Contains(".") == false)
        {
            return -1;
        }

        var tVersion = new Version(target);
        var sVersion = new Version(source);

        return sVersion.CompareTo(tVersion);
    }

    /// <summary>
    /// Returns the index of the first differing character. Examples: "abc" and "abd" give 2; "abc"
    /// and "abcde" give 3 with handleLengthDifference and -1 without. Null or empty input gives 0
    /// with the flag and -1 without.
    /// </summary>
    public static int GetFirstBreakIndex(string source1, string source2, bool handleLengthDifference)
    {
        bool isNullOrEmpty = string.IsNullOrEmpty(source1) || string.IsNullOrEmpty(source2);
        if (isNullOrEmpty)
        {
            if (handleLengthDifference)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }

        string longerSource = source2.Length > source1.Length
            ? source2
            : source1;
        string shorterSource = source2.Length > source1.Length
            ? source1
            : source2;

        for (int i = 0; i < shorterSource.Length; i++)
        {
            if (shorterSource[i] != longerSource[i])
            {
                return i;
            }
        }

        if (handleLengthDifference && source1.Length != source2.Length)
        {
            return shorterSource.Length;
        }

        return -1;
    }

    public static void UnInstallService(string fileName)
    {
    }
    
    /// <summary>
    /// Matches six digits, a digit from 1 to 8, then six more digits. The pattern is not anchored,
    /// so it also matches inside a longer string. Null input makes Regex.IsMatch throw
    /// ArgumentNullException.
    /// </summary>
    public static bool IsValidNoDashSsn(string noDashSsn)
    {
        return Regex.IsMatch(noDashSsn, @"\d{6}[12345678]\d{6}");
    }

    /// <summary>
    /// Input that fails the check comes back unchanged; valid input gets a dash after the sixth
    /// character, so "1111112222222" becomes "111111-2222222".
    /// </summary>
    public static string GetDashSsn(string noDashSsn)
    {
        if( IsValidNoDashSsn(noDashSsn) == false)
        {
            return noDashSsn;
        }

        return noDashSsn.Insert(6, "-");
    }

    public static DateTime GetOperatingDatetime()
    {
        try
        {
            // Refreshing the section makes edits to the config file take effect without restarting
            // the process.
            System.Configuration.ConfigurationManager.RefreshSection("appSettings");
            var ss = System.Configuration.ConfigurationManager.AppSettings["OperatingDate"];

            if (string.IsNullOrWhiteSpace(ss))
            {
                return DateTime.Now;
            }

            // The configured value supplies only the date and the clock supplies the time of day;
            // any parse or configuration error falls back to the current time.
            return Convert.ToDateTime(ss).Date + DateTime.Now.TimeOfDay;
        }
        catch (Exception _)
        {
            LogService.Instance.Info("Config TestTargetDate Invalid.");
            return DateTime.Now;
        }
    }
    
    /// <summary>
    /// 자격조회 단계 생략 여부
    /// </summary>
    /// <returns></returns>
    public static bool SkipInsuranceQualification()
    {
        try
        {
            System.Configuration.ConfigurationManager.RefreshSection("appSettings");
            var ss = System.Configuration.ConfigurationManager.AppSettings["SkipInsuranceQualification"];

            if (string.IsNullOrWhiteSpace(ss))
            {
                return false;
            }

            // Convert.ToBoolean accepts True or False in any case; other text throws, and the
            // catch below turns that into false.
            return Convert.ToBoolean(ss);
        }
        catch (Exception _)
        {
            LogService.Instance.Info("Config SkipInsuranceQualification Invalid.");
            return false;
        }
    }

    /// <summary>
    /// 숫자만 추출하여 전화번호 포맷으로 반환함. 
    /// </summary>
    /// <param name="src"></param>
    /// <param name="seperator"></param>
    /// <returns></returns>
    public static string GetMobileNumberWithSeperator(string src
        , char seperator)
    {
        string value = Helper.StringHelper.RemoveNonDigit(src).Trim();

        switch (value.Length)
        {
            case 10:
                // The later insertion point goes first, so the earlier index still points into the
                // unchanged prefix: "0101234567" becomes "010-123-4567" and "01012345678" becomes
                // "010-1234-5678". Any other length comes back as bare digits.
                return value.Insert(6, seperator.ToString()).Insert(3, seperator.ToString());
            case 11:
                return value.Insert(7, seperator.ToString()).Insert(3, seperator.ToString());

            default:
                return value;
        }
    }
}
