namespace CalveRia.Model
{
    using System;

    public class Route
    {
        /// <summary>
        /// 년도
        /// </summary>
        public int Year { get; set; }

        /// <summary>
        /// 외래-내원 이력 방문번호 PK
        /// </summary>
        public int Routeid { get; set; }

        /// <summary>
        /// 대기번호
        /// </summary>
        public int Wno { get; set; }

        /// <summary>
        /// 외래-내원 이력 일련번호
        /// </summary>
        public int Srlno { get; set; }

        /// <summary>
        /// 진료실
        /// </summary>
        public string Destid { get; set; }

        /// <summary>
        /// 진료실 상태
        /// </summary>
        public int Deststat { get; set; }

        /// <summary>
        /// 사용자 ID
        /// </summary>
        public string Userid { get; set; }

        /// <summary>
        /// 대기 구분
        /// </summary>
        public int Waitsect { get; set; }

        /// <summary>
        /// 환자 ID 차트 번호
        /// </summary>
        public string Cno { get; set; }

        /// <summary>
        /// 환자명
        /// </summary>
        public string Patient { get; set; }

        /// <summary>
        /// 생년월일
        /// </summary>
        public string Pregi { get; set; }

        /// <summary>
        /// 나이
        /// </summary>
        public string Age { get; set; }

        /// <summary>
        /// 접수일자
        /// </summary>
        public DateTime Jsdate { get; set; }

        /// <summary>
        /// 성별
        /// </summary>
        public string Gender { get; set; }

        /// <summary>
        /// 진료과
        /// </summary>
        public int Udept { get; set; }

        /// <summary>
        /// 설명
        /// </summary>
        public string Descript { get; set; }

        /// <summary>
        /// 프로그램 ID
        /// </summary>
        public int Progid { get; set; }

        public object Jstime { get; set; }
        public string Descript2 { get; set; }
    }
}
