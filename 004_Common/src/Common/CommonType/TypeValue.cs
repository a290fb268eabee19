/*
 * Holds fixed lookup tables that map result, status and call-kind enum values to strings: wire
 * names for some and Korean messages shown to users for others. Each table is a public static
 * Dictionary built once when the class is first used, and callers read it by enum key. Reading a
 * key that is not listed throws KeyNotFoundException, so each table needs a matching entry for
 * every value it is looked up with. Several keys map to an empty string, and callers can use that
 * to tell a value with no text.
 */
using System.Collections.Generic;

namespace LanmeVia.CommonType
{
    /// <summary>
    /// Contains no methods and only static dictionary fields, so every caller shares the same
    /// instances.
    /// </summary>
    public static class TypeValue
    {
        #region [ AlromexMobileMsgClientCallKinds ]

        /// <summary>
        /// The strings are not always the enum member names: SendOpdWaitListRefresh maps to
        /// "SendOpdJubsuWaitListRefresh". Use this table rather than calling ToString() on the
        /// enum.
        /// </summary>
        public static Dictionary<AlromexMobileMsgClientCallKinds, string> AlromexMobileMsgClietCallKindNames =
            new Dictionary<AlromexMobileMsgClientCallKinds, string>
            {
                { AlromexMobileMsgClientCallKinds.SendOpdWaitListRefresh, "SendOpdJubsuWaitListRefresh" },
                { AlromexMobileMsgClientCallKinds.SendJinryoWaitListRefresh, "SendJinryoWaitListRefresh" },
                { AlromexMobileMsgClientCallKinds.SendOpdJinryoWaitListRefresh, "SendOpdJinryoWaitListRefresh" }
            };

        #endregion

        #region [ AlromexReceiptStatusTypes ]

        /// <summary>
        /// The mapping only goes one way. Three cancel reasons all map to "CANCEL", and None,
        /// WaitReceipt and ProvisionReceipt all map to "". Turning a string back into an enum value
        /// cannot find a single key for those strings.
        /// </summary>
        public static Dictionary<AlromexReceiptStatusTypes, string> AlromexReceiptStatusTypeNames =
            new Dictionary<AlromexReceiptStatusTypes, string>
            {
                { AlromexReceiptStatusTypes.Rejected, "REJECT" },
                { AlromexReceiptStatusTypes.CancelOfPatient, "CANCEL" },
                { AlromexReceiptStatusTypes.CancelOfNonVisit, "CANCEL" },
                { AlromexReceiptStatusTypes.CancelOfHospital, "CANCEL" },
                { AlromexReceiptStatusTypes.None, "" },
                { AlromexReceiptStatusTypes.WaitReceipt, "" },
                { AlromexReceiptStatusTypes.ConfirmReceipt, "CONFIRM" },
                { AlromexReceiptStatusTypes.VisitHospital, "VISIT" },
                { AlromexReceiptStatusTypes.ProvisionReceipt, "" },
                { AlromexReceiptStatusTypes.Defer, "PENDING" },
                { AlromexReceiptStatusTypes.TempReceipt, "TEMP" },
                { AlromexReceiptStatusTypes.TreatCompleted, "COMPLETE" },
            };

        #endregion

        #region [ AlromexReceiveFeeCheckTypes ]

        /// <summary>
        /// Messages shown to the user when a fee-payment check fails. None maps to "" so that
        /// callers can look up any result without first checking for the no-error case.
        /// </summary>
        public static Dictionary<AlromexReceiveFeeCheckTypes, string> AlromexReceiveFeeCheckTypeNames =
            new Dictionary<AlromexReceiveFeeCheckTypes, string>
            {
                { AlromexReceiveFeeCheckTypes.None, "" },
                { AlromexReceiveFeeCheckTypes.AlreacyCompleted, "이미 수납이 완료되었습니다." },
                { AlromexReceiveFeeCheckTypes.NoneInteger, "오류로 인해 수납을 진행할 수 없습니다. 창구에서 수납을 진행해주시기 바랍니다." },
                { AlromexReceiveFeeCheckTypes.AuthFail, "창구에서 수납을 진행해주시기 바랍니다." },
                { AlromexReceiveFeeCheckTypes.SaveReceiveFeeFail, "수납데이터 저장에 실패했습니다." },
                { AlromexReceiveFeeCheckTypes.LoadAllDataRenewalFail, "수납데이터를 가져오는 데 실패했습니다." },
                { AlromexReceiveFeeCheckTypes.JinryoNotCompleted, "진료실에서 수납정보를 작성중입니다. 잠시 후 다시 시도해 주세요." },
                { AlromexReceiveFeeCheckTypes.JinryoNotCompletedReceiveFeeNotRequired, "수납하실 금액과 처방전이 없습니다." },
            };

        #endregion

        #region [ AlromexReceiptResultTypes ]

