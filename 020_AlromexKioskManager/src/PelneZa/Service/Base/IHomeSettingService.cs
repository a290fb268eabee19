/*
 * Declares delete, merge, lookup by id and listing for HomeSetting records; delete and merge each
 * return an int.
 */
using System.Collections.Generic;
using TorreLio.Model;

namespace PelneZa.Service.Base
{
    public interface IHomeSettingService
    {
        int DeleteHomeSettingService(HomeSetting homeSetting);

        int MergeHomeSettingService(HomeSetting homeSetting);

        HomeSetting GetHomeSetting(string id);

        List<HomeSetting> GetHomeSettings();


    }
}
