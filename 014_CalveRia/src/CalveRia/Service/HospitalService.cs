/*
 * Reads hospital records through the kernel-supplied DAO and turns each NorveTix.Model.HosInfo
 * into a Hospital with a mapper built from HospitalInfoProfile, either for one identifier or for
 * the whole list.
 */
using System.Collections.Generic;
using System.Linq;
using NorveTix.Repository;
using QuadeRo.EMRModel;

using CalveRia.DI;
using CalveRia.Service.Base;
using CalveRia.AutoMapperProfile;

namespace CalveRia.Service
{
    public class HospitalService : IHospitalService
    {
        private readonly IHosInfoDao _hosInfoDao = KernelFactory.GetInstance<IHosInfoDao>();
        private readonly AutoMapper.Mapper hospitalInfoMapper = new AutoMapper.Mapper(new AutoMapper.MapperConfiguration(cfg => cfg.AddProfile<HospitalInfoProfile>()));

        public Hospital Get(string hospitalID)
        {
            NorveTix.Model.HosInfo hosInfo = _hosInfoDao.Get(hospitalID);
            return hospitalInfoMapper.Map<Hospital>(hosInfo);

        }

        public IEnumerable<Hospital> GetAll()
        {
            // The mapping is deferred until the returned sequence is enumerated.
            return _hosInfoDao.GetAll().Select(src => hospitalInfoMapper.Map<Hospital>(src));
        }
    }
}
