/*
 * Registers two-way AutoMapper maps for wait state between the DAO and business models, relying
 * entirely on same-name member matching.
 */
using AutoMapper;

using DaoModel = NorveTix.Model;
using BusinessModel = CalveRia.Model;

namespace CalveRia.AutoMapperProfile
{
	public class ZalraRenWaitStateProfile : Profile
	{
		public ZalraRenWaitStateProfile()
		{
			CreateMap<DaoModel.ZalraRenWaitState, BusinessModel.ZalraRenWaitState>();
			CreateMap<BusinessModel.ZalraRenWaitState, DaoModel.ZalraRenWaitState>();
		}
	}
}
