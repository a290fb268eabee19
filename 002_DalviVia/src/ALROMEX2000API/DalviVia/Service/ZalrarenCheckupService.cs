/*
 * Reads and writes ZalrarenCheckup records through a ZalrarenCheckupDao owned by the service. A
 * read maps the first DAO row into a Service.Model object. The two updates go the other way: they
 * map the service model into a Dao.Model object, hand it to the DAO, and report any failure as
 * false instead of throwing.
 */
using System;
using System.Linq;
using DalviVia.Dao;
using DalviVia.Dao.Model;
using DalviVia.Service.Model;

namespace DalviVia.Service
{
    public class ZalrarenCheckupService
    {
        private readonly ZalrarenCheckupDao _zalrarenCheckupDao;

        public ZalrarenCheckupService()
        {
            _zalrarenCheckupDao = new ZalrarenCheckupDao();
        }

        public Service.Model.ZalrarenCheckup GetZalrarenCheckup(string recptionId)
        {
            // ToList materializes the rows once, so the Any and First calls below don't enumerate
            // the DAO result twice.
            var info = _zalrarenCheckupDao.Get(recptionId).ToList();
            var result = new Service.Model.ZalrarenCheckup();

            // With no matching row the caller still gets a default-constructed model, so this
            // method never returns null.
            if (!info.Any()) { return result; }
            result.Map(info.First());
            return result;
        }

        public bool UpdateformOfResultNotification(Service.Model.ZalrarenCheckup src)
        {
            try
            {
                var dst = new Dao.Model.ZalrarenCheckup();
                dst.Map(src);
                _zalrarenCheckupDao.UpdateFormOfResultNotification(dst);
                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 결과 발송 정보를 ZalrarenCHeckup 테이블에 저장한다.
        /// </summary>
        public bool UpdateSendResult(Service.Model.ZalrarenCheckup src)
        {
            try
            {
                var dst = new Dao.Model.ZalrarenCheckup();
                dst.Map(src);
                _zalrarenCheckupDao.UpdateSendResult(dst);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
