/*
 * Forwards home setting info calls to an IHomeSettingInfoDao that the constructor resolves from
 * KernelFactory. Each method returns exactly what the data access object returns, with no checks
 * or conversion of its own.
 */
using System.Collections.Generic;
using PelneZa.DI;
using PelneZa.Service.Base;
using TorreLio.Model;
using TorreLio.Repository;

namespace PelneZa.Service
{
    public class HomeSettingInfoService : IHomeSettingInfoService
    {
        private readonly IHomeSettingInfoDao _homeSettingInfoDao;

        public HomeSettingInfoService()
        {
            _homeSettingInfoDao = KernelFactory.GetInstance<IHomeSettingInfoDao>();
        }

        /// <summary>
        /// Returns the int result of the DAO's Merge unchanged.
        /// </summary>
        public int MergeHomeSettingInfoService(HomeSettingInfo homeSettingInfo)
        {
            return _homeSettingInfoDao.Merge(homeSettingInfo);
        }

        public HomeSettingInfo GetHomeSettingInfo(string DeviceID)
        {
            return _homeSettingInfoDao.GetHomeSettingInfo(DeviceID);
        }

        public List<HomeSettingInfo> GetHomeSettingInfos()
        {
            return _homeSettingInfoDao.GetHomeSettingInfos();
        }
    }
}
