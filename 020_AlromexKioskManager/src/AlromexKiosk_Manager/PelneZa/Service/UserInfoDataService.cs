/*
 * Returns all UserInfoData rows by calling GetAll on an IUserInfoDataDao that the constructor
 * resolves from KernelFactory.
 */
using System.Collections.Generic;
using PelneZa.DI;
using PelneZa.Service.Base;
using TorreLio.Model;
using TorreLio.Repository;

namespace PelneZa.Service
{
    public class UserInfoDataService : IUserInfoDataService
    {
        private readonly IUserInfoDataDao _userInfoDataDao;

        public UserInfoDataService()
        {
            _userInfoDataDao = KernelFactory.GetInstance<IUserInfoDataDao>();
        }

        /// <summary>
        /// The list comes straight from the DAO, unfiltered.
        /// </summary>
        public List<UserInfoData> GetAll()
        {
            return _userInfoDataDao.GetAll();
        }
    }
}
