/*
 * Reads and merges Setting data through an ISettingDao resolved from KernelFactory. GetSetting
 * takes no key, so the DAO decides which record is returned.
 */
using PelneZa.DI;
using PelneZa.Service.Base;
using TorreLio.Model;
using TorreLio.Repository;

namespace PelneZa.Service
{
    public class SettingService : ISettingService
    {
        private readonly ISettingDao _settingDao;

        public SettingService()
        {
            _settingDao = KernelFactory.GetInstance<ISettingDao>();
        }

        public int MergeSetting(Setting setting)
        {
            return _settingDao.Merge(setting);
        }

        public Setting GetSetting()
        {
            return _settingDao.GetSetting();
        }
    }
}
