/*
 * Forwards home setting merge, delete and lookup calls to an IHomeSettingDao resolved from
 * KernelFactory when the service is constructed. Every method returns the DAO's result as is.
 */
using System.Collections.Generic;
using PelneZa.DI;
using PelneZa.Service.Base;
using TorreLio.Model;
using TorreLio.Repository;

namespace PelneZa.Service
{
    public class HomeSettingService : IHomeSettingService
    {
        private readonly IHomeSettingDao _homeSettingDao;

        public HomeSettingService()
        {
            _homeSettingDao = KernelFactory.GetInstance<IHomeSettingDao>();
        }

        public int MergeHomeSettingService(HomeSetting homeSetting)
        {
            return _homeSettingDao.Merge(homeSetting);
        }

        /// <summary>
        /// Delete receives the whole HomeSetting, so the DAO decides which of its fields identify
        /// the row.
        /// </summary>
        public int DeleteHomeSettingService(HomeSetting homeSetting)
        {
            return _homeSettingDao.Delete(homeSetting);
        }

        public HomeSetting GetHomeSetting(string id)
        {
            return _homeSettingDao.GetHomeSetting(id);
        }

        public List<HomeSetting> GetHomeSettings()
        {
            return _homeSettingDao.GetHomeSettings();
        }
    }
}
