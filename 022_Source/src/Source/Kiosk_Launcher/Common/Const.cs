/*
 * Holds the launcher's shared constants, grouped into nested static classes: separator characters,
 * Korean log words, registry value names and key paths, assembly and executable names, exit and
 * start codes, LiveService command numbers and updater step labels. Most members are const, so
 * their values are compiled into the code that uses them. The registry key suffixes and the
 * assembly list are static readonly fields, set when their nested class is initialized.
 */
using System.Collections.Generic;
using static Kiosk_Launcher.Common.Const;
using static Kiosk_Launcher.Common.Const.Programs;

namespace Kiosk_Launcher.Common
{
    public static class Const
    {
        public static class Characters
        {
            public const char EndOfLine = '\0';
            public const char Slash = '/';
            public const char Point = '.';
            public const char Equal = '=';
        }

        public static class Literals
        {
            /// <summary>
            /// Korean status words that pair up as outcomes (success, failure, skip) and as
            /// begin/end and present/absent markers.
            /// </summary>
            public const string Success = "성공";
            public const string Failure = "실패";

            public const string Skip = "스킵";

            public const string Begin = "시작";
            public const string End = "종료";
            public const string Exist = "있음";
            public const string Absence = "없음";

            public static class Registry
            {
                /// <summary>
                /// Constant names differ from the stored value names, e.g. HospitalID reads the
                /// registry value "YoyangNum", so search by the string when tracing registry use.
                /// </summary>
                public const string HospitalID = "YoyangNum";
                public const string Version = "Version";
                public const string InstallPath = "InstallPath";
                public const string RunVersion = "RunVersion";

            }
        }
        
        public static class Uris
        {
            public const string ZipTempFolder = "zipTemp";
            public static class Registry
            {
                /// <summary>
                /// The x64 key goes through Wow6432Node, the registry view that 32-bit software
                /// uses on 64-bit Windows; both bases end with a backslash so suffixes can be
                /// appended directly.
                /// </summary>
                public const string LiveServiceX64 = @"SOFTWARE\Wow6432Node\NorlaDor\LiveService\";
                public const string LiveServiceX32 = @"SOFTWARE\NorlaDor\LiveService\";
                /// <summary>
                /// The "13" segment has the same digits as Programs.LiveServiceItemCode, and
                /// PathHelper.GetAppPath builds this same key when given either base path.
                /// </summary>
                public static readonly string LiveServiceX64YsrServer = LiveServiceX64 + @"Update\13\";
                public static readonly string LiveServiceX32YsrServer = LiveServiceX32 + @"Update\13\";
            }
        }

        public static class UpdateAssembly
        {
            /// <summary>
            /// Ten names; the first two equal AppAssemblyName and ConfigAssemblyName. Readonly
            /// fixes only the reference, so the list contents can still be changed at run time.
            /// </summary>
            public static readonly List<string> AssemblyList = new List<string>()
            {
                "FenbeTix",
                "YsrKiosk_Kiosk_Config",
                "DalviVia",
                "TZalrarenAgentRemover",
                "FJinryobiPrint",
                "YsrMobileMsgClient",
                "TCertificate",
                "TDBServerInfo",
                "TZalrarenSender",
                "TMiso"
            };
        }

        public static class Symbols
        {
            public const string Question = "?";
        }

        /// <summary>
        /// Exit codes are strings, not ints, so they must be parsed before being used as a numeric
        /// process exit code.
        /// </summary>
        public static class KioskLauncherExitCode
        {
            public const string Success = "0";
            public const string Error = "1";
            public const string KioskAppExecuteError = "2";
        }

        public static class KioskLauncherStartType
        {
            public const string NoneExecuteKioskApp = "0";
        }

        public static class LiveServiceCommand
        {
            /// <summary>
            /// Values are not contiguous: 258 and 262 to 265 have no constant here.
            /// </summary>
            public const ushort SaveInfosOnRegistry = 256;
            public const ushort GetInfosFromRegistry = 257;
            public const ushort ReportResultsToServer = 259;
            public const ushort GetUpdatableFilePaths = 260;
            public const ushort GetUpdatableFileList = 261;
            public const ushort CreateWindowOnUserSession = 266;

        }

        public static class Messages
        {
            public static class YsrServerUpdater
            {
                /// <summary>
                /// Labels run Step1 to Step6 in order, with Step6_1 a sub-step following Step6.
                /// </summary>
                public const string Step1 = "[Step1. LS4 제품연동]";
                public const string Step2 = "[Step2. 다운로드 가능 리스트 받아오기]";
                public const string Step3 = "[Step3. 업데이트 툴 다운로드]";
                public const string Step4 = "[Step4. 실행할 툴 리스트 받아오기]";
                public const string Step5 = "[Step5. 실행할 툴 리스트 체크]";
                public const string Step6 = "[Step6. 제일 구버전 툴 실행]";
                public const string Step6_1 = "[Step6_1. 업데이트 완료보고]";
            }
        }

        public static class Programs
        {
            public const string LiveServiceItemCode = "13";
            /// <summary>
            /// A four-part version string of all zeros, the lowest value a four-part version
            /// comparison can give.
            /// </summary>
            public const string LiveServiceInitialRunVersion = "0.0.0.0";
            public const string AppAssemblyName = "FenbeTix";
            public const string AppExecutableName = "FenbeTix.exe";
            public const string LauncherAssemblyName = "YsrKiosk_Kiosk_Launcher";
            public const string LauncherExecutableName = "YsrKiosk_Kiosk_Launcher.exe";
            public const string LChangerExecutableName = "YsrKiosk_Kiosk_LChanger.exe";
            public const string ConfigAssemblyName = "YsrKiosk_Kiosk_Config";
            public const string YsrKioskAssemblyName = "YsrKiosk";
            public const string KidminAssemblyName = "CysaLio";
            /// <summary>
            /// Relative paths without a drive or leading backslash, so they must be combined with a
            /// base folder.
            /// </summary>
            public const string AppViewsDir = @"YSRKiosk\Kiosk\AppViews\dist";
            public const string ConfigViewsDir = @"YSRKiosk\Kiosk\ConfigViews\dist";
        }
    }
}