        /// <summary>
        /// NotExistPcId and DoNotHaveRoute contain a {0} placeholder that callers fill with
        /// string.Format. For example, string.Format(text, "A1") puts A1 into the error-code part.
        /// These two entries use "\n" for line breaks, and the other entries use
        /// Environment.NewLine.
        /// </summary>
        public static Dictionary<AlromexReceiptResultTypes, string> AlromexReceiptResultTypeNames =
            new Dictionary<AlromexReceiptResultTypes, string>
            {
                { AlromexReceiptResultTypes.Success, "" },
                { AlromexReceiptResultTypes.NotExistPcId, "선택한 진료실은 현재 접수할 수 없습니다.\n데스크에 문의하시기 바랍니다.\n(오류코드 : {0} PC정보 확인)" },
                { AlromexReceiptResultTypes.FailAuth, $"수진자 자격조회가 되지 않습니다.{System.Environment.NewLine}데스크에서 접수해주세요." },
                { AlromexReceiptResultTypes.FailAuthChoiceYoyangNotMatch, $"진료의뢰 여부 확인이 필요합니다.{System.Environment.NewLine}데스크에서 접수해주세요." },
                { AlromexReceiptResultTypes.AlreadyHasTreatWaiting, $"이미 진료 대기 중인 접수가 있습니다.{System.Environment.NewLine}데스크에 문의하시기 바랍니다." },
                { AlromexReceiptResultTypes.DoNotHaveRoute, "선택한 진료실로 접수할 수 없습니다.\n데스크에 문의하시기 바랍니다.\n(오류코드 : {0} 진료실 확인)" }
            };

        #endregion

        #region  [ AlromexUpdatePatientInsuranceQualificationResultType ]

        /// <summary>
        /// The Fail and ChoiceYoyangNotMatch texts are the same as the FailAuth and
        /// FailAuthChoiceYoyangNotMatch texts in the receipt-result table above. Changing one copy
        /// does not change the other.
        /// </summary>
        public static Dictionary<AlromexUpdatePatientInsuranceQualificationResultType, string> AlromexUpdatePatientInsuranceQualificationResultTypeNames =
            new Dictionary<AlromexUpdatePatientInsuranceQualificationResultType, string>
            {
                { AlromexUpdatePatientInsuranceQualificationResultType.Success, "" },
                { AlromexUpdatePatientInsuranceQualificationResultType.Fail, $"수진자 자격조회가 되지 않습니다.{System.Environment.NewLine}데스크에서 접수해주세요." },
                { AlromexUpdatePatientInsuranceQualificationResultType.Cancelled, $"수진자 자격조회가 취소되었습니다.{System.Environment.NewLine}데스크에서 접수해주세요." },
                { AlromexUpdatePatientInsuranceQualificationResultType.ChoiceYoyangNotMatch, $"진료의뢰 여부 확인이 필요합니다.{System.Environment.NewLine}데스크에서 접수해주세요." },
                { AlromexUpdatePatientInsuranceQualificationResultType.PcNotFound, $"접수한 진료실을 찾을 수 없습니다.{System.Environment.NewLine}데스크에서 접수해주세요." }
            };

        #endregion

        #region [ AlromexCancelPaymentResultTypes ]

        /// <summary>
        /// Most failure values map to a short parenthesized reason, which is suited to being added
        /// after other message text. SuccessExistApprovedBohoKeepChunggu is a success value, but it
        /// maps to a full two-line warning. Success maps to "".
        /// </summary>
        public static Dictionary<AlromexCancelPaymentResultTypes, string> AlromexCancelPaymentResultTypeNames =
            new Dictionary<AlromexCancelPaymentResultTypes, string>
            {
                { AlromexCancelPaymentResultTypes.Success, "" },
                { AlromexCancelPaymentResultTypes.FailUnknown, "(알수없음)" },
                { AlromexCancelPaymentResultTypes.FailIncorrectNumberOfParameters, "(연동모듈 업데이트 필요)" },
                { AlromexCancelPaymentResultTypes.FailJsNotExists, "(수납내역 조회 불가)" },
                { AlromexCancelPaymentResultTypes.FailJsInProcess, "(수납완료 상태 아님)" },
                { AlromexCancelPaymentResultTypes.FailExistUncollectedBillAfterReceipt, "(수납이후 미수환불 처리내역 존재)" },
                { AlromexCancelPaymentResultTypes.FailExistUncollectedBillAfterUncollectedBill, "(미수환불 처리내역 존재)" },
                { AlromexCancelPaymentResultTypes.FailErrorDuringHistoryUpdate, "(내역생성 오류)" },
                { AlromexCancelPaymentResultTypes.SuccessExistApprovedBohoKeepChunggu, $"건강생활유지비 차감 승인내역이 존재합니다.{System.Environment.NewLine}금일 승인내역을 반드시 취소해주세요." },
                { AlromexCancelPaymentResultTypes.FailureToResetOrCancel, "(수납내역 초기화 실패)" },
                { AlromexCancelPaymentResultTypes.CanNotCancelSuccessPayment, "(정상 수납 건 취소 불가)" },
                { AlromexCancelPaymentResultTypes.CanNotCancelMemoList, "(메모 내역 존재)" },
                { AlromexCancelPaymentResultTypes.CanNotCancelHospitalMaterialPurchaseHistory, "(원내 재료 구입 내역 존재)" },
                { AlromexCancelPaymentResultTypes.CanNotCancelSpecimenOrderingHistory, "(검체 의뢰 내역 존재)" },
                { AlromexCancelPaymentResultTypes.CanNotCancelLongTermCareInsuranceHistory, "(장기요양 내역 존재)" },
                { AlromexCancelPaymentResultTypes.CanNotCancelImplantHistory, "(임플란트 내역 존재)" },
                { AlromexCancelPaymentResultTypes.CanNotCancelChargingReceiptHistory, "(청구 접수 내역 존재)" },
                { AlromexCancelPaymentResultTypes.CanNotCancelClosing, "(마감된 수납 건)" },
                { AlromexCancelPaymentResultTypes.PaymentCanceledAlready, "(이미 취소된 수납 건)" },
                { AlromexCancelPaymentResultTypes.SystemError, "(시스템 오류)" }
            };

        #endregion
    }
}
