/*
 * Holds shared literal values in nested static classes grouped by kind: protocol strings and
 * command names, numeric codes, folder, file and registry names, and user-facing Korean messages.
 * Each nested class is its own type with its own static initialization, so reading one group does
 * not initialize the others. Apart from the const Numerics members, the values are static fields
 * read at run time; the only computed ones are the EUC-KR encoding and the multi-line messages.
 */
namespace LanmeVia.Constant;

using System;
using System.Text;

/// <summary>
/// EMR 연동 공통 상수 (값은 AlromexKiosk_Manager_Common.Constant.Constants, DalviVia.Consts 와 같다)
/// </summary>
public static class Constants
{
    /// <summary>
    /// Resolved when Constants itself is first initialized; if the runtime can't supply EUC-KR, the
    /// first use of any member declared directly on Constants throws TypeInitializationException,
    /// while the nested classes are unaffected.
    /// </summary>
    public static Encoding EucKr = Encoding.GetEncoding("EUC-KR");

    /// <summary>
    /// 카드제어(VanMode)를 지원하는 AlromexMobileSelfCounter.dll 최소 버전
    /// </summary>
    public static readonly string AlromexMobileSelfCounterVanModeVersion = "1.0.0.0";

    public static class Literals
    {
        public static readonly string NullString = "NULL";
        public static readonly string ProviderName = "NORLADOR";
        public static readonly string AuthCheck = "1";
        public static readonly string FormPrinting = "PRESCRIPTION";

        public static class Commands
        {
            public static readonly string PoststausWithJKey = "POSTSTAUSWITHJKEY";
            public static readonly string PostVisitRequest = "POSTVISITREQUEST";
            public static readonly string PostNewWait = "POSTNEWWAIT";
            public static readonly string PostWaitingNum = "POSTWAITINGNUM";
            public static readonly string PutRsvState = "PUTRSVSTATE";
            public static readonly string PutWaitRankEnd = "PUTWAITRANKEND";
        }

        // 결제에 대한 상태
        public static class PaymentState
        {
            public static readonly string Approval = "APPROVAL";
            public static readonly string Refund = "REFUND";
        }

        /// <summary>
        /// These members are const, so their values are compiled into calling code, and changing
        /// them means rebuilding the callers, unlike the static readonly fields elsewhere here.
        /// </summary>
        public static class Numerics
        {
            public const int Zero = 0;
            public const int One = 1;
        }

        public static class Symbols
        {
            public static readonly string Dash = "-";
            public static readonly string Point = ".";
            public static readonly string StringOne = "1";
            /// <summary>
            /// A control character with code 7 rather than a printable one.
            /// </summary>
            public static readonly char SplitChar2 = (char)7;
        }

        public static class Affixes
        {
            public static class Prefix
            {
                /// <summary>
                /// Both prefixes have the same value, which also equals the Zalraren plan name in
                /// ZalrarenPaymentTypeValue, so the prefix alone does not show which kind of id a
                /// string is.
                /// </summary>
                public static readonly string ZalraRenFakeJKey = "ZALRAREN";
                public static readonly string ZalrarenPaymentFakeTransactionId = "ZALRAREN";
            }

            public static class Postfix
            {
                public static readonly string Outpatient = "O";
                public static readonly string Inpatient = "I";
            }
        }
    }

    public static class Numbers
    {
        public static class Errors
        {
            public static readonly int TableLocked = 50001;
            public static readonly int QueryError = -1;
        }

        public static class Commands
        {
            /// <summary>
            /// 0x0114 is 276 in decimal, stored as a short.
            /// </summary>
            public static readonly short UsageInfomation = 0x0114;
        }
    }

