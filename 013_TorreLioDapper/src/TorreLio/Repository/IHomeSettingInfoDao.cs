/*
 * Home setting info access: merge, lookup by device ID, and list all. It has no delete.
 */
using System.Collections.Generic;
using TorreLio.Model;
using TorreLio.Repository.Base;

namespace TorreLio.Repository
{
    public interface IHomeSettingInfoDao : IDao
    {
        int Merge(HomeSettingInfo entity);
        HomeSettingInfo GetHomeSettingInfo(string DeviceID);
        List<HomeSettingInfo> GetHomeSettingInfos();
    }
}
