/*
 * Lists fee and payment states; several names are aliases that share an earlier member's value.
 */
using QuadeRo.Payment;

namespace QuadeRo.EMRModel
{
    public enum FeeState
    {
        ExamineeCheckFail,
        Exception,
        IncludeRefund,
        IncludeUninsuredItem,
        InvalidData,
        MobilePaymentDisable,
        MobilePaymentReady,
        None,
        NotFound,
        NotSupport,
        PaymentComplete,
        PaymentNotReady,
        PaymentNotRequired,
        PaymentReady,

        // 수납 상태 (ReceiveFeeWorkflow 가 쓰는 이름)
        PaymentRequired,
        /// <summary>
        /// An alias is the same value as its target, so NeedPayment == PaymentRequired holds and
        /// either name may come back when the value is turned into text.
        /// </summary>
        NeedPayment = PaymentRequired,
        ReCalculationRequired,
        ReCalc = ReCalculationRequired,
        PaymentChangedYnum,
        NotExist,
        FeeAlreadyPaid = NotExist, // 오늘 접수가 없음 (GetFees 가 쓰고 Kiosk 가 NotExist 로 읽는다)
        BilledAndReceived = PaymentComplete,
        NeedPaymentZeroCharge = PaymentNotRequired,
        CorporationReceived,
        CorporationCanceled,
        CorporationCancelInProcess,
        PaymentCancelReserved,
        PaymentCanceled,
        PaymentReserved,
        Unpaid,
        Unknown,
    }
}
