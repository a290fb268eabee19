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
    }
}
