/*
 * Registers AutoMapper maps that move receipt data between the business model, the DAO model and
 * the EMR Receipt and Chart types, and from the DAO model to a visitor-info model. Receipt status
 * is a name string in the business model and an int in the DAO model, and the two maps convert it
 * through TypeValue.AlromexReceiptStatusTypeNames.
 */
using AutoMapper;
using System;
using System.Linq;
using CalveRia.Model;
using LanmeVia.CommonType;
using LanmeVia.Helper;
using QuadeRo.Zalraren;
using QuadeRo.EMRModel;
using NorveTix.Model;
using LanmeVia.Util;

namespace CalveRia.AutoMapperProfile
{
    /// <summary>
    /// Declares every map in its constructor, so nothing else needs to be called.
    /// </summary>
    public class ZalraRenReceiptProfile : Profile
    {
        /// <summary>
        /// For business to DAO, Status becomes the int key of the first name entry equal to
        /// StatusStr, so a StatusStr matching no name makes First throw InvalidOperationException.
        /// ReceiptType is stored as its int value.
        /// </summary>
        public ZalraRenReceiptProfile()
        {
            // Business Model <-> Dao Model 변경 매핑
            CreateMap<CalveRia.Model.ZalraRenReceipt, NorveTix.Model.ZalraRenReceipt>()
                .ForMember(d => d.Status, o => o.MapFrom(s => (int)TypeValue.AlromexReceiptStatusTypeNames.First(x => x.Value.Equals(s.StatusStr)).Key))
                .ForMember(d => d.ReceiptType, m => m.MapFrom(s => (int)s.ReceiptType));

            // The reverse map turns the int Status into an enum name with EnumUtil, then looks up
            // its display string. Phone comes from FormattedPhoneNumber, not from a raw phone
            // field. In the EMR map below, isNewPatient maps true to 2 and false to 0, and Jstime
            // is createdAt formatted like "14:05:09". Id and ReceiptType are ignored, so they keep
            // the destination's existing values.
            CreateMap<NorveTix.Model.ZalraRenReceipt, CalveRia.Model.ZalraRenReceipt>()
                .ForMember(d => d.StatusStr, o => o.MapFrom(s => TypeValue.AlromexReceiptStatusTypeNames[EnumUtil<AlromexReceiptStatusTypes>.GetEnum(s.Status.ToString())]))
                .ForMember(d => d.Phone, o => o.MapFrom(s => s.FormattedPhoneNumber))
                .ForMember(d => d.ReceiptType, o => o.MapFrom(s => (AlromexZalrarenReceiptTypes)(s.ReceiptType)));

            // EMR Receipt -> Business Model 변경 매핑
            CreateMap<QuadeRo.EMRModel.Receipt, CalveRia.Model.ZalraRenReceipt>()
                .ForMember(d => d.Jkey, o => o.MapFrom(s => s._id))
                .ForMember(d => d.Name, o => o.MapFrom(s => s.userName))
                .ForMember(d => d.Birthday, o => o.MapFrom(s => StringHelper.ToDate(s.birthDate, "99981231")))
                .ForMember(d => d.Gender, o => o.MapFrom(s => s.gender))
                .ForMember(d => d.Phone, o => o.MapFrom(s => string.IsNullOrWhiteSpace(s.userPhone) ? string.Empty : s.userPhone))
                .ForMember(d => d.Memo, o => o.MapFrom(s => StringHelper.ToEmptyString(s.symptomText)))
                .ForMember(d => d.StatusStr, o => o.MapFrom(s => s.state))
                .ForMember(d => d.Wno, o => o.MapFrom(s => Convert.ToInt32(s.id)))
                .ForMember(d => d.Jsdate, o => o.MapFrom(s => s.createdAt))
                .ForMember(d => d.Jstime, o => o.MapFrom(s => s.createdAt.ToString("HH:mm:ss")))
                .ForMember(d => d.Jinryosil, o => o.MapFrom(s => s.key))
                .ForMember(d => d.Jsyear, o => o.MapFrom(s => s.createdAt.Year.ToString()))
                .ForMember(d => d.Waitrank, o => o.MapFrom(s => s.treatWaiting))
                .ForMember(d => d.Isnewpatient, o => o.MapFrom(s => s.newPatient ? 2 : 0))
                .ForMember(d => d.Id, o => o.Ignore())
                .ForMember(d => d.ReceiptType, o => o.Ignore())
                .ForMember(d => d.UserKey, o => o.MapFrom(s => s.userId))
                .ForMember(d => d.ChildKey, o => o.MapFrom(s => s.familyMemberId));

            // Only Cno is configured here, taken from chartNo. The visitor-info map below always
            // sets VisitType to enum value 1 and copies the Req* request flags onto the
            // prescription and receipt fields.
            CreateMap<QuadeRo.EMRModel.Chart, CalveRia.Model.ZalraRenReceipt>()
                .ForMember(d => d.Cno, o => o.MapFrom(s => s.chartNo));

            // Dao Model <-> 비짓인포 모델 변경 매핑
            CreateMap<NorveTix.Model.ZalraRenReceipt, ZalrarenVisitorInfo>()
            .ForMember(d => d.VisitType, o => o.MapFrom(s => (ZalrarenVisitType)1))
            .ForMember(d => d.PaymentPlan, o => o.MapFrom(s => (int)(s.PaymentPlan)))
            .ForMember(d => d.Key, o => o.MapFrom(s => s.Jkey))
            .ForMember(d => d.PrescriptionForPatient, o => o.MapFrom(s => s.ReqPrescriptionForPatient))
            .ForMember(d => d.PrescriptionForPharmacy, o => o.MapFrom(s => s.ReqPrescriptionForPharmacy))
            .ForMember(d => d.TreatmentReceipt, o => o.MapFrom(s => s.ReqMedicalReceipt))
            .ForMember(d => d.TreatmentDetailReceipt, o => o.MapFrom(s => s.ReqDetailedMedicalExpense));
        }
    }
}
