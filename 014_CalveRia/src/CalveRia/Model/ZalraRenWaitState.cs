namespace CalveRia.Model
{
    using System;

    public class ZalraRenWaitState
    {
        /// <summary>
        /// UUID, 토큰
        /// </summary>
        public string Uuid { get; set; }

        /// <summary>
        /// 진료번호
        /// </summary>
        public int Wno { get; set; }

        /// <summary>
        /// 연도
        /// </summary>
        public int Jsyear { get; set; }

        /// <summary>
        /// 갱신 일시
        /// </summary>
        public DateTime Writetime { get; set; }

        /// <summary>
        /// 사용 가능 여부
        /// </summary>
        public int Active { get; set; }
    }
}
