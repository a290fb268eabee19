namespace DalviVia.Dao.Model
{
    public class ZalrarenReceipt
    {
        /// <summary>
        /// 따복따복 고유키를 가져옵니다.
        /// </summary>
        public string jKey { get; set; }

        /// <summary>
        /// 환자 고유번호를 가져옵니다.
        /// </summary>
        public string cno { get; set; }
        
        /// <summary>
        /// 수납 순번을 가져옵니다.
        /// </summary>
        public int wno { get; set; }

        /// <summary>
        /// 원외 처방에 동의하는지 가져옵니다.
        /// </summary>
        public int ReqPrescriptionForPharmacy { get; set; }
    }
}
