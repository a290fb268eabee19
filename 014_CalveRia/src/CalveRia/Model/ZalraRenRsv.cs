namespace CalveRia.Model
{
    using System;
    using LanmeVia.CommonType;
    using LanmeVia.ZalrarenPaymentType;

    public class ZalraRenRsv
    {
        /// <summary>
        /// 인덱스
        /// </summary>
        public int Idx { get; set; }

        /// <summary>
        /// 예약 키
        /// </summary>
        public string Rkey { get; set; }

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
        /// 차트번호
        /// </summary>
        public string Cno { get; set; }

        /// <summary>
        /// 메모
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 대기번호
        /// </summary>
        public int? Wno { get; set; }

        /// <summary>
        /// 스케쥴번호
        /// </summary>
        public int? Sno { get; set; }

        /// <summary>
        /// 예약일자
        /// </summary>
        public DateTime? Sdate { get; set; }

        /// <summary>
        /// 예약시간
        /// </summary>
        public object Stime { get; set; }

        /// <summary>
        /// 요청시간
        /// </summary>
        public object Requestedtime { get; set; }

        /// <summary>
        /// 예약 상태
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 예약년도
        /// </summary>
        public int? Jsyear { get; set; }

        /// <summary>
        /// 진료실
        /// </summary>
        public string Jinryosil { get; set; }

        /// <summary>
        /// 예약일시
        /// </summary>
        public DateTime Writetime { get; set; }

        /// <summary>
        /// 초진여부
        /// </summary>
        public int? Isnewpatient { get; set; }

        /// <summary>
        /// 대기순번
        /// </summary>
        public int? Waitrank { get; set; }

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

        /// <summary>
        /// 예약의 유형
        /// </summary>
        public AlromexZalrarenReceiptTypes RsvType { get; set; }

        /// <summary>
        /// 예약의 발급 경로
        /// </summary>
        public RsvSourceTypes Source { get; set; }
    }
}
