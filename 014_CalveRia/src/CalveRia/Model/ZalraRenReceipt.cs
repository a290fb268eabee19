namespace CalveRia.Model
{
    using System;
    using LanmeVia.CommonType;
    using LanmeVia.ZalrarenPaymentType;

    public class ZalraRenReceipt
    {
        /// <summary>
        /// 인덱스
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 예약 Key
        /// </summary>
        public string Jkey { get; set; }

        /// <summary>
        /// 이름
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 생년월일
        /// </summary>
        public DateTime Birthday { get; set; }

        /// <summary>
        /// 성별
        /// </summary>
        public string Gender { get; set; }

        /// <summary>
        /// 전화번호
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 메모
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 상태
        /// </summary>
        public string StatusStr { get; set; }

        /// <summary>
        /// 차트번호
        /// </summary>
        public string Cno { get; set; }

        /// <summary>
        /// 대기번호
        /// </summary>
        public int? Wno { get; set; }

        /// <summary>
        /// 접수일자
        /// </summary>
        public DateTime? Jsdate { get; set; }

        /// <summary>
        /// 접수시간
        /// </summary>
        public object Jstime { get; set; }

        /// <summary>
        /// 예약일시
        /// </summary>
        public DateTime Writetime { get; set; }

        /// <summary>
        /// 진료실
        /// </summary>
        public string Jinryosil { get; set; }

        /// <summary>
        /// 연도
        /// </summary>
        public string Jsyear { get; set; }

        /// <summary>
        /// 대기순번
        /// </summary>
        public int? Waitrank { get; set; }

        /// <summary>
        /// 초진여부
        /// </summary>
        public int Isnewpatient { get; set; }

        /// <summary>
        /// 예약 상태 타입
        /// </summary>
        public AlromexZalrarenReceiptTypes ReceiptType { get; set; }

        /// <summary>
        /// 회원 식별 UUID
        /// </summary>
        public string UserKey { get; set; }

        /// <summary>
        /// 예약자 식별 UUID //T_RSV.KEY
        /// </summary>
        public string ChildKey { get; set; }

        /// <summary>
        /// 지불방식
        /// </summary>
        public EnumPaymentPlan PaymentPlan { get; set; }
    }
}
