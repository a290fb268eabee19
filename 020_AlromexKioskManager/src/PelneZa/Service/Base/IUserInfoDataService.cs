/*
 * Declares one parameterless operation that returns a list of UserInfoData records.
 */
using System.Collections.Generic;
using TorreLio.Model;

namespace PelneZa.Service.Base
{
    public interface IUserInfoDataService
    {
        List<UserInfoData> GetAll();
    }
}
