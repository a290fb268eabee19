namespace CalveRia.Model
{
    using System;
    using LanmeVia.CommonType;

    public class CardApproval
    {
        /// <summary>
        /// year
        /// </summary>
        public int Year { get; set; }

        /// <summary>
        /// 접수번호
        /// </summary>
        public int Rno { get; set; }

        /// <summary>
        /// 차트번호
        /// </summary>
        public string Cno { get; set; }

        /// <summary>
        /// 승인카드비용
        /// </summary>
        public int ApCardAmt { get; set; }

        /// <summary>
        /// 승인번호
        /// </summary>
        public string ApAuthNum { get; set; }

        /// <summary>
        /// 할부개월수
        /// </summary>
        public string Allot { get; set; }

        /// <summary>
        /// 승인일자
        /// </summary>
        public DateTime AppDateTime { get; set; }

        /// <summary>
        /// 최초 승인일자
        /// </summary>
        public DateTime OrgAppDateTime { get; set; }

        /// <summary>
        /// 승인/취소여부
        /// <remarks>
        /// false = 취소, true = 승인
        /// </remarks>
        /// </summary>
        public bool IsApproval { get; set; }

        /// <summary>
        /// 승인단말기번호
        /// </summary>
        public string Yoyangnum { get; set; }

        /// <summary>
        /// 카드회사코드
        /// </summary>
        public string CardComp { get; set; }

        /// <summary>
        /// Van Mode
        /// <remarks>
        /// KICC = 0, NICE = 1
        /// </remarks>
        /// </summary>
        public VanTypes VanMode { get; set; }

        /// <summary>
        /// 승인면세 카드비용
        /// </summary>
        public int? ApNonTaxCardAmt { get; set; }

        /// <summary>
        /// 승인과세 카드비용
        /// </summary>
        public int? ApTaxCardAmt { get; set; }
    }
}
