/*
 * Lists payment outcome states; APPROVAL is zero, the default value.
 */
namespace QuadeRo.EMRModel
{
    public enum PaymentState
    {
        APPROVAL,
        FAIL,
        REFUND,
        STANDBY,
    }
}
