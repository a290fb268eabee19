/*
 * Collects message texts as static readonly strings, grouped by area: general errors, developer
 * errors, exception texts, printing, receipts and fee collection. Most user-facing texts are
 * Korean, while the developer and exception texts are English. The fields are readonly rather than
 * const because several are built with Environment.NewLine, which is only known at run time.
 */
using System;

namespace DalviVia.Consts
{
    public static class Messages
    {
        public static class Errors
        {
            public static readonly string DBServerINIFileNotFound           = "의사랑 데이터베이스 연결 설정 정보(DBServer.ini)를 조회할 수 없습니다.";
            public static readonly string ExceptionThrown                   = "오류가 발생했습니다.";
            public static readonly string FailToCancel                      = "취소 작업이 실패하였습니다.";
            public static readonly string FailToCreateForm                  = "폼 생성에 실패하였습니다.";
            public static readonly string FailToDelete                      = "삭제작업을 실패하였습니다.";
            public static readonly string FailToFindYSR2000InstallPath      = "의사랑2000 설치 경로를 찾을 수 없습니다";
            public static readonly string FailToSave                        = "저장이 실패하였습니다.";
            public static readonly string FailToSetValuesWithDefault        = "기본값으로 설정에 실패하였습니다.";
            public static readonly string FailToUpdate                      = "수정작업을 실패하였습니다.";
            public static readonly string FileNotFound                      = "파일이 존재하지 않습니다.";
            public static readonly string InvalidBirthday                   = "생일은 현재날짜보다 빨라야 합니다.";
            public static readonly string InvalidConnectionString           = "DB연결 문자열을 만들지 못했습니다";
            /// <summary>
            /// This text describes the accepted decimals argument: a positive power of ten such as
            /// 0.01, 1 or 100.
            /// </summary>
            public static readonly string InvalidRoundDecimals              = "decimals는 0.01, 0.1, 1, 10, 100 등과 같은 형식으로 0보다 큰 값이 입력되어야 합니다.";
            public static readonly string NotSelectDeleteItem               = "삭제할 항목이 선택되지 않았습니다.";
            public static readonly string LoginCanceled                     = "Login Canceled";
            public static readonly string NotPermittedPC                    = "Not Permitted PC";
            public static readonly string CantOpenSubKeyInRegistry          = "레지스트리 정보에 접근할 수 없습니다.";
            public static readonly string InvalidArguments                  = "잘못된 매개변수입니다.";            
        }

        /// <summary>
        /// These are English texts for developers, such as the message for a generic type argument
        /// that isn't an enum.
        /// </summary>
        public static class DevErrors
        {
            public static readonly string MustBeEnumType                    = "T must be an Enum type.";
            public static readonly string InvalidArgumentValue              = "The argument is invalid.";
            public static readonly string NotExistKeyInDictionary           = "The key is not exists in the dictionary";
            public static readonly string ExceptionIsNull                   = "Exception is NULL.";
        }

        public static class ExceptionMessages
        {
            public static readonly string InvalidUserIDOrPassword = "Invalid user ID or password";
            public static readonly string DuplicatedKey = "There are duplicate key. Please check log file for details.";
        }

        public static class PrintMessages
        {
            /// <summary>
            /// This text contains a {0} placeholder, so it must go through string.Format with one
            /// argument naming what there is nothing to print. Shown unformatted, the braces appear
            /// as they are.
            /// </summary>
            public static readonly string NotExistPrintDocuments            = "출력할 {0}이 없습니다.";
        }

        public static class ReceiptMessages
        {
            public static readonly string NotExistPcID                      = "선택한 진료실에 해당하는 PCID가 없습니다.";
            /// <summary>
            /// These texts are joined with Environment.NewLine, which is "\r\n" on Windows rather
            /// than the "\n" of Literals.Symbols.NewLine. Splitting them on
            /// Literals.Symbols.NewLine there leaves a trailing carriage return on the first part.
            /// </summary>
            public static readonly string ReceiptAtReceptionDesk            = "무인기기로 접수하실 수 없습니다." + Environment.NewLine + "창구에서 접수해 주시기 바랍니다.";
        }

        public static class ReceiveFeeMessages
        {
            public static readonly string CantGetReceiveFee                 = "오류로 인해 수납을 진행할 수 없습니다." + Environment.NewLine + "창구에서 수납을 진행해주시기 바랍니다.";
            public static readonly string NotExistReceiveFee                = "당일 진료내역이 없습니다." + Environment.NewLine + "창구에 문의하여 주시기 바랍니다.";
            public static readonly string NotBelongToKioskRegisteredHospital = "키오스크가 등록된 요양기관의 진료건이 아닙니다.";            
        }
    }
}
