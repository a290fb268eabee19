/*
 * Wraps an IJinryosilInfoDao resolved from KernelFactory in the constructor, passing merges and
 * the list lookup straight through and returning the DAO's results unchanged.
 */
using PelneZa.DI;
using PelneZa.Service.Base;
using TorreLio.Model;
using TorreLio.Repository;
using System.Collections.Generic;

namespace PelneZa.Service
{
    public class JinryosilInfoService : IJinryosilInfoService
    {
        private readonly IJinryosilInfoDao _jinryosilInfoDao;

        public JinryosilInfoService()
        {
            _jinryosilInfoDao = KernelFactory.GetInstance<IJinryosilInfoDao>();
        }

        public int MergeJinryosilInfoService(JinryosilInfo pcInfo)
        {
            return _jinryosilInfoDao.Merge(pcInfo);
        }

        /// <summary>
        /// Returns the DAO's GetJinryosilInfos result, typed as IEnumerable.
        /// </summary>
        public IEnumerable<JinryosilInfo> GetJinryosilInfo()
        {
            return _jinryosilInfoDao.GetJinryosilInfos();
        }
    }
}