    public static class Uris
    {
        /// <summary>
        /// Folder and file names are bare segments without separators, so they have to be joined
        /// onto a base path to be used, e.g. Path.Combine(root, ExeFolder, DalviViaFile).
        /// </summary>
        public static readonly string ExeFolder = "Exe";
        public static readonly string MobileFolder = "Mobile";
        public static readonly string ToolFolder = "Tool";
        public static readonly string ZalrarenFolder = "Zalraren";
        public static readonly string TempFolder = "Temp";
        public static readonly string IniFolder = "IniFiles";
        public static readonly string AEIRequestFolder = "AEIRequest";
        public static readonly string YsrMobileMsgClientFile = "YsrMobileMsgClient.exe";
        public static readonly string AlromexMobileSelfCounterDllFile = "AlromexMobileSelfCounter.dll";
        public static readonly string TZalrarenSenderFile = "TZalrarenSender.exe";
        public static readonly string TGnAciAgentFile = "TGnAciAgent.exe";
        public static readonly string FJinryobiPrintFile = "FJinryobiPrint.exe";
        public static readonly string DalviViaFile = "DalviVia.exe";
        public static readonly string SignCertFile = "signCert.der";
        public static readonly string UserCertificateFolder = @"AppData\\LocalLow\\NPKI\\KICA\\User\\";
        public static readonly string CertificateFile = "TCertificate.exe";

        /// <summary>
        /// 레지스트리 정보
        /// </summary>
        public static class Registry
        {
            /// <summary>
            /// Ends with a backslash, so a subkey name can be appended directly: LiveServiceX32 +
            /// SubKeys.Custom ends in LiveService\Custom.
            /// </summary>
            public static readonly string LiveServiceX32 = @"SOFTWARE\NorlaDor\LiveService\";
            /// <summary>
            /// The same key under Wow6432Node, the node where 64-bit Windows keeps the registry
            /// entries of 32-bit programs.
            /// </summary>
            public static readonly string LiveServiceX64 = @"SOFTWARE\Wow6432Node\NorlaDor\LiveService\";

            public static class SubKeys
            {
                public static readonly string Custom = "Custom";
                public static readonly string AlromexSelfDesk = "AlromexSelfDesk";
            }

            public static class Names
            {
                public static readonly string Version = "Version";
                public static readonly string LastLoginDateTime = "LastLoginDateTime";
                public static readonly string LastExecutionDateTime = "LastExecutionDateTime";
            }
        }
    }

    public static class Messages
    {
        public static class Errors
        {
            public static readonly string InvalidBirthday = "생일은 현재날짜보다 빨라야 합니다.";
            public static readonly string InvalidRoundDecimals = "decimals는 0.01, 0.1, 1, 10, 100 등과 같은 형식으로 0보다 큰 값이 입력되어야 합니다.";
            public static readonly string CantOpenSubKeyInRegistry = "레지스트리 정보에 접근할 수 없습니다.";
        }

        public static class DevErrors
        {
            public static readonly string MustBeEnumType = "T must be an Enum type.";
        }

        public static class ReceiptMessages
        {
            /// <summary>
            /// Environment.NewLine is read when ReceiptMessages is initialized, giving a two-line
            /// message that breaks with \r\n on Windows.
            /// </summary>
            public static readonly string ReceiptAtReceptionDesk = "무인기기로 접수하실 수 없습니다." + Environment.NewLine + "창구에서 접수해 주시기 바랍니다.";
            public static readonly string CannotVerifyInsuranceQualifications = "수진자 자격조회가 되지 않습니다." + Environment.NewLine + "데스크에서 접수해주세요.";
        }

        public static class ReceiveFeeMessages
        {
            public static readonly string CantGetReceiveFee = "오류로 인해 수납을 진행할 수 없습니다." + Environment.NewLine + "창구에서 수납을 진행해주시기 바랍니다.";
            public static readonly string NotExistReceiveFee = "당일 진료내역이 없습니다." + Environment.NewLine + "창구에 문의하여 주시기 바랍니다.";
            public static readonly string NotBelongToKioskRegisteredHospital = "키오스크가 등록된 요양기관의 진료건이 아닙니다.";
        }
    }

    public static class Programs
    {
        public static class AssemblyNames
        {
            public static readonly string AlromexSelfDeskUpdater = "AlromexSelfDeskUpdater";
        }
    }
}
