/*
 * Defines AutoMapper conversions in both directions between FOption and Option, pairing each
 * Setup-prefixed FOption field with its shorter-named Option counterpart.
 */
using LanmeVia.CommonType;
using NorveTix.Model;
using CalveRia.Model;
using AutoMapper;

namespace CalveRia.AutoMapperProfile
{
    public class OptionProfile : Profile
    {
        public OptionProfile()
        {
            CreateMap<FOption, Option>()
                .ForMember(d => d.Room, o => o.MapFrom(s => s.SetupRoom))
                .ForMember(d=>d.User,o=>o.MapFrom(s=>s.SetupUser))
                .ForMember(d=>d.Sect,o=>o.MapFrom(s=>s.SetupSect))
                .ForMember(d=>d.Value,o=>o.MapFrom(s=>s.SetupValue))
                .ForMember(d=>d.Status,o=>o.MapFrom(s=>ItemStatus.NOCHANGE))
                ;
            // The reverse map names only the four setup fields, and Status gets no explicit source
            // here.
            CreateMap<Option, FOption>()
                .ForMember(d => d.SetupRoom, o => o.MapFrom(s => s.Room))
                .ForMember(d => d.SetupUser, o => o.MapFrom(s => s.User))
                .ForMember(d => d.SetupSect, o => o.MapFrom(s => s.Sect))
                .ForMember(d => d.SetupValue, o => o.MapFrom(s => s.Value))
                ;
        }
    }
}
