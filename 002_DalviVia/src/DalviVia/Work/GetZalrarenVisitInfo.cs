using DalviVia.Consts;
using DalviVia.Dao;
using System.Linq;

namespace DalviVia.Work
{
    public class GetZalrarenVisitInfo
    {
        private int visitType;
        private Dao.Model.ZalrarenRsv rsv;
        private Dao.Model.ZalrarenReceipt rcpt;

        public GetZalrarenVisitInfo(string zalrarenKey)
        {
            SetVisitInfo(zalrarenKey);
        }

        public void SetVisitInfo(string zalrarenKey)
        {
            // 해당 접수 카드가 수납 대기건인지 아닌지 우선 판단함.
            var rcptList = new ZalrarenReceiptDao().Get(zalrarenKey);
            if (rcptList.Any())
            {
                rcpt = rcptList.First();
            }
            else
            {
                var rsvList = new ZalrarenRsvDao().Get(zalrarenKey);
                rsv = rsvList.First();
            }

            visitType = rcpt is null ? 1 : 0;
        }

        /// <summary>
        /// 병원에서 모바일 처방전을 요청한 건인지 여부 반환합니다.
        /// </summary>
        public bool HasMobilePrescriptionForPharmacy()
        {
            // 외래 수납: 처방전 서비스 요청 여부 || 예약: 처방전 서비스 요청 여부
            bool reqForPharmacy = (visitType == 0 ? rcpt.ReqPrescriptionForPharmacy == 2 : rsv.ReqPrescriptionForPharmacy == 2);

            return reqForPharmacy;
        }
    }
}
