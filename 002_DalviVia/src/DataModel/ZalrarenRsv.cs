/*
 * Holds one reservation row keyed by idx. Map fills rKey, cno, userKey and childKey from a
 * ZalrarenReservation and leaves idx and ReqPrescriptionForPharmacy unchanged.
 */
using ZalrarenReservation = DalviVia.Model.ZalrarenReservation.ZalrarenReservation;

namespace DalviVia.Dao.Model
{
    public class ZalrarenRsv
    {
        public int idx { get; set; }
        public string rKey { get; set; }
        public string cno { get; set; }
        public string userKey { get; set; }
        public string childKey { get; set; }
        public int ReqPrescriptionForPharmacy { get; set; }

        public void Map(ZalrarenReservation src)
        {
            this.rKey = src._id;
            this.cno = src.cno;
            this.userKey = src.userId;
            this.childKey = src.familyMemberId;
        }
    }
}
