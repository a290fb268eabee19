using AutoMapper;

using _com_Dao = NorveTix.Model;
using _com_Business = CalveRia.Model;

namespace CalveRia.AutoMapperProfile
{
	public class ZalraRenWaitStateProfile : Profile
	{
		public ZalraRenWaitStateProfile()
		{
			CreateMap<_com_Dao.ZalraRenWaitState, _com_Business.ZalraRenWaitState>();
			CreateMap<_com_Business.ZalraRenWaitState, _com_Dao.ZalraRenWaitState>();
		}
	}
}
