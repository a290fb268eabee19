using System;

namespace DalviVia.Dao.Model
{
    /// <summary>
    /// 카드결제 모델입니다.
    /// </summary>
    public class CardPayment
    {
        /// <summary>
        /// Id를 가져옵니다.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// 요청 Id를 가져옵니다.
        /// </summary>
        public string RequestId { get; set; } = string.Empty;

        /// <summary>
        /// 결제건 Id를 가져옵니다.
        /// </summary>
        public string PaymentId { get; set; } = string.Empty;

        /// <summary>
        /// 합법 거래 가맹점 알림 카드 번호를 가져옵니다.
        /// </summary>
        public string CardNumber { get; set; } = string.Empty;

        /// <summary>
        /// 합법 거래 카드사명(발급사)을 가져옵니다.
        /// </summary>
        public string CardCompanyName { get; set; } = string.Empty;

        /// <summary>
        /// 합법 거래 가맹점 알림 총 금액을 가져옵니다.
        /// </summary>
        public int TotalAmount { get; set; }

        /// <summary>
        /// 합법 거래 가맹점 알림 공급가액을 가져옵니다.
        /// </summary>
        public int SupplyAmount { get; set; }

        /// <summary>
        /// 합법 거래 가맹점 알림 부가가치세을 가져옵니다.
        /// </summary>
        public int Tax { get; set; }

        /// <summary>
        /// 합법 거래 가맹점 알림 면세금액을 가져옵니다.
        /// </summary>
        public int TaxfreeAmount { get; set; }

        /// <summary>
        /// 합법 거래 가맹점 알림 과세금액을 가져옵니다.
        /// </summary>
        public int TaxableAmount { get; set; }

        /// <summary>
        /// 합법 거래 가맹점 알림 할부월을 가져옵니다.
        /// </summary>
        public int InstallmentMonth { get; set; }

        /// <summary>
        /// 합법 거래 가맹점 알림 승인번호을 가져옵니다.
        /// </summary>
        public string ApprovalNo { get; set; } = string.Empty;

        /// <summary>
        /// 합법 거래 가맹점 알림 승인일시를 가져옵니다.
        /// </summary>
        public DateTime? ApprovalDatetime { get; set; }

        /// <summary>
        /// 합법 거래 가맹점 알림 취소번호를 가져옵니다.
        /// </summary>
        public string CancelNo { get; set; } = string.Empty;

        /// <summary>
        /// 합법 거래 가맹점 알림 취소일시를 가져옵니다.
        /// </summary>
        public DateTime? CancelDatetime { get; set; }

        /// <summary>
        /// 합법 거래 가맹점 알림 상태를 가져옵니다.
        /// </summary> 
        public int Status { get; set; }

        /// <summary>
        /// 연계 고유번호를 가져옵니다.
        /// </summary>
        public string CNO { get; set; } = string.Empty;

        /// <summary>
        /// 외래 구분(입원:2, 외래:1)를 가져옵니다.
        /// </summary>
        public int AdmOpd { get; set; } = 1;

        /// <summary>
        /// 부착연도를 가져옵니다.
        /// </summary>
        public int AttachedYear { get; set; }

        /// <summary>
        /// 순번 (외래)을 가져옵니다.
        /// </summary>
        public int? Wno { get; set; }

        /// <summary>
        /// Adm순번 (입원)을 가져옵니다.
        /// </summary>
        public int? Admno { get; set; }

        /// <summary>
        /// 청구번호 (입원)을 가져옵니다.
        /// </summary>
        public long? BNO { get; set; }

        /// <summary>
        /// 세부청구유형번호 (입원)을 가져옵니다.
        /// </summary>
        public int? RNO { get; set; }

        /// <summary>
        /// 따복따복 Van Mode를 가져옵니다.
        /// </summary>
        public int VanMode { get; set; }

        /// <summary>
        /// 병원 코드를 가져옵니다.
        /// </summary>
        public string HospitalNo { get; set; } = string.Empty;

        /// <summary>
        /// 비고를 가져옵니다.
        /// </summary>
        public string ResponseMsg { get; set; } = string.Empty;

        /// <summary>
        /// 수정 일시를 가져옵니다.
        /// </summary>
        public DateTime? UpdateDatetime { get; set; }
    }
}
