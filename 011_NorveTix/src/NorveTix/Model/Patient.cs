using System;

namespace NorveTix.Model
{
    /// <summary>
    /// 환자
    /// </summary>
    public class Patient
    {
        /// <summary>
        /// 환자 번호 : PK
        /// </summary>
        public string Cno { get; set; } = null!;

        /// <summary>
        /// 환자 명
        /// </summary>
        public string Name { get; set; } = null!;

        /// <summary>
        /// 환자 성별
        /// </summary>
        public string Gender { get; set; } 

        /// <summary>
        /// 생년월일 : BirthYear + BirthMonth + BirthDay
        /// </summary>
        public DateTime Birthday { get; set; }

        /// <summary>
        /// 주민 등록 번호 : "%02d%02d%02d-%d"
        /// </summary>
        public string? Pregi { get; set; }

        public string? PostNum { get; set; }

        public string? Address { get; set; }

        public string? Tel { get; set; }

        public string? PMemo { get; set; }

        public string? SMemo { get; set; }

        public int FamilyID { get; set; }

        public DateTime LastVisit { get; set; }

        /// <summary>
        /// 사용자 ID
        /// </summary>
        public string? UCode { get; set; }

        /// <summary>
        /// 사용자 명
        /// </summary>
        public string UName { get; set; } = null!;

        /// <summary>
        /// 환자 부서
        /// </summary>
        public int UDept { get; set; }

        public string? CardNum { get; set; }

        public DateTime ValidDateTime { get; set; }

        /// <summary>
        /// 부 명칭
        /// </summary>
        public string? Father { get; set; }

        public int CRelation { get; set; }

        public string? Fregi { get; set; }

        public string? IntroName { get; set; }

        /// <summary>
        /// 발행 장치 ID
        /// </summary>
        public string PcID { get; set; } = null!;

        public long IntCno { get; set; }

        public int Grade { get; set; }

        public string? OldCno { get; set; }

        public int Export { get; set; }

        public int DmNo { get; set; }

        public int NewCard { get; set; }

        public string? VacMemo { get; set; }

        /// <summary>
        /// 기초 지역 번호
        /// </summary>
        public string? BaseAreaNo { get; set; }

        /// <summary>
        /// 주소 코드
        /// </summary>
        public string? AddrCode { get; set; }
    }
}
