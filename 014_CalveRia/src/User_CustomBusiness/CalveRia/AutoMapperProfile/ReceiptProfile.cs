/*
 * Builds a Receipt from either an Encounter or a Chart with AutoMapper, and each source fills a
 * different set of members. An Encounter supplies the receipt's identity and timing: id, key,
 * createdAt and doctorId. A Chart supplies the patient's name, phone, birth date and gender. Each
 * map lists other destination members with Ignore. Those members keep their default value on a new
 * Receipt, or their current value when mapping onto an existing Receipt.
 */
using AutoMapper;
using CalveRia.Model;
using QuadeRo.EMRModel;

namespace CalveRia.AutoMapperProfile
{
    /// <summary>
    /// The maps declared in the constructor take effect once this profile is added to an AutoMapper
    /// configuration; nothing is mapped before that.
    /// </summary>
    public class ReceiptProfile : Profile
    {
        public ReceiptProfile()
        {
            // Of the members listed here, only id, key, createdAt and doctorId take values from
            // the Encounter; the patient fields are left for the Chart map to fill.
            CreateMap<Encounter, Receipt>()
                .ForMember(d => d._id, o =>
                {
                    o.Ignore();
                })
                .ForMember(d => d.id, o =>
                {
                    // The visit number is converted to its string form because the receipt's id is
                    // text.
                    o.MapFrom(s => s.VisitNumber.ToString());
                })
                .ForMember(d => d.state, o =>
                {
                    o.Ignore();
                })
                .ForMember(d => d.key, o =>
                {
                    // The receipt key comes from the consultation room, not from any Encounter
                    // identifier.
                    o.MapFrom(s => s.ConsultationRoom);
                })
                .ForMember(d => d.title, o =>
                {
                    o.Ignore();
                })
                .ForMember(d => d.userId, o =>
                {
                    o.Ignore();
                })
                .ForMember(d => d.familyMemberId, o =>
                {
                    o.Ignore();
                })
                .ForMember(d => d.userName, o =>
                {
                    o.Ignore();
                })
                .ForMember(d => d.userPhone, o =>
                {
                    o.Ignore();
                })
                .ForMember(d => d.birthDate, o =>
                {
                    o.Ignore();
                })
                .ForMember(d => d.gender, o =>
                {
                    o.Ignore();
                })
                .ForMember(d => d.symptomText, o =>
                {
                    o.Ignore();
                })
                .ForMember(d => d.treatWaiting, o =>
                {
                    o.Ignore();
                })
                .ForMember(d => d.newPatient, o =>
                {
                    o.Ignore();
                })
                .ForMember(d => d.createdAt, o =>
                {
                    // createdAt holds when the consultation took place, not when the Receipt
                    // object was made.
                    o.MapFrom(s => s.ConsultationDateTime);
                })
                .ForMember(d => d.updatedAt, o =>
                {
                    o.Ignore();
                })
                .ForMember(d => d.doctorId, o =>
                {
                    o.MapFrom(s => s.DoctorUserID);
                })
                ;

            // Only the four patient members are given sources in this map. doctorId is not
            // configured, so it falls back to AutoMapper's default name matching against Chart.
            CreateMap<Chart, Receipt>()
                .ForMember(d => d._id, o =>
                {
                    o.Ignore();
                })
                .ForMember(d => d.id, o =>
                {
                    o.Ignore();
                })
                .ForMember(d => d.state, o =>
                {
                    o.Ignore();
                })
                .ForMember(d => d.key, o =>
                {
                    o.Ignore();
                })
                .ForMember(d => d.title, o =>
                {
                    o.Ignore();
                })
                .ForMember(d => d.userId, o =>
                {
                    o.Ignore();
                })
                .ForMember(d => d.familyMemberId, o =>
                {
                    o.Ignore();
                })
                .ForMember(d => d.userName, o =>
                {
                    // The source member names differ from the receipt's, so name and phone need
                    // explicit MapFrom to reach userName and userPhone.
                    o.MapFrom(s => s.name);
                })
                .ForMember(d => d.userPhone, o =>
                {
                    o.MapFrom(s => s.phone);
                })
                .ForMember(d => d.birthDate, o =>
                {
                    // birthDate and gender keep the same name on both sides, but they are still
                    // configured explicitly.
                    o.MapFrom(s => s.birthDate);
                })
                .ForMember(d => d.gender, o =>
                {
                    o.MapFrom(s => s.gender);
                })
                .ForMember(d => d.symptomText, o =>
                {
                    o.Ignore();
                })
                .ForMember(d => d.treatWaiting, o =>
                {
                    o.Ignore();
                })
                .ForMember(d => d.newPatient, o =>
                {
                    o.Ignore();
                })
                .ForMember(d => d.createdAt, o =>
                {
                    o.Ignore();
                })
                .ForMember(d => d.updatedAt, o =>
                {
                    o.Ignore();
                })
                ;
        }
    }
}
