/*
 * Static, process-wide values shared across the kiosk management program: Korean toast, dialog,
 * label and error texts, colors, fonts, numeric codes, single characters, file and registry names,
 * and key strings, grouped by kind into nested static classes. Most members are static readonly
 * fields that are set once when their class is first touched, so callers read them without
 * creating objects. SubjectList is the one member with a lifecycle: it starts empty and is filled
 * only when SetSubject runs, after which callers look up department names by two-digit code. EucKr
 * and SubjectList belong to Constants' own static initializer, while each nested class initializes
 * separately, so a failure in one group does not block the others.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Security.Principal;
using System.Text;
using AlromexKiosk_Manager_Common.CommonType;

namespace AlromexKiosk_Manager_Common.Constant;

/// <summary>
/// A static holder only. Nested classes such as Colors or Messages each have their own type
/// initializer, so reading Constants.Colors.panelColor does not run Constants' own field
/// initializers for SubjectList and EucKr, or those of any other nested class.
/// </summary>
public static class Constants
{
    /// <summary>
    /// Rebuilds SubjectList from scratch by emptying the shared dictionary and adding 27 department
    /// entries keyed by zero-padded two-digit codes. Callers must run it before reading
    /// SubjectList, which is empty until then. Dictionary is not thread-safe, so a call should not
    /// overlap with readers on other threads.
    /// </summary>
    public static void SetSubject()
    {
        // Clearing first is what makes repeat calls work. Dictionary.Add throws ArgumentException
        // on a key that is already present, so without the Clear a second call would fail at the
        // first entry, "00".
        SubjectList.Clear();

        // Keys are strings with a leading zero, so a lookup must use "05". Neither the text "5"
        // nor a number converted without padding will match.
        SubjectList.Add("00", "일반의");
        SubjectList.Add("01", "내과");
        SubjectList.Add("02", "신경과");
        SubjectList.Add("03", "정신건강의학과");
        SubjectList.Add("04", "외과");
        SubjectList.Add("05", "정형외과");
        SubjectList.Add("06", "신경외과");
        SubjectList.Add("07", "흉부외과");
        SubjectList.Add("08", "성형외과");
        SubjectList.Add("09", "마취통증의학과");
        SubjectList.Add("10", "산부인과");
        SubjectList.Add("11", "소아청소년과");
        SubjectList.Add("12", "안과");
        SubjectList.Add("13", "이비인후과");
        SubjectList.Add("14", "피부과");
        SubjectList.Add("15", "비뇨기과");
        SubjectList.Add("16", "영상의학과");
        SubjectList.Add("17", "방사선종양학과");
        // The codes jump from "17" to "19" here and from "26" to "28" at the end. Looking up "18"
        // or "27" through the indexer throws KeyNotFoundException, so use TryGetValue for codes
        // that come from outside.
        SubjectList.Add("19", "진단검사의학과");
        SubjectList.Add("20", "결핵과");
        SubjectList.Add("21", "재활의학과");
        SubjectList.Add("22", "핵의학과");
        SubjectList.Add("23", "가정의학과");
        SubjectList.Add("24", "응급의학과");
        SubjectList.Add("25", "직업환경의학과");
        SubjectList.Add("26", "예방의학과");
        SubjectList.Add("28", "응급실");
    }
    /// <summary>
    /// Public, mutable and shared by the whole process. It is declared after SetSubject, but its
    /// initializer runs before any static method, so SetSubject never sees null. Any code can also
    /// add or remove entries directly, bypassing SetSubject.
    /// </summary>
    public static Dictionary<string, string> SubjectList = new Dictionary<string, string>();

    /// <summary>
    /// Created once during Constants' static initialization. On .NET Core and later, EUC-KR is only
    /// available after a code-pages encoding provider has been registered. Otherwise GetEncoding
    /// throws and the Constants type fails to initialize. In this encoding a Hangul syllable takes
    /// two bytes, so byte lengths differ from character counts.
    /// </summary>
    public static Encoding EucKr = Encoding.GetEncoding("EUC-KR");

    /// <summary>
    /// Short confirmation texts. Most settings have an On and an Off text, and some also have a
    /// Save text. A few, such as PassWordSave, HomeSettingSave and ReceiptionTimeSave, stand alone
    /// without an On/Off pair.
    /// </summary>
    public static class ToastMessages
    {
        public static readonly string KioskAdminUseOn = "키오스크 사용을 시작합니다.";
        public static readonly string KioskAdminUseOff = "키오스크 사용을 중지합니다.";
        public static readonly string PassWordSave = "키오스크 비밀번호를 저장했습니다.";
        public static readonly string VoiceUseOn = "음성안내를 사용합니다.";
        public static readonly string VoiceUseOff = "음성안내를 끕니다.";
        public static readonly string HomeSettingSave = "메인화면 설정을 저장했습니다.";
        public static readonly string NewReceptionUseOn = "신규환자 접수를 사용합니다.";
        public static readonly string NewReceptionUseOff = "신규환자 접수를 끕니다.";
        public static readonly string NewReceptionUseSave = "신규환자 접수 설정을 저장했습니다.";
        public static readonly string SubjectUseOn = "진료과 설정을 사용합니다.";
        public static readonly string SubjectUseOff = "진료과 설정을 끕니다.";
        public static readonly string SubjectUseSave = "진료과 설정을 저장했습니다.";
        public static readonly string TempReceptionUseOn = "임시접수 메뉴를 사용합니다.";
        public static readonly string TempReceptionUseOff = "임시접수 메뉴를 끕니다.";
        public static readonly string PatientMemoUseOn = "환자 메모 EMR표기를 사용합니다.";
        public static readonly string PatientMemoUseOff = "환자 메모 EMR표기를 끕니다.";
        public static readonly string DefaultReceptionMethodSave = "접수 방법 기본 설정을 저장했습니다.";
        public static readonly string SkipDirectSymptomInputUseOn = "증상 직접입력 제외를 사용합니다.";
        public static readonly string SkipDirectSymptomInputUseOff = "증상 직접입력 제외를 끕니다.";
        public static readonly string UnPaidAbleUseOn = "미수금 결제 사용합니다.";
        public static readonly string UnPaidAbleUseOff = "미수금 결제 사용을 끕니다.";
        public static readonly string AdditionalActionUseOn = "추가 처치 안내를 사용합니다. ";
        public static readonly string AdditionalActionUseOff = "추가 처치 안내를 끕니다.";
        public static readonly string VoucherUseOn = "국민행복카드를 사용합니다.";
        public static readonly string VoucherUseOff = "국민행복카드 사용을 끕니다.";
        public static readonly string InsuranceDocumentUseOn = "제출용(보험) 문서를 사용합니다.";
        public static readonly string InsuranceDocumentUseOff = "제출용(보험) 문서 사용을 끕니다.";
        public static readonly string InsuranceDocumentUseSave = "제출용(보험) 문서 사용 설정을 저장했습니다.";
        public static readonly string JinryosilUseOn = "진료실을 사용합니다.";
        public static readonly string JinryosilUseOff = "진료실을 사용중지합니다.";
        public static readonly string JinryosilNameSave = "진료실 이름을 저장했습니다.";
        public static readonly string ReceiptionTimeSave = "접수시간 설정을 저장했습니다.";
        public static readonly string CategoryUseOn = "진료항목 설정을 사용합니다.";
        public static readonly string CategoryUseOff = "진료항목 사용을 끕니다.";
        public static readonly string CategoryUseSave = "진료항목 설정을 저장했습니다.";
        public static readonly string QuestionnaireUseOn = "사전문진을 사용합니다.";
        public static readonly string QuestionnaireUseOff = "사전문진 사용을 끕니다.";
        public static readonly string QuestionnaireUseSave = "사전문진을 저장했습니다.";
        public static readonly string QuestionnaireSelectSave = "사전문진 연결을 저장했습니다.";
        public static readonly string NoticeUseOn = "공지사항을 사용합니다.";
        public static readonly string NoticeUseOff = "공지사항 사용을 끕니다.";
        public static readonly string NoticeUseSave = "공지사항 설정을 저장했습니다.";
        public static readonly string PauseUseOn = "진료실 일시정지를 사용합니다.";
        public static readonly string PauseUseOff = "진료실 일시정지 사용을 끕니다.";
        public static readonly string PauseUseSave = "일시정지 설정을 저장했습니다.";
        public static readonly string PaymentLimitUseOn = "진료 완료 전 수납 제한을 사용합니다.";
        public static readonly string PaymentLimitUseOff = "진료 완료 전 수납 제한 사용을 끕니다.";
        public static readonly string PaymentTaxOn = "과세 수납을 사용합니다.";
        public static readonly string PaymentTaxOff = "과세 수납을 사용을 끕니다.";
        public static readonly string DefaultPaymentMethodSave = "수납 방법 기본 설정을 저장했습니다.";

    }

    /// <summary>
    /// Color is a value type and these fields are readonly, so every reader gets its own copy and
    /// none can alter the shared values.
    /// </summary>
    public static class Colors
    {
        /// <summary>
        /// hoverColor and selectedColor are parsed from the same hex string, so hovered and
        /// selected items look identical until one of the two strings is changed.
        /// </summary>
        public static readonly Color hoverColor = ColorTranslator.FromHtml("#EDF0F5");
        public static readonly Color selectedColor = ColorTranslator.FromHtml("#EDF0F5");
        /// <summary>
        /// ColorTranslator.FromHtml reads the "#RRGGBB" form and yields an opaque color. A
        /// malformed string would throw while Colors initializes, which makes every color in this
        /// class unavailable.
        /// </summary>
        public static readonly Color mainSelectColor = ColorTranslator.FromHtml("#157EFB");
        public static readonly Color blockColor = ColorTranslator.FromHtml("#E8E8E8");
        public static readonly Color panelColor = Color.White;
        /// <summary>
        /// Built from red, green and blue components with alpha left at 255, so it is as opaque as
        /// the parsed colors above.
        /// </summary>
        public static readonly Color mainBackColor = Color.FromArgb(39, 45, 82);
        public static readonly Color borderColor = ColorTranslator.FromHtml("#CCD1D9");
    }

    /// <summary>
    /// Unlike the other groups, these fields are not readonly and hold Font objects, which are
    /// shared reference types and IDisposable. Assigning a new Font changes it for every later
    /// reader, and disposing one leaves every control that shares it with a disposed font.
    /// </summary>
    public static class Fonts
    {
        /// <summary>
        /// Both fonts use the same face at size 9. This constructor measures size in points, so the
        /// on-screen pixel height depends on display DPI.
        /// </summary>
        public static Font reguler = new Font("맑은 고딕", 9, FontStyle.Regular);
        public static Font bold = new Font("맑은 고딕", 9, FontStyle.Bold);
    }

    /// <summary>
    /// Dialog texts. A "\r\n" inside them forces a line break where the message is shown, so keep
    /// those breaks when rewording a text that was laid out to fit a box.
    /// </summary>
    public static class Messages
    {
        public static readonly string AlreadyExecuted = "프로그램이 이미 실행중입니다.";
        public static readonly string ChangeComplete = "변경되었습니다.";
        /// <summary>
        /// The limit of ten appears only in this wording. Nothing in Constants enforces it, so the
        /// number here must be kept in step with whatever check decides when to show the message.
        /// </summary>
        public static readonly string HomeAddTenLimit = "키오스크의 메인화면 설정은 최대10개까지 가능합니다.";
        /// <summary>
        /// A composite format string. Callers fill {0} through string.Format, for example with a
        /// screen name, which yields the first line "선택한 X의". Any literal brace added to the text
        /// must be doubled, or Format throws FormatException.
        /// </summary>
        public static readonly string HomeDeleteMessage = "선택한 {0}의\r\n설정 내용을 정말로 삭제하시겠어요?";
        public static readonly string HomeSettingDefaultDeleteMessageError = "기본설정된 메인화면으로 삭제가 불가능합니다.";
        public static readonly string HomeSubSaveCheckMessage = "접수 / 수납 중 필수 1개의 메뉴는 사용하여야 합니다.";

        /// <summary>
        /// A two-line message built with "\r\n". It differs from
        /// HomeSettingDefaultDeleteMessageError above, which covers the default screen rather than
        /// one currently in use.
        /// </summary>
        public static readonly string HomeSettingDeleteErrorMessage = "현재 키오스크에서 사용중인\r\n메인화면으로 삭제가 불가능합니다.";

        public static readonly string SaveErrorMessage = "저장에 실패하였습니다.";
        /// <summary>
        /// States the same limit of ten as HomeAddTenLimit. The two are separate fields, so
        /// changing one number in the text leaves the other unchanged.
        /// </summary>
        public static readonly string QuestionnaireCountErrorMessage = "최대 10개까지만 가능합니다.";
        public static readonly string QuestionnaireIndexChangeErrorMessage = "사용하는 사전질문만 순서 변경이 가능합니다.";
        public static readonly string TitleNone = "사전문진표 타이틀을 입력해주세요.";
        public static readonly string QuestionNone = "환자에게 노출할 질문을 입력해주세요.";
        /// <summary>
        /// QuestionLengthError names a minimum of three characters and QuestionTitleLengthError a
        /// minimum of five. Only the text lives here, so any check must use the same numbers.
        /// </summary>
        public static readonly string QuestionLengthError = "3자 이상의 글자수를 입력해주세요";
        public static readonly string QuestionTitleLengthError = "5자 이상의 글자수를 입력해주세요";
        public static readonly string TypeNone = "답변유형을 선택해주세요.";
        public static readonly string DetailNone = "상세 답변을 사용하시는 경우\r\n최소 1개의 답변을 입력해야 합니다.";
        public static readonly string DetailQuestionNone = "상세답변의 질문이 없습니다.";
        public static readonly string AgeError = "나이 제한의 값이 형식에 맞지 않습니다.";
        public static readonly string DeleteErrorMessage = "삭제중 오류가 발생하였습니다.";
        public static readonly string SelectErrorMessage = "선택중 오류가 발생하였습니다.";
        public static readonly string QuestionnaireDeleteMessage = "정말로 선택한 문진을 삭제하시겠어요?";
        public static readonly string QuestionnaireDeleteErrorMessage = "사용중인 사전문진은 삭제가 불가능합니다.";
        public static readonly string NotSelectedMessage = "선택된 내용이 없습니다.";
        public static readonly string NotChangeMessage = "변경된 내용이 없습니다.";

        public static readonly string PauseReasonNotWriteMessage = "일시정지 사유를 적어주세요.";
        public static readonly string FormatErrorMessage = "맞지않는 형식입니다. 다시 입력해주십시오.";
        public static readonly string OverLabErrorMessage = "중복으로 질문을 등록할 순 없습니다.";
        public static readonly string PauseSaveErrorMessage = "날짜 이상으로 저장 중 에러가 발생하였습니다.";

        /// <summary>
        /// English texts meant for exception messages raised by code, kept apart from the Korean
        /// user texts. MustBeEnumType has a Korean twin in Errors below.
        /// </summary>
        public static class DevErrors
        {
            public static readonly string MustBeEnumType = "T must be an Enum type.";
            public static readonly string InvalidArgumentValue = "The argument is invalid.";
            public static readonly string NotExistKeyInDictionary = "The key is not exists in the dictionary";
            public static readonly string ExceptionIsNull = "Exception is NULL.";
        }

        /// <summary>
        /// Korean error texts for users, plus three English ones (LoginCanceled, NotFound,
        /// NotPermittedPC). The class shares its name with Numbers.Errors, so qualify references to
        /// tell the texts from the integer codes.
        /// </summary>
        public static class Errors
        {
            /// <summary>
            /// DBServerINIFileNotFound and DbServerIniFileNotFound hold identical text, as do
            /// FailToFindYsrInstallPath and FailToFindYSR2000InstallPath. They are separate fields,
            /// so rewording one leaves the other unchanged, and callers may use either.
            /// </summary>
            public static readonly string DBServerINIFileNotFound = "의사랑 데이터베이스 연결 설정 정보(DBServer.ini)를 조회할 수 없습니다.";
            public static readonly string FailToFindYsrInstallPath = "의사랑2000 설치 경로를 찾을 수 없습니다";
            public static readonly string DbServerIniFileNotFound = "의사랑 데이터베이스 연결 설정 정보(DBServer.ini)를 조회할 수 없습니다.";
            public static readonly string MustBeEnumType = "인자값 T는 반드시 Enum type 이어야 합니다.";
            public static readonly string ExceptionThrown = "오류가 발생했습니다.";
            public static readonly string FailToCancel = "취소 작업이 실패하였습니다.";
            public static readonly string FailToCreateForm = "폼 생성에 실패하였습니다.";
            public static readonly string FailToDelete = "삭제작업을 실패하였습니다.";
            public static readonly string FailToFindYSR2000InstallPath = "의사랑2000 설치 경로를 찾을 수 없습니다";
            /// <summary>
            /// Same text as Messages.SaveErrorMessage, held in a separate field.
            /// </summary>
            public static readonly string FailToSave = "저장에 실패하였습니다.";
            public static readonly string FailToSetValuesWithDefault = "기본값으로 설정에 실패하였습니다.";
            public static readonly string FailToUpdate = "수정작업을 실패하였습니다.";
            public static readonly string FileNotFound = "파일이 존재하지 않습니다.";
            /// <summary>
            /// The text requires a birth date earlier than the current date. Only the message is
            /// held here.
            /// </summary>
            public static readonly string InvalidBirthday = "생일은 현재날짜보다 빨라야 합니다.";
            public static readonly string InvalidConnectionString = "DB연결 문자열을 만들지 못했습니다";
            public static readonly string InvalidRoundDecimals = "decimals는 0.01, 0.1, 1, 10, 100 등과 같은 형식으로 0보다 큰 값이 입력되어야 합니다.";
            public static readonly string NotSelectDeleteItem = "삭제할 항목이 선택되지 않았습니다.";

            /// <summary>
            /// English texts among Korean neighbours. Any comparison against them must use this
            /// exact English spelling and casing.
            /// </summary>
            public static readonly string LoginCanceled = "Login Canceled";
            public static readonly string NotFound = "Not found";
            public static readonly string NotPermittedPC = "Not Permitted PC";

            public static readonly string CantOpenSubKeyInRegistry = "레지스트리 정보에 접근할 수 없습니다.";
            public static readonly string InvalidArguments = "잘못된 매개변수입니다.";
            /// <summary>
            /// The two literals join into one line because the first ends with a space and no
            /// "\r\n" is added. FailToConnectYsrDb below uses "\r\n" instead, so its two sentences
            /// show on separate lines.
            /// </summary>
            public static readonly string FailChangeSchema = "테이블을 변경 하는 중에 오류가 발생하였습니다. " +
                                                             "의사랑 프로그램을 모두 종료하신 후 툴을 재 실행하여 주시기 바랍니다.";
            public static readonly string FailFillTable = "의사랑 데이터를 입력 하는 중에 오류가 발생하였습니다. (주)유비케어나 담당 영업사원에게 연락바랍니다.";
            public static readonly string FailToConnectYsrDb = "의사랑DB 접속에 실패하였습니다.\r\n" +
                                                               "의사랑 DB Server를 실행해 주세요.";
        }
    }


    /// <summary>
    /// Numeric settings and result codes. AliveTimerInterval is 1000 * 60 * 1 = 60,000
    /// milliseconds, which is one minute, so changing the last factor to 5 gives 300,000
    /// milliseconds, five minutes. All fields are readonly rather than const, so they cannot be
    /// used where a compile-time constant is needed, such as a case label.
    /// </summary>
    public static class Numbers
    {
        //전송 Size : 100개 이상 Return이 발생함 
        public static readonly int ClaimSplitCount = 100; 
        //클라이언트 핸드쉐이킹 AliveTimer 간격 (milliseconds)
        public static readonly int AliveTimerInterval = 1000 * 60 * 1;
        //코로나 19 수진자 동의서 출력 시 외곽선 Size   
        public static readonly int BORDER_SIZE = 1;

        /// <summary>
        /// QuerySucess is 1, distinct from every code in Errors below (50001, -1 and 0), so a
        /// single integer result can be told apart without overlap.
        /// </summary>
        public static readonly int QuerySucess = 1;

        public static class Errors
        {
            public static readonly int TableLocked = 50001;
            public static readonly int QueryError = -1;
            /// <summary>
            /// IntendedQueryError is 0, which is also the value of an int left unassigned. Such a
            /// result reads as this code unless it is set explicitly.
            /// </summary>
            public static readonly int IntendedQueryError = 0;
        }

        public static class Commands
        {
            /// <summary>
            /// Stored as short, so it must stay within -32768 to 32767. 0x0114 fits comfortably.
            /// </summary>
            public static readonly short UsageInfomation = 0x0114;
        }
    }


    /// <summary>
    /// Single separator and marker characters for splitting and building text, for example as
    /// arguments to string.Split.
    /// </summary>
    public static class Characters
    {
        public static readonly char Dash = '-';
        /// <summary>
        /// EndOfLine is the null character '\0' (U+0000), not a line break. NewLine below holds
        /// '\n'.
        /// </summary>
        public static readonly char EndOfLine = '\0';
        public static readonly char Equal = '=';
        public static readonly char NewLine = '\n';
        public static readonly char Pipe = '|';
        public static readonly char Point = '.';
        public static readonly char Slash = '/';
    }

    /// <summary>
    /// File, folder and registry names. Most are bare names or relative parts with no directory.
    /// SelfdeskAgentLogFolder is the only absolute path among them.
    /// </summary>
    public static class Uris
    {
        /// <summary>
        /// YSRCrypto DLL 파일
        /// </summary>
        public static readonly string YsrCryptoFile = "YSRCrypto.dll";
        /// <summary>
        /// EXE 폴더명
        /// </summary>
        public static readonly string ExeFolder = "Exe";
        /// <summary>
        /// 모바일 폴더명
        /// </summary>
        public static readonly string MobileFolder = "Mobile";
        /// <summary>
        /// 유틸리티 폴더명
        /// </summary>
        public static readonly string ToolFolder = "Tool";
        /// <summary>
        /// 똑닥 폴더명
        /// </summary>
        public static readonly string ZalrarenFolder = "Zalraren";
        /// <summary>
        /// Galahad 암호화 파일
        /// </summary>
        public static readonly string GalahadFile = "Galahad.dll";
        /// <summary>
        /// YSR 모바일 메시지 발송/수신 프로그램 파일
        /// </summary>
        public static readonly string YsrMobileMsgClientFile = "YsrMobileMsgClient.exe";
        /// <summary>
        /// 예약키오스크 DLL 파일
        /// </summary>
        public static readonly string YsrMobileSelfCounterDllFile = "YsrMobileSelfCounter.dll";
        /// <summary>
        /// 의사랑 똑닥 서비스 실행 parameter 전달 실행 파일
        /// </summary>
        public static readonly string TZalrarenSenderFile = "TZalrarenSender.exe";
        /// <summary>
        /// 로그파일 저장 폴더
        /// </summary>
        public static readonly string SelfdeskAgentLogFolder = @"C:\selfdeskagent";
        /// <summary>
        /// 진행상황 보기 파일
        /// </summary>
        public static readonly string FJinryobiPrintFile = "FJinryobiPrint.exe";
        /// <summary>
        /// 똑닥 수납 Parameter 전달 실행 파일
        /// </summary>
        public static readonly string DalviViaFile = "DalviVia.exe";
        /// <summary>
        /// 사용자 인증서
        /// </summary>
        public static readonly string SignCertFile = "signCert.der";
        /// <summary>
        /// Because the literal is verbatim, each \\ stays as two backslash characters, so the path
        /// holds doubled separators. It begins at AppData with no drive or profile prefix and ends
        /// with a separator.
        /// </summary>
        public static readonly string UserCertificateFolder = @"AppData\\LocalLow\\NPKI\\KICA\\User\\";
        public static readonly string CertificateFile = "TCertificate.exe";
        /// <summary>
        /// Eight digits in year, month, day order. As a string, it compares correctly against
        /// another date only if that text uses the same eight-digit form.
        /// </summary>
        public static readonly string ManualDate = "20240802";
        /// <summary>
        /// 레지스트리 정보
        /// </summary>
        public static class Registry
        {
            /// <summary>
            /// Key paths relative to a registry hive. Both end in a backslash, so a name from
            /// SubKeys can be appended directly.
            /// </summary>
            public static readonly string LiveServiceX32 = @"SOFTWARE\NorlaDor\LiveService\";
            /// <summary>
            /// On 64-bit Windows, the Wow6432Node branch holds the 32-bit view of the SOFTWARE key.
            /// A 64-bit process must use this path to read what a 32-bit program wrote to the path
            /// above.
            /// </summary>
            public static readonly string LiveServiceX64 = @"SOFTWARE\Wow6432Node\NorlaDor\LiveService\";
            /// <summary>
            /// SubKeys
            /// </summary>
            public static class SubKeys
            {
                /// <summary>
                /// For example, LiveServiceX32 followed by YsrSelfDesk gives a key path ending in
                /// LiveService\YsrSelfDesk.
                /// </summary>
                public static readonly string Custom = "Custom";
                public static readonly string YsrSelfDesk = "YsrSelfDesk";
            }


            /// <summary>
            /// Names
            /// </summary>
            public static class Names
            {
                /// <summary>
                /// Value names read under those keys. Names.Version has the same text as
                /// Literals.Registry.Version but is a separate field.
                /// </summary>
                public static readonly string Version = "Version";
                public static readonly string LastLoginDateTime = "LastLoginDateTime";
                public static readonly string LastExecutionDateTime = "LastExecutionDateTime";
            }
        }
    }

    /// <summary>
    /// Fixed key names and code strings. NullString is the four-letter text "NULL", not a null
    /// reference. NotClaim, Cancer, NationalCancer and MedicaidCancer take "0" to "3", and
    /// CurrentSmoker reuses "3" with a different meaning, so never compare codes across those
    /// groups. In the nested Registry class, HospitalID holds the value name "YoyangNum", not its
    /// own field name.
    /// </summary>
    public static class Literals
    {
        /// <summary>
        /// "DBMSKind"
        /// </summary>
        public static readonly string DbmsKind = "DBMSKind";
        /// <summary>
        /// "CommLinks"
        /// </summary>
        public static readonly string CommLinks = "CommLinks";
        /// <summary>
        /// "EngineName"
        /// </summary>
        public static readonly string EngineName = "EngineName";
        /// <summary>
        /// "HostName"
        /// </summary>
        public static readonly string HostName = "HostName";
        /// <summary>
        /// "PGHostIpAddress"
        /// </summary>
        public static readonly string PgHostIpAddress = "PGHostIpAddress";
        /// <summary>
        /// "PGHostName"
        /// </summary>
        public static readonly string PgHostName = "PGHostName";
        /// <summary>
        /// "PGPort"
        /// </summary>
        public static readonly string PgPort = "PGPort";
        /// <summary>
        /// "NULL"
        /// </summary>
        public static readonly string NullString = "NULL";
        /// <summary>
        /// KIDMIN
        /// </summary>
        public static readonly string KIDMIN = "KIDMIN";
        /// <summary>
        /// Kiosk Admin
        /// </summary>
        public static readonly string KioskAdminEnglishName = "KIOSKADMIN";
        /// <summary>
        /// ChangeSchema
        /// </summary>
        public static readonly string ChangeSchema = "ChangeSchema";
        /// <summary>
        /// Executed Change Schema Query Version 
        /// </summary>
        public static readonly string ChangeSchemaType = "Executed Change Schema Query Version";
        /// <summary>
        /// FillTable
        /// </summary>
        public static readonly string FillTable = "FillTable";
        /// <summary>
        /// Fill Table Query Executed Version 
        /// </summary>
        public static readonly string FillTableType = "Fill Table Query Executed Version";
        /// <summary>
        /// BasicVitalSign
        /// </summary>
        public static readonly string BasicVitalSign = "BasicVitalSign";
        /// <summary>
        /// GroupVitalSign
        /// </summary>
        public static readonly string GroupVitalSign = "GroupVitalSign";
        /// <summary>
        /// End
        /// </summary>
        public static readonly string EndString = "E";
        /// <summary>
        /// Not Claim
        /// </summary>
        public static readonly string NotClaim = "0";
        /// <summary>
        /// Cancer
        /// </summary>
        public static readonly string Cancer = "1";
        /// <summary>
        /// NationalCancer
        /// </summary>
        public static readonly string NationalCancer = "2";
        /// <summary>
        /// MedicaidCancer
        /// </summary>
        public static readonly string MedicaidCancer = "3";
        /// <summary>
        /// 해당사항 없음
        /// </summary>
        public static readonly string NoOpinion = "해당사항 없음";
        /// <summary>
        /// 없음
        /// </summary>
        public static readonly string Absence = "없음";
        /// <summary>
        /// 시작
        /// </summary>
        public static readonly string Begin = "시작";
        /// <summary>
        /// 성공
        /// </summary>
        public static readonly string Success = "성공";
        /// <summary>
        /// 실패
        /// </summary>
        public static readonly string Failure = "실패";
        /// <summary>
        /// 건너뜀
        /// </summary>
        public static readonly string Skip = "스킵";
        /// <summary>
        /// 종료
        /// </summary>
        public static readonly string End = "종료";
        /// <summary>
        /// 현재흡연
        /// </summary>
        public static readonly string CurrentSmoker = "3";

        /// <summary>
        /// 레스트리 정보
        /// </summary>
        public static class Registry
        {
            /// <summary>
            /// 설치경로
            /// </summary>
            public static readonly string InstallPath = "InstallPath";
            /// <summary>
            /// 요양기관번호
            /// </summary>
            public static readonly string HospitalID = "YoyangNum";
            /// <summary>
            /// 런버전
            /// </summary>
            public static readonly string RunVersion = "RunVersion";
            /// <summary>
            /// 버전
            /// </summary>
            public static readonly string Version = "Version";
            /// <summary>
            /// 빌드일시
            /// </summary>
            public static readonly string BuildDateTime = "BuildDateTime";
            /// <summary>
            /// 구성일시
            /// </summary>
            public static readonly string Configuration = "Configuration";
        }
    }

    /// <summary>
    /// UI texts grouped as Title for headings, Content for the explanation under each heading, and
    /// ETC for the rest. A setting usually has a Title field and a Content field with the same
    /// name, which lets a screen pair them by name.
    /// </summary>
    public static class Labels
    {
        public static class Title
        {
            public static readonly string Login = "로그인";
            public static readonly string ServiceUse = "서비스 사용";
            public static readonly string KioskPassWord = "키오스크 비밀번호 변경";
            public static readonly string VoiceUse = "음성안내";
            public static readonly string Home = "기기별 메인화면 설정";
            public static readonly string HomeSetting = "메인화면 설정";
            public static readonly string HomeSettingDelete = "메인화면 삭제";
            public static readonly string NewReceptionUse = "신규환자 주소 수집";
            public static readonly string TempReceptionUse = "임시접수";
            public static readonly string PatientMemoUse = "환자 메모  EMR 표기";
            public static readonly string DefaultReceptionMethod = "접수 방법 기본 설정";
            public static readonly string SkipDirectSymptomInputUse = "증상 직접입력 제외";
            public static readonly string UnPaidAble = "미수금 결제 사용";
            public static readonly string AdditionalActionUse = "추가 처치 안내";
            public static readonly string VoucherUse = "국민행복카드 사용";
            public static readonly string InsuranceDocumentUse = "제출용(보험)문서 사용";
            public static readonly string JinryosilNameChange = "진료실 이름 설정";
            public static readonly string ReceptionTime = "접수시간 설정";
            public static readonly string Subject = "진료과 설정";
            public static readonly string Category = "진료항목 설정";
            /// <summary>
            /// QuestionnaireSelect and QuestionnaireSelectPopup hold the same text, including the
            /// limit of ten in parentheses. They are separate fields, so the two places can drift
            /// apart if only one is edited.
            /// </summary>
            public static readonly string QuestionnaireSelect = "사전문진 연결 (최대10개)";
            public static readonly string QuestionnaireSelectPopup = "사전문진 연결 (최대10개)";
            public static readonly string QuestionnaireSetting = "사전문진";
            public static readonly string Notice = "진료실 공지사항 설정";
            public static readonly string Pause = "진료실 일시정지 설정";
            public static readonly string OtherKiosk = "다른 키오스크 기기 설정 불러오기";
            public static readonly string QuestionnaireEdit = "사전문진 수정";
            /// <summary>
            /// Repeats Content.NewReceptionUse word for word, "\r\n" included, so a wording change
            /// must be made in both fields.
            /// </summary>
            public static readonly string NewReceptionSubTitle = "키오스크로 신규환자 접수 시 대표주소와 세부 주소를 선택하여\r\n" +
                                                                 "수집할 수 있습니다.";
            public static readonly string PaymentLimit = "진료 완료 전 수납 제한";
            public static readonly string PaymentTax = "과세 수납 사용";
            public static readonly string DefaultPaymentMethod = "수납 방법 기본 설정";
        }

        public static class Content
        {
            /// <summary>
            /// Content texts carry their own "\r\n" breaks, so a label showing them gets fixed line
            /// lengths instead of relying on word wrap.
            /// </summary>
            public static readonly string ServiceUse = "키오스크 서비스 사용을 시작/해제하는 기능입니다.\r\n" +
                                                       "키오스크 사용을[ON]으로 선택하시면 키오스크 설정이 활성화 됩니다.";
            /// <summary>
            /// This text states the kiosk's default password. If that default changes elsewhere,
            /// this text must change with it.
            /// </summary>
            public static readonly string KioskPassWord = "키오스크 기기의 관리자 화면에서 사용할 비밀번호를 설정합니다.\r\n" +
                                                          "(기본 설정 비밀번호: 33333)";
            public static readonly string VoiceUse = "키오스크 기기의 주요 메뉴를 음성으로 안내합니다.";
            public static readonly string Home = "키오스크 기기별 메인화면에 노출할 메뉴와 공지사항을 설정합니다.";
            public static readonly string NewReceptionUse = "키오스크로 신규환자 접수 시 대표주소와 세부 주소를 선택하여\r\n" +
                                                            "수집할 수 있습니다.";
            public static readonly string TempReceptionUse = "환자의 내원 처리 전 발열, 혈압 체크 등 사전 조치가 필요한 경우\r\n" +
                                                             " '임시접수'로 등록할 수 있습니다.";
            public static readonly string PatientMemoUse = "EMR차트 화면에서 환자에 대해 남긴 고정적 메모를 확인할 수 있습니다.";
            public static readonly string DefaultReceptionMethod = "접수 방법에 대한 기본 설정을 할 수 있는 옵션입니다.\r\n" +
                                                                   "ex) [주민등록번호]를 선택하시면 접수 방법 진입 시 주민등록번호가\r\n" +
                                                                   "기본으로 보입니다.";
            public static readonly string SkipDirectSymptomInputUse = "상세 증상 선택에 [직접입력]을 제외합니다.";
            public static readonly string UnPaidAble = "환자에게 미수금 발생시 키오스크에서 결제가 가능하도록 설정합니다.";
            public static readonly string AdditionalActionUse = "주사, 물리치료, 방사선촬영, 검사 등의 절차가 있음을 추가로 안내할 수\r\n" +
                                                                "있습니다.";
            public static readonly string VoucherUse = "키오스크에서 국민행복카드 바우처 결제를 선택할 수 있도록 합니다.";
            public static readonly string InsuranceDocumentUse = "키오스크에서 환자가 보험 제출용 문서를 출력할 수 있도록 사용합니다.\r\n" +
                                                                 "(1회만 출력)";
            public static readonly string JinryosilNameChange = "키오스크에 노출되는 진료실 이름을 변경할 수 있습니다.";
            public static readonly string ReceptionTime = "진료실의 키오스크 접수시간, 휴무일을 지정할 수 있습니다.";
            public static readonly string Subject = "환자 접수 시 진료과를 선택할 수 있도록 노출여부를 결정합니다.";
            public static readonly string Category = "환자 접수 시 증상을 선택 또는 입력할 수 있도록 설정합니다.";
            public static readonly string QuestionnaireSelect = "진료실별 사전문진의 사용유무를 결정합니다.\r\n" +
                                                                "사용할 사전문진을 체크하시면 연결한 진료실 선택시 환자는\r\n" +
                                                                "사전문진을 입력할 수 있습니다.";
            public static readonly string QuestionnaireSetting = "접수 시 환자에게 체크가 필요한 문진표를 작성할 수 있습니다.\r\n" +
                                                                 "코로나 문진의 내용은 수정이 불가능합니다.";
            public static readonly string Notice = "접수 시 환자에게 진료실 공지사항을 노출할 수 있습니다.";
            public static readonly string Pause = "접수시 진료실 일시정지 공지사항을 노출할 수 있습니다.";
            public static readonly string PaymentLimit = "휴대폰번호/주민등록번호로 수납 환자 조회 시 조회 정보가 같은 환자가\r\n" +
                                                         "여려명인 경우 진료대기에 있으면 수납을 할 수 없도록 설정합니다.";
            /// <summary>
            /// The extra "\r\n" adds a blank line before the ON and OFF items. The lines that start
            /// with a space indent the continuation of the ON item.
            /// </summary>
            public static readonly string PaymentTax = "키오스크에서 과세 사업자의 과세 금액 수납 여부를 설정합니다.\r\n" +
                                                       "\r\n" + 
                                                       "· ON : 과세 사업자의 경우 과세 금액을 포함하여 수납 결제가 가능합니다.\r\n" +
                                                       " 단, 면세 사업자의 경우 과세 금액이 포함되어 있으면 데스크에서 수납\r\n" +
                                                       " 하도록 안내합니다.\r\n" +
                                                       "· OFF : 과세 금액이 있는 경우 데스크에서 수납하도록 안내합니다.";
            /// <summary>
            /// Mirrors DefaultReceptionMethod, with the payment term in place of the reception
            /// term. Both share the same closing line, so they should be reworded together.
            /// </summary>
            public static readonly string DefaultPaymentMethod = "수납 방법에 대한 기본 설정을 할 수 있는 옵션입니다.\r\n" +
                                                                   "ex) [주민등록번호]를 선택하시면 수납 방법 진입 시 주민등록번호가\r\n" +
                                                                   "기본으로 보입니다.";

        }

        public static class ETC
        {
            /// <summary>
            /// The only ETC text so far, a short password-mismatch label.
            /// </summary>
            public static readonly string PassWordMatchingDiff = "비밀번호 불일치";
            
        }
    }
}
