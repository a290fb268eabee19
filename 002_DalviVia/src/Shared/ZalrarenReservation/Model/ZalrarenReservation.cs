/*
 * Reservation record from the external system. Map renames the DAO's rKey, userKey and childKey to
 * _id, userId and familyMemberId, and copies cno unchanged.
 */
using DalviVia.Dao.Model;

namespace DalviVia.Model.ZalrarenReservation
{
    public class ZalrarenReservation
    {
        public string _id;
        // zalraren의 예약 건과 YSR의 예약건을 매핑하는데 사용되는 zalraren의 고유값
        public string cno;
        public string userId;
        public string familyMemberId;

        public void Map(ZalrarenRsv src)
        {
            this._id = src.rKey;
            this.cno = src.cno;
            this.userId = src.userKey;
            this.familyMemberId = src.childKey;
        }
    }
}
