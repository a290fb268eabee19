using System;

namespace NorveTix.Model
{
    public class Patient1
    {
        public string Cno { get; set; } = null!;

        public string? PostNum1 { get; set; }

        public string? Addr1 { get; set; }

        public string? Tel1 { get; set; }

        public string? Tel2 { get; set; }

        public int Add_Valid1 { get; set; }

        public int Add_Valid2 { get; set; }

        public int? Substance { get; set; }

        public int? Blood { get; set; }

        public DateTime? StartDate { get; set; }

        public string? Email { get; set; }

        public int? BDm { get; set; }

        public decimal? DTemp { get; set; }

        public int? ITemp { get; set; }

        public string? STemp { get; set; }

        public int? BTemp { get; set; }

        public string? SMemoRtf { get; set; }

        public int? HSick { get; set; }

        public string? HSickCode { get; set; }

        public DateTime? HSickValid { get; set; }

        public string? WMemo { get; set; }

        public int? TelErr { get; set; }

        public int? Tel2Err { get; set; }

        public int? RecvMsg { get; set; }

        /// <summary>
        /// 불합리 여부 (장애인 : "11%3d","12%3d","13%3d", 수혜자 : "21%3d","22%3d","23%3d", 논 & 도서 : "31%3d", 유공자 : "41%3d,42%3d,43%3d")
        /// </summary>
        public string? DisReg { get; set; }

        /// <summary>
        /// 불합리 상세내용
        /// </summary>
        public string? DisRegData { get; set; }

        public string? YearTax { get; set; }

        public string? IsNewPost { get; set; }

        /// <summary>
        /// 건강보험증 일련번호 : 국민 지역에서 넘어올 경우 본인과 부과구분값
        /// </summary>
        public string? JbPayNum { get; set; }

        public string? SagoNum { get; set; }

        /// <summary>
        /// 기초 지역 번호
        /// </summary>
        public string? BaseAreaNo1 { get; set; }
        
        /// <summary>
        /// 주소 코드
        /// </summary>
        public string? AddrCode1 { get; set; }

        /// <summary>
        /// 0=미응답, 1=응답
        /// </summary>
        public int Chronic { get; set; }
    }
}
