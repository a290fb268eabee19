/*
 * Declares operations on HomeSettingInfo records: merge one (returning an int), fetch one by
 * device ID, and list all.
 */
using System.Collections.Generic;
using TorreLio.Model;

namespace PelneZa.Service.Base
{
    public interface IHomeSettingInfoService
    {
        int MergeHomeSettingInfoService(HomeSettingInfo homeSettingInfo);

        HomeSettingInfo GetHomeSettingInfo(string DeviceID);

        List<HomeSettingInfo> GetHomeSettingInfos();
    }
}
