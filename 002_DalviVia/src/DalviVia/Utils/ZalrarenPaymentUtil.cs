/*
 * Translates a PaymentPlan into three codes: the API pay-type string, the API pay-method string
 * and the integer van mode. Each method is a switch that looks its answer up in a constant table.
 * Several plans are grouped where the target code has fewer distinctions.
 */
using DalviVia.Consts;
using static DalviVia.Consts.Messages;
using PaymentPlan = DalviVia.Consts.ZalrarenPayment.PaymentPlan;

namespace DalviVia.Utils
{
    public static class ZalrarenPaymentUtil
    {
        public static string ConvertToZalrarenApiPayType(PaymentPlan paymentPlan)
        {
            // TossCard and TossMoney both map to the single Toss pay type, and the
            // card-versus-money difference is carried by the pay method instead. Any plan not
            // listed gives an empty string.
            switch(paymentPlan)
            {
                case PaymentPlan.None:
                    return ZalrarenPaymentApiConsts.PayTypeStr[ZalrarenPaymentApiConsts.PayType.None];
                case PaymentPlan.Zalraren:
                    return ZalrarenPaymentApiConsts.PayTypeStr[ZalrarenPaymentApiConsts.PayType.Zalraren];
                case PaymentPlan.OnSite:
                    return ZalrarenPaymentApiConsts.PayTypeStr[ZalrarenPaymentApiConsts.PayType.OnSite];
                case PaymentPlan.Transfer:
                    return ZalrarenPaymentApiConsts.PayTypeStr[ZalrarenPaymentApiConsts.PayType.Transfer];
                case PaymentPlan.TossCard:
                case PaymentPlan.TossMoney:
                    return ZalrarenPaymentApiConsts.PayTypeStr[ZalrarenPaymentApiConsts.PayType.Toss];
                default:
                    return string.Empty;
            }
        }

        public static string ConverToZalrarenApiPayMethod(PaymentPlan paymentPlan)
        {
            // Only the two Toss plans get a specific method; None, Zalraren, OnSite and Transfer
            // all share the None method entry, and unlisted plans give an empty string.
            switch (paymentPlan)
            {
                case PaymentPlan.None:
                case PaymentPlan.Zalraren:
                case PaymentPlan.OnSite:
                case PaymentPlan.Transfer:
                    return ZalrarenPaymentApiConsts.PayMethodTossStr[ZalrarenPaymentApiConsts.PayMethodToss.None];
                case PaymentPlan.TossCard:
                    return ZalrarenPaymentApiConsts.PayMethodTossStr[ZalrarenPaymentApiConsts.PayMethodToss.TossCard];
                case PaymentPlan.TossMoney:
                    return ZalrarenPaymentApiConsts.PayMethodTossStr[ZalrarenPaymentApiConsts.PayMethodToss.TossMoney];
                default:
                    return string.Empty;
            }
        }

        public static int ConverToVanMode(PaymentPlan paymentPlan)
        {
            // Zalraren, TossCard and TossMoney get their own MobilePay van modes. Every other
            // plan, including OnSite and Transfer, uses the None entry rather than an empty value.
            switch(paymentPlan)
            {
                case PaymentPlan.Zalraren:
                    return MobilePay.MobilePayVanMode[MobilePay.MobilePayType.Zalraren];
                case PaymentPlan.TossCard:
                    return MobilePay.MobilePayVanMode[MobilePay.MobilePayType.ZalrarenTossCard];
                case PaymentPlan.TossMoney:
                    return MobilePay.MobilePayVanMode[MobilePay.MobilePayType.ZalrarenTossMoney];
                default:
                    return MobilePay.MobilePayVanMode[MobilePay.MobilePayType.None];
            }
        }
    }
}
