/*
 * Home settings access: merge, delete, lookup by kiosk ID, and list all. Merge and Delete return
 * an int.
 */
using System.Collections.Generic;
using TorreLio.Model;
using TorreLio.Repository.Base;

namespace TorreLio.Repository
{
    public interface IHomeSettingDao : IDao
    {
        int Merge(HomeSetting entity);
        int Delete(HomeSetting entity);
        HomeSetting GetHomeSetting(string kioskID);
        List<HomeSetting> GetHomeSettings();
    }
}
