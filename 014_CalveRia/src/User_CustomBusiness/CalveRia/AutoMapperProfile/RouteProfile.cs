/*
 * Declares AutoMapper maps in both directions between the local Route and NorveTix.Model.Route,
 * relying purely on matching member names.
 */
using AutoMapper;
using CalveRia.Model;

namespace CalveRia.AutoMapperProfile
{
    public class RouteProfile : Profile
    {
        public RouteProfile()
        {
            CreateMap<Route, NorveTix.Model.Route>();
            CreateMap<NorveTix.Model.Route, Route>();
        }
    }
}
