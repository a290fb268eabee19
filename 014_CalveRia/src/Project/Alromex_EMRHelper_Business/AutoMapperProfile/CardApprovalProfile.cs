/*
 * Registers AutoMapper maps that move card-payment records between the local CardApp row, the
 * Model.CardApproval working model, the EMR Fee and MobileFee payloads, and the CardPayment and
 * ZalrarenPaymentApproval types. Mobile payments go from MobileFee to ZalrarenPaymentApproval, and
 * then either to CardPayment or down to CardApproval. EMR fees map to CardApproval or CardPayment,
 * and CardApproval maps back to Fee and to and from CardApp. Members not named in a ForMember call
 * are left to AutoMapper's own name matching. The profile keeps no state, and its maps exist only
 * once a mapper configuration has added the profile.
 */
using AutoMapper;
using System;
using LanmeVia.CommonType;
using LanmeVia.Constant;
using LanmeVia.ZalrarenPaymentType;
using LanmeVia.Helper;
using LanmeVia.Util;
using NorveTix.Model;
using EMRModel = QuadeRo.EMRModel;

namespace CalveRia.AutoMapperProfile
{
    /// <summary>
    /// AutoMapper profile whose constructor is the only place the maps are declared; adding or
    /// renaming a property on any of these types changes what convention matching fills in.
    /// </summary>
    public class CardApprovalProfile : Profile
    {
        /// <summary>
        /// Each CreateMap is one-directional, so a round trip needs both maps, and the paired maps
        /// below must be kept in step by hand.
        /// </summary>
        public CardApprovalProfile()
        {
            // IsApproval becomes true only for 1, and every other number reads as not approved. A
            // null VanMode becomes VanTypes.Unable; any other value is cast to the enum unchecked.
            // Each date is rebuilt as text, the short date plus a space plus the helper's time
            // value, and parsed again by Convert.ToDateTime. ToShortDateString and that parse both
            // use the current culture, so they agree on the date format.
            CreateMap<CardApp, Model.CardApproval>()
                .ForMember(d => d.IsApproval, o => o.MapFrom(s => s.IsApproval == 1 ? true : false))
                .ForMember(d => d.VanMode, o => o.MapFrom(s => s.VanMode != null ? (VanTypes)s.VanMode : VanTypes.Unable))
                .ForMember(d => d.AppDateTime, o => o.MapFrom(s => Convert.ToDateTime(s.AppDate.ToShortDateString() + " " + ObjectHelper.GetTimeSpanFromObj(s.AppTime))))
                .ForMember(d => d.OrgAppDateTime, o => o.MapFrom(s => Convert.ToDateTime(s.OrgAppDate.ToShortDateString() + " " + ObjectHelper.GetTimeSpanFromObj(s.OrgAppTime))));

            // Reverses the map above. The time is written as 24-hour "HH:mm:ss", so 14:05:30.750
            // is stored as "14:05:30", and fractions of a second do not survive a round trip
            // through CardApp.
            CreateMap<Model.CardApproval, CardApp>()
                .ForMember(d => d.IsApproval, o => o.MapFrom(s => s.IsApproval ? 1 : 0))
                .ForMember(d => d.VanMode, o => o.MapFrom(s => (int)s.VanMode))
                .ForMember(d => d.AppDate, o => o.MapFrom(s => s.AppDateTime.Date))
                .ForMember(d => d.AppTime, o => o.MapFrom(s => s.AppDateTime.ToString("HH:mm:ss")))
                .ForMember(d => d.OrgAppDate, o => o.MapFrom(s => s.OrgAppDateTime.Date))
                .ForMember(d => d.OrgAppTime, o => o.MapFrom(s => s.OrgAppDateTime.ToString("HH:mm:ss")));

            // paymentKey is the Rno number as text. Only one of paymentTime and paymentCancelTime
            // carries AppDateTime, picked by IsApproval; the other gets DateTime.MinValue. Allot
            // "00" gives 0 and any other text is parsed, so "03" gives 3. paymentState is set to
            // the Approval or Refund literal from the same flag.
            CreateMap<Model.CardApproval, EMRModel.Fee>()
                .ForMember(d => d.paymentKey, o => o.MapFrom(s => s.Rno.ToString()))
                .ForMember(d => d.totalAmount, o => o.MapFrom(s => s.ApCardAmt))
                .ForMember(d => d.authorizationNumber, o => o.MapFrom(s => s.ApAuthNum))
                .ForMember(d => d.paymentTime, o => o.MapFrom(s => s.IsApproval ? s.AppDateTime : DateTime.MinValue))
                .ForMember(d => d.paymentCancelTime, o => o.MapFrom(s => s.IsApproval ? DateTime.MinValue : s.AppDateTime))
                .ForMember(d => d.installmentPlan, o => o.MapFrom(s => s.Allot.Equals("00") ? 0 : Convert.ToInt32(s.Allot)))
                .ForMember(d => d.cardType, o => o.MapFrom(s => s.CardComp))
                .ForMember(d => d.paymentState, o => o.MapFrom(s => s.IsApproval ? Constants.Literals.PaymentState.Approval : Constants.Literals.PaymentState.Refund))
                .ForMember(d => d.yNum, o => o.MapFrom(s => s.Yoyangnum));

            // Any paymentState other than the Approval literal is handled as a cancellation, so
            // Year and AppDateTime come from paymentCancelTime. Allot is "00" for 0, but other
            // plans are not zero-padded: 3 becomes "3", not "03". The card amount comes from
            // TotalPayment.TotalAmount, not from the totalAmount that the map above writes. A
            // missing taxable or non-taxable bill leaves its amount null instead of 0.
            CreateMap<EMRModel.Fee, Model.CardApproval>()
                .ForMember(d => d.Year, o => o.MapFrom(s => s.paymentState == Constants.Literals.PaymentState.Approval ? s.paymentTime.Year : s.paymentCancelTime.Year))
                .ForMember(d => d.Cno, o => o.MapFrom(s => s.chart.chartNo))
                .ForMember(d => d.ApCardAmt, o => o.MapFrom(s => s.TotalPayment.TotalAmount))
                .ForMember(d => d.ApAuthNum, o => o.MapFrom(s => s.authorizationNumber))
                .ForMember(d => d.AppDateTime, o => o.MapFrom(s => s.paymentState == Constants.Literals.PaymentState.Approval ? s.paymentTime : s.paymentCancelTime))
                .ForMember(d => d.Allot, o => o.MapFrom(s => s.installmentPlan.Equals(0) ? "00" : s.installmentPlan.ToString()))
                .ForMember(d => d.CardComp, o => o.MapFrom(s => s.cardType))
                .ForMember(d => d.IsApproval, o => o.MapFrom(s => s.paymentState == Constants.Literals.PaymentState.Approval ? true : false))
                .ForMember(d => d.Yoyangnum, o => o.MapFrom(s => s.yNum))
                .ForMember(d => d.ApNonTaxCardAmt, o => o.MapFrom(s => s.NonTaxableMedicalBill == null ? (int?)null : s.NonTaxableMedicalBill.TotalAmount))
                .ForMember(d => d.ApTaxCardAmt, o => o.MapFrom(s => s.TaxableMedicalBill == null ? (int?)null : s.TaxableMedicalBill.TotalAmount));

            // The whole ChargeAmount is recorded as both the total and the tax-free amount, and
            // the taxable amount is fixed at 0. Approval and refund dates stay null when absent.
            // Otherwise they are parsed and passed through ToLocalTime, which treats a parsed
            // value with no zone as UTC and shifts it. Patient class, VAN mode and the null Admno,
            // BNO and RNO are constants. AttachedYear is the operating date's year at the time of
            // mapping, not the payment's year. An empty receipt id gives a null Wno, and other ids
            // are parsed as int.
            CreateMap<EMRModel.MobileFee, Model.ZalrarenPaymentApproval>()
                .ForMember(d => d.CardNumber, o => o.MapFrom(s => s.CardNumber))
                .ForMember(d => d.CardCompanyName, o => o.MapFrom(s => s.CardCompanyName))
                .ForMember(d => d.TotalAmount, o => o.MapFrom(s => s.ChargeAmount))
                .ForMember(d => d.SupplyAmount, o => o.MapFrom(s => s.SupplyAmount))
                .ForMember(d => d.Tax, o => o.MapFrom(s => s.Tax))
                .ForMember(d => d.TaxfreeAmount, o => o.MapFrom(s => s.ChargeAmount))
                .ForMember(d => d.TaxableAmount, o => o.MapFrom(s => 0))
                .ForMember(d => d.InstallmentMonth, o => o.MapFrom(s => s.InstallmentPlan))
                .ForMember(d => d.ApprovalNo, o => o.MapFrom(s => s.ApprovalNumber))
                .ForMember(d => d.ApprovalDatetime, o => o.MapFrom(s => s.ApprovalDate != null ? Convert.ToDateTime(s.ApprovalDate).ToLocalTime() : (DateTime?)null))
                .ForMember(d => d.CancelNo, o => o.MapFrom(s => s.RefundApprovalNumber))
                .ForMember(d => d.CancelDatetime, o => o.MapFrom(s => s.RefundApprovalDate != null ? Convert.ToDateTime(s.RefundApprovalDate).ToLocalTime() : (DateTime?)null))
                .ForMember(d => d.Status, o => o.MapFrom(s => s.TransactionStatus))
                .ForMember(d => d.ChartNo, o => o.MapFrom(s => s.chart.chartNo))
                .ForMember(d => d.AdmOpd, o => o.MapFrom(s => PatientClasses.OutPatient))
                .ForMember(d => d.AttachedYear, o => o.MapFrom(s => GlobalUtil.GetOperatingDatetime().Year))
                .ForMember(d => d.Wno, o => o.MapFrom(s => string.IsNullOrEmpty(s.receipt.id) ? (int?)null : Convert.ToInt32(s.receipt.id)))
                .ForMember(d => d.Admno, o => o.MapFrom(s => (int?)null))
                .ForMember(d => d.BNO, o => o.MapFrom(s => (System.Numerics.BigInteger?)null))
                .ForMember(d => d.RNO, o => o.MapFrom(s => (int?)null))
                .ForMember(d => d.VanMode, o => o.MapFrom(s => VanTypes.ksnet))
                .ForMember(d => d.HospitalNo, o => o.MapFrom(s => s.yNum))
                .ForMember(d => d.ResponseMsg, o => o.MapFrom(s => s.Message));

            // Copies field for field. The only renamed pairs are DDTransactionId to PaymentId and
            // ChartNo to CNO.
            CreateMap<Model.ZalrarenPaymentApproval, CardPayment>()
                .ForMember(d => d.PaymentId, o => o.MapFrom(s => s.DDTransactionId))
                .ForMember(d => d.CardNumber, o => o.MapFrom(s => s.CardNumber))
                .ForMember(d => d.CardCompanyName, o => o.MapFrom(s => s.CardCompanyName))
                .ForMember(d => d.TotalAmount, o => o.MapFrom(s => s.TotalAmount))
                .ForMember(d => d.SupplyAmount, o => o.MapFrom(s => s.SupplyAmount))
                .ForMember(d => d.Tax, o => o.MapFrom(s => s.Tax))
                .ForMember(d => d.TaxfreeAmount, o => o.MapFrom(s => s.TaxfreeAmount))
                .ForMember(d => d.TaxableAmount, o => o.MapFrom(s => s.TaxableAmount))
                .ForMember(d => d.InstallmentMonth, o => o.MapFrom(s => s.InstallmentMonth))
                .ForMember(d => d.ApprovalNo, o => o.MapFrom(s => s.ApprovalNo))
                .ForMember(d => d.ApprovalDatetime, o => o.MapFrom(s => s.ApprovalDatetime))
                .ForMember(d => d.CancelNo, o => o.MapFrom(s => s.CancelNo))
                .ForMember(d => d.CancelDatetime, o => o.MapFrom(s => s.CancelDatetime))
                .ForMember(d => d.Status, o => o.MapFrom(s => s.Status))
                .ForMember(d => d.CNO, o => o.MapFrom(s => s.ChartNo))
                .ForMember(d => d.AdmOpd, o => o.MapFrom(s => s.AdmOpd))
                .ForMember(d => d.AttachedYear, o => o.MapFrom(s => s.AttachedYear))
                .ForMember(d => d.Wno, o => o.MapFrom(s => s.Wno))
                .ForMember(d => d.Admno, o => o.MapFrom(s => s.Admno))
                .ForMember(d => d.BNO, o => o.MapFrom(s => s.BNO))
                .ForMember(d => d.RNO, o => o.MapFrom(s => s.RNO))
                .ForMember(d => d.VanMode, o => o.MapFrom(s => s.VanMode))
                .ForMember(d => d.HospitalNo, o => o.MapFrom(s => s.HospitalNo))
                .ForMember(d => d.ResponseMsg, o => o.MapFrom(s => s.ResponseMsg));

            // Mirror of the map above, so a change to one side's field list has to be repeated
            // here to keep the round trip lossless.
            CreateMap<CardPayment, Model.ZalrarenPaymentApproval>()
                .ForMember(d => d.DDTransactionId, o => o.MapFrom(s => s.PaymentId))
                .ForMember(d => d.CardNumber, o => o.MapFrom(s => s.CardNumber))
                .ForMember(d => d.CardCompanyName, o => o.MapFrom(s => s.CardCompanyName))
                .ForMember(d => d.TotalAmount, o => o.MapFrom(s => s.TotalAmount))
                .ForMember(d => d.SupplyAmount, o => o.MapFrom(s => s.SupplyAmount))
                .ForMember(d => d.Tax, o => o.MapFrom(s => s.Tax))
                .ForMember(d => d.TaxfreeAmount, o => o.MapFrom(s => s.TaxfreeAmount))
                .ForMember(d => d.TaxableAmount, o => o.MapFrom(s => s.TaxableAmount))
                .ForMember(d => d.InstallmentMonth, o => o.MapFrom(s => s.InstallmentMonth))
                .ForMember(d => d.ApprovalNo, o => o.MapFrom(s => s.ApprovalNo))
                .ForMember(d => d.ApprovalDatetime, o => o.MapFrom(s => s.ApprovalDatetime))
                .ForMember(d => d.CancelNo, o => o.MapFrom(s => s.CancelNo))
                .ForMember(d => d.CancelDatetime, o => o.MapFrom(s => s.CancelDatetime))
                .ForMember(d => d.Status, o => o.MapFrom(s => s.Status))
                .ForMember(d => d.ChartNo, o => o.MapFrom(s => s.CNO))
                .ForMember(d => d.AdmOpd, o => o.MapFrom(s => s.AdmOpd))
                .ForMember(d => d.AttachedYear, o => o.MapFrom(s => s.AttachedYear))
                .ForMember(d => d.Wno, o => o.MapFrom(s => s.Wno))
                .ForMember(d => d.Admno, o => o.MapFrom(s => s.Admno))
                .ForMember(d => d.BNO, o => o.MapFrom(s => s.BNO))
                .ForMember(d => d.RNO, o => o.MapFrom(s => s.RNO))
                .ForMember(d => d.VanMode, o => o.MapFrom(s => s.VanMode))
                .ForMember(d => d.HospitalNo, o => o.MapFrom(s => s.HospitalNo))
                .ForMember(d => d.ResponseMsg, o => o.MapFrom(s => s.ResponseMsg));

            // The approval number and date come from AppNoByStatus and AppDateTimeByStatus, so
            // their choice follows those properties, not this map. Installment months use the same
            // "00"-for-zero rule as the Fee map. Tax-free and taxable amounts fill the non-taxable
            // and taxable card amounts.
            CreateMap<Model.ZalrarenPaymentApproval, Model.CardApproval>()
                .ForMember(d => d.Year, o => o.MapFrom(s => s.AttachedYear))
                .ForMember(d => d.Rno, o => o.MapFrom(s => s.RNO))
                .ForMember(d => d.Cno, o => o.MapFrom(s => s.ChartNo))
                .ForMember(d => d.ApCardAmt, o => o.MapFrom(s => s.TotalAmount))
                .ForMember(d => d.ApAuthNum, o => o.MapFrom(s => s.AppNoByStatus))
                .ForMember(d => d.Allot, o => o.MapFrom(s => s.InstallmentMonth.Equals(0) ? "00" : s.InstallmentMonth.ToString()))
                .ForMember(d => d.AppDateTime, o => o.MapFrom(s => s.AppDateTimeByStatus))
                .ForMember(d => d.IsApproval, o => o.MapFrom(s => s.IsApproval))
                .ForMember(d => d.Yoyangnum, o => o.MapFrom(s => s.HospitalNo))
                .ForMember(d => d.CardComp, o => o.MapFrom(s => s.CardCompanyName))
                .ForMember(d => d.VanMode, o => o.MapFrom(s => s.VanMode))
                .ForMember(d => d.ApNonTaxCardAmt, o => o.MapFrom(s => s.TaxfreeAmount))
                .ForMember(d => d.ApTaxCardAmt, o => o.MapFrom(s => s.TaxableAmount));

            // PaymentId starts as an empty string. The authorization number fills ApprovalNo in
            // every case, and CancelNo only for the Refund literal. Status is ApprovalComplete for
            // the Approval literal and CancelComplete for any other state. Both timestamps are
            // copied unchanged, so for a Fee built by the CardApproval-to-Fee map, the side that
            // does not apply holds DateTime.MinValue. AttachedYear is taken from the operating
            // date at mapping time.
            CreateMap<EMRModel.Fee, CardPayment>()
                .ForMember(d => d.PaymentId, o => o.MapFrom(s => string.Empty))
                .ForMember(d => d.CardNumber, o => o.MapFrom(s => s.cardNumber))
                .ForMember(d => d.CardCompanyName, o => o.MapFrom(s => s.cardType))
                .ForMember(d => d.InstallmentMonth, o => o.MapFrom(s => s.installmentPlan))
                .ForMember(d => d.ApprovalNo, o => o.MapFrom(s => s.authorizationNumber))
                .ForMember(d => d.AdmOpd, o => o.MapFrom(s => PatientClasses.OutPatient))
                .ForMember(d => d.AttachedYear, o => o.MapFrom(s => GlobalUtil.GetOperatingDatetime().Year))
                .ForMember(d => d.ApprovalDatetime, o => o.MapFrom(s => s.paymentTime))
                .ForMember(d => d.CancelNo, o => o.MapFrom(s => s.paymentState == Constants.Literals.PaymentState.Refund ? s.authorizationNumber : string.Empty))
                .ForMember(d => d.CancelDatetime, o => o.MapFrom(s => s.paymentCancelTime))
                .ForMember(d => d.Status, o => o.MapFrom(s => s.paymentState == Constants.Literals.PaymentState.Approval ? EnumTransactionStatus.ApprovalComplete : EnumTransactionStatus.CancelComplete))
                .ForMember(d => d.HospitalNo, o => o.MapFrom(s => s.yNum));

            // Same rules as the ZalrarenPaymentApproval-to-CardApproval map, except that no
            // tax-split amounts are set here. ApNonTaxCardAmt and ApTaxCardAmt are left to name
            // matching.
            CreateMap<CardPayment, Model.CardApproval>()
                .ForMember(d => d.Year, o => o.MapFrom(s => s.AttachedYear))
                .ForMember(d => d.Rno, o => o.MapFrom(s => s.RNO))
                .ForMember(d => d.Cno, o => o.MapFrom(s => s.CNO))
                .ForMember(d => d.ApCardAmt, o => o.MapFrom(s => s.TotalAmount))
                .ForMember(d => d.ApAuthNum, o => o.MapFrom(s => s.AppNoByStatus))
                .ForMember(d => d.Allot, o => o.MapFrom(s => s.InstallmentMonth.Equals(0) ? "00" : s.InstallmentMonth.ToString()))
                .ForMember(d => d.AppDateTime, o => o.MapFrom(s => s.AppDateTimeByStatus))
                .ForMember(d => d.IsApproval, o => o.MapFrom(s => s.IsApproval))
                .ForMember(d => d.Yoyangnum, o => o.MapFrom(s => s.HospitalNo))
                .ForMember(d => d.CardComp, o => o.MapFrom(s => s.CardCompanyName))
                .ForMember(d => d.VanMode, o => o.MapFrom(s => s.VanMode));
        }
    }
}
