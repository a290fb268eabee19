/*
 * Converts a NorveTix PcInfo record into the CalveRia Pc model through a single AutoMapper map.
 * Abbreviated source columns are renamed to descriptive destination properties, and the numeric
 * flag columns become booleans, so callers mapping PcInfo to Pc get the renamed, typed shape
 * without copying each field by hand.
 */
using AutoMapper;

namespace CalveRia.AutoMapperProfile
{
    /// <summary>
    /// Deriving from Profile lets an AutoMapper configuration pick up this map once the profile is
    /// added to it.
    /// </summary>
    public class PcProfile : Profile
    {
        /// <summary>
        /// The map is registered in the constructor, so it exists as soon as the configuration
        /// creates the profile; it runs one way only, from PcInfo to Pc.
        /// </summary>
        public PcProfile()
        {
            // Each flag becomes true only when its source equals 1; for example, a Jinryo of 1
            // gives IsConsultationRoom true, while 0 or 2 gives false. Destination members not
            // listed here fall back to AutoMapper's matching by name.
            CreateMap<NorveTix.Model.PcInfo, CalveRia.Model.Pc>()
                .ForMember(d => d.PcID, o => o.MapFrom(s => s.PcID))
                .ForMember(d => d.MachineID, o => o.MapFrom(s => s.MId))
                .ForMember(d => d.SequenceNumber, o => o.MapFrom(s => s.SNo))
                .ForMember(d => d.Ip, o => o.MapFrom(s => s.IpAddr))
                .ForMember(d => d.MainManagerUserID, o => o.MapFrom(s => s.Manage1))
                .ForMember(d => d.SubManagerUserID, o => o.MapFrom(s => s.Manage2))
                .ForMember(d => d.MainManagerUserName, o => o.MapFrom(s => s.Man1Name))
                .ForMember(d => d.SubManagerUserName, o => o.MapFrom(s => s.Man2Name))
                .ForMember(d => d.IsConsultationRoom, o => o.MapFrom(s => s.Jinryo == 1 ? true : false))
                .ForMember(d => d.Subject, o => o.MapFrom(s => s.SubjectType))
                .ForMember(d => d.HospitalID, o => o.MapFrom(s => s.YoyangNum))
                .ForMember(d => d.HospitalName, o => o.MapFrom(s => s.YyName))
                .ForMember(d => d.IsShowReceiptList, o => o.MapFrom(s => s.JubsuShow == 1 ? true : false))
                .ForMember(d => d.IsBaseLibrary, o => o.MapFrom(s => s.BasicData == 1 ? true : false))
                .ForMember(d => d.IsChartOutpatient, o => o.MapFrom(s => s.ChartO == 1 ? true : false))
                .ForMember(d => d.IsReceiptOutpatient, o => o.MapFrom(s => s.ReceiptO == 1 ? true : false))
                .ForMember(d => d.IsChartInpatient, o => o.MapFrom(s => s.ChartI == 1 ? true : false))
                .ForMember(d => d.IsReceiptInpatient, o => o.MapFrom(s => s.ReceiptI == 1 ? true : false))
                .ForMember(d => d.IsInsurance, o => o.MapFrom(s => s.Bhcg == 1 ? true : false))
                .ForMember(d => d.IsPhysicalTherapy, o => o.MapFrom(s => s.Physic == 1 ? true : false))
                .ForMember(d => d.IsRadiation, o => o.MapFrom(s => s.Radiation == 1 ? true : false))
                .ForMember(d => d.IsLaboratory, o => o.MapFrom(s => s.Insur == 1 ? true : false))
                .ForMember(d => d.IsPharmacy, o => o.MapFrom(s => s.MakeDrug == 1 ? true : false))
                .ForMember(d => d.IsGraphics, o => o.MapFrom(s => s.Graphics == 1 ? true : false))
                .ForMember(d => d.IsDbModifyTool, o => o.MapFrom(s => s.ExecCheck == 1 ? true : false))
                .ForMember(d => d.IsEkg, o => o.MapFrom(s => s.Ekg == 1 ? true : false));
        }
    }
}
