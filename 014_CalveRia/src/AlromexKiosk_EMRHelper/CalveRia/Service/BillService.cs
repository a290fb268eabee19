/*
 * Fetches bills from the injected DAO by hospitoalno, cno, attacedyear and wno, and returns the
 * BNO of the first one.
 */
using System;
using System.Linq;
using CalveRia.Service.Base;
using NorveTix.Repository;

namespace CalveRia.Service
{
    public class BillService : IBillService
    {
        private readonly IBillDao _billDao;

        public BillService()
        {
            _billDao = DI.KernelFactory.GetInstance<IBillDao>();
        }


        public int GetBno(string hospitoalno, string cno, int attacedyear, int wno)
        {
            var bill = _billDao.GetBill(hospitoalno, cno, attacedyear, wno);
            // Only the first record counts; an empty result throws rather than returning a default
            // number.
            var first = bill.FirstOrDefault();
            if (first == null)
                throw new InvalidOperationException($@"[{nameof(GetBno)}]-계산서가 없습니다.");
            return first.BNO;
        }
    }
}
