namespace CalveRia.Service
{
    using System.Collections.Generic;
    using System.Linq;
    using LanmeVia.Util;
    using CalveRia.Model;
    using NorveTix.Model;
    using NorveTix.Repository;
    using CalveRia.DI;
    using AutoMapper;
    using CalveRia.AutoMapperProfile;

    using CalveRia.Service.Base;

    public class PcService : IPcService
    {
        private readonly IPcInfoDao _pcInfoDao = KernelFactory.GetInstance<IPcInfoDao>();
        private readonly Mapper pcMapper = new Mapper(new MapperConfiguration(cfg => cfg.AddProfile<PcProfile>()));
        /// <summary>
        /// IP별 사용 PC 정보 리스트를 가져온다.
        /// </summary>
        /// <param name="ip">IP</param>
        /// <returns>IP별 사용 PC 정보 리스트를 리턴</returns>
        public IEnumerable<Pc> GetPcsByIpAddress(string ip)
        {
            return _pcInfoDao.GetPcInfosByIpAddress(ip).Select(src => pcMapper.Map<Pc>(src));
        }

        /// <summary>
        /// 모든 PC 정보 리스트를 가져온다.
        /// </summary>
        /// <returns>모든 PC 정보 리스트를 리턴</returns>
        public IEnumerable<Pc> GetAllPcs()
        {
            return _pcInfoDao.GetAll().Select(src => pcMapper.Map<Pc>(src));
        }

        /// <summary>
        /// 인증된 IP
        /// </summary>
        /// <returns>인증된 IP를 리턴</returns>
        public string GetAuthenticatedIp()
        {
            // A1.내 ip와 pc_info table의 ip와 일치하는지 확인
            var myIp = GlobalUtil.GetAllLocalIPv4s(new[]
            {
                System.Net.NetworkInformation.NetworkInterfaceType.Ethernet,
                System.Net.NetworkInformation.NetworkInterfaceType.Wireless80211,
                System.Net.NetworkInformation.NetworkInterfaceType.GigabitEthernet
            }).FirstOrDefault(x => x != "172.25.123.100" && GetPcsByIpAddress(x).Any());

            return myIp;
        }
    }
}
