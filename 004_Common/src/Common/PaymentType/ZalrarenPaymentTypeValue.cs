/*
 * Maps enum members to the string codes used for payment plans, plan change reasons, transaction
 * states and kiosk payment states, plus one base API address per server type. Each map is a public
 * static Dictionary filled when the class is first used. Reading a missing key through the indexer
 * throws KeyNotFoundException, so every member a caller looks up needs an entry. In
 * RefundPaymentStateNames the key EnumTransactionStatus.CANCEL maps to "REFUND", not to a string
 * named after the key.
 */
using System.Collections.Generic;

namespace LanmeVia.ZalrarenPaymentType
{
    /// <summary>
    /// Zalraren 결제 관련 값 (DalviVia.Consts.TypeValue 와 같은 값)
    /// </summary>
    public static class ZalrarenPaymentTypeValue
    {
        /// <summary>
        /// PaymentPlanNames[EnumPaymentPlan.OnSite] gives "ONSITE"; None maps to an empty string,
        /// so an unset plan still resolves instead of throwing.
        /// </summary>
        public static Dictionary<EnumPaymentPlan, string> PaymentPlanNames = new Dictionary<EnumPaymentPlan, string>() {
            { EnumPaymentPlan.None              , ""},
            { EnumPaymentPlan.Zalraren          , "ZALRAREN"},
            { EnumPaymentPlan.OnSite            , "ONSITE"},
            { EnumPaymentPlan.Transfer          , "TRANSFER"},
        };

        /// <summary>
        /// Five reasons are mapped; the ppcr key prefix is dropped in the code string, so
        /// ppcrPaymentAmountZero gives PAYMENT_AMOUNT_ZERO.
        /// </summary>
        public static Dictionary<EnumPaymentPlanChangeReason, string> PaymentPlanChangeReasonNames = new Dictionary<EnumPaymentPlanChangeReason, string>() {
            { EnumPaymentPlanChangeReason.ppcrPaymentTransactionFailed  , "PAYMENT_TRANSACTION_FAILED"},    // 결제 승인 트랜잭션 실패
            { EnumPaymentPlanChangeReason.ppcrPaymentAmountZero         , "PAYMENT_AMOUNT_ZERO" },          // 결제 금액이 0원 일때.
            { EnumPaymentPlanChangeReason.ppcrUserSelectOnSite          , "USER_SELECT_ONSITE" },           // 사용자가 onsite 결제를 직접 선택
            { EnumPaymentPlanChangeReason.ppcrPaymentNotSupport         , "PAYMENT_NOT_SUPPORT" },          // 결제수단이 지원되지 않음
            { EnumPaymentPlanChangeReason.ppcrPaymentRefund             , "PAYMENT_REFUND" }                // (무통장입금) 환불
        };

        /// <summary>
        /// 결제상태
        /// </summary>
        public static Dictionary<EnumTransactionStatus, string> TransactionStatusNames = new Dictionary<EnumTransactionStatus, string>() {
            { EnumTransactionStatus.tsNone                 , ""},
            { EnumTransactionStatus.tsApprovalRequested    , "REQUEST"},          // 결제요청
            { EnumTransactionStatus.tsApprovalRejected     , "REJECT"},           // 결제요청거절 (중간)
            { EnumTransactionStatus.tsApprovalConfirmed    , "CONFIRM"},          // 결제요청승인 (중간)
            { EnumTransactionStatus.tsApprovalFailed       , "FAILURE"},          // 결제요청실패 (마지막)
            { EnumTransactionStatus.tsApprovalCompleted    , "COMPLETE"},         // 결제완료 (마지막)
            { EnumTransactionStatus.tsCancelRequested      , "CANCEL_REQUEST"},   // 결제취소요청
            { EnumTransactionStatus.tsCancelRejected       , "CANCEL_REJECT"},    // 결제취소요청거절 (중간)
            { EnumTransactionStatus.tsCancelConfirmed      , "CANCEL_CONFIRM"},   // 결제취소승인 (중간)
            { EnumTransactionStatus.tsCancelFailed         , "CANCEL_FAILURE"},   // 결제취소요청실패 (마지막)
            { EnumTransactionStatus.tsCancelCompleted      , "CANCEL" }           // 결제취소 (마지막)
        };

        /// <summary>
        /// 키오스크 결제(APPROVAL) / 환불(REFUND) 상태
        /// </summary>
        public static Dictionary<EnumTransactionStatus, string> RefundPaymentStateNames = new Dictionary<EnumTransactionStatus, string>() {
            { EnumTransactionStatus.APPROVAL , "APPROVAL" },
            { EnumTransactionStatus.CANCEL   , "REFUND" }
        };

        /// <summary>
        /// One base address per server type, all sharing the same version path and none ending in a
        /// slash, so choosing the EnumZalrarenServerType member alone selects test, stage or
        /// production.
        /// </summary>
        public static Dictionary<EnumZalrarenServerType, string> ZalrarenReceptionApiUrls = new Dictionary<EnumZalrarenServerType, string>() {
            { EnumZalrarenServerType.dstTest        ,   "https://test.reception.clinic-app.example/api/v2" },   // 테스트
            { EnumZalrarenServerType.dstProduction  ,   "https://reception.clinic-app.example/api/v2" },        // 프로덕션
            { EnumZalrarenServerType.dstStage       ,   "https://stage.reception.clinic-app.example/api/v2" }   // 스테이지
        };
    }
}
