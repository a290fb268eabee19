/*
 * Lists how fees are settled; None is zero and the default value.
 */
namespace QuadeRo.EMRModel
{
    public enum PaymentPlan
    {
        None = 0,
        Mobile,
        OnSite,
        MoneyTransfer,
    }
}
