/*
 * Loads and updates Zalraren reservations using two DAOs owned by the service. A lookup maps the
 * first reservation row for a reception id into the model, or returns an empty model. Updating the
 * Zalraren id writes the reservation row first, then builds a ZalrarenKeyToCno record from that
 * same row and inserts it.
 */
using System.Linq;
using DalviVia.Dao;
using DalviVia.Dao.Model;
using DalviVia.Model.ZalrarenReservation;

namespace DalviVia.Service
{
    public class ZalrarenReservationService
    {
        private readonly ZalrarenRsvDao _zalrarenRsvDao;
        private readonly ZalrarenKeyToCnoDao _zalrarenKeyToCnoDao;

        public ZalrarenReservationService()
        {
            _zalrarenRsvDao = new ZalrarenRsvDao();
            _zalrarenKeyToCnoDao = new ZalrarenKeyToCnoDao();
        }

        public ZalrarenReservation GetZalrarenReservation(string receptionId)
        {
            var res = _zalrarenRsvDao.Get(receptionId);
            if (!res.Any()) { return new ZalrarenReservation(); }

            var result = new ZalrarenReservation();
            result.Map(res.First());
            return result;
        }

        public bool UpdateZalrarenId(ZalrarenReservation target)
        {
            var rsv = new ZalrarenRsv();
            rsv.Map(target);
            _zalrarenRsvDao.UpdateZalrarenId(rsv);

            var keyCno = new ZalrarenKeyToCno();
            keyCno.Map(rsv);
            // The return value reflects only the insert, because the update call's outcome is not
            // checked; an exception from either call propagates to the caller.
            return _zalrarenKeyToCnoDao.Insert(keyCno);
        }
    }
}
