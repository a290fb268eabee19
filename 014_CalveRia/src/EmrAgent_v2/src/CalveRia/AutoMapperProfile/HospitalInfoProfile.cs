/*
 * Defines an AutoMapper profile that turns a HosInfo record into a Hospital, pairing each
 * differently named source field with its Hospital counterpart.
 */
using NorveTix.Model;
using AutoMapper;
using QuadeRo.EMRModel;
using LanmeVia.Constant;

namespace CalveRia.AutoMapperProfile
{
    public class HospitalInfoProfile:Profile
    {
        public HospitalInfoProfile()
        {
            CreateMap<HosInfo, Hospital>()
                .ForMember(d => d.Ynum, o=>o.MapFrom(s=>s.YoyangNum))
                .ForMember(d=>d.Name,o=>o.MapFrom(s=>s.HName))
                .ForMember(d=>d.Phone,o=>o.MapFrom(s=>s.TelNo))
                .ForMember(d=>d.Address,o=>o.MapFrom(s=>s.Address))
                .ForMember(d=>d.Representative,o=>o.MapFrom(s=>s.DpName))
                .ForMember(d => d.CorpRegNumber, o => o.MapFrom(s => s.SujNum))
                .ForMember(d => d.EmrProvider, o => o.MapFrom(s => Constants.Literals.ProviderName))
                ;
        }
    }
}
