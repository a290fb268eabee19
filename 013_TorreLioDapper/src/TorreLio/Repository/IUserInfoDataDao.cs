using System.Collections.Generic;
using TorreLio.Model;
using TorreLio.Repository.Base;

namespace TorreLio.Repository
{
    public interface IUserInfoDataDao : IDao
    {
        /// <summary>
        /// The implementation shown returns an empty list, not null, when there are no users, and
        /// orders rows by UNAME.
        /// </summary>
        List<UserInfoData> GetAll();
    }
}
