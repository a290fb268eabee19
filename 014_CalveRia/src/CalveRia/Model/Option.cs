namespace CalveRia.Model
{
    using LanmeVia.CommonType;

    public class Option
    {
        /// <summary>
        /// 진료실
        /// </summary>
        public string Room { get; set; }

        /// <summary>
        /// 사용자 ID
        /// </summary>
        public string User { get; set; }

        /// <summary>
        /// 구분
        /// </summary>
        public string Sect { get; set; }

        /// <summary>
        /// 옵션 값
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// 옵션 상태 값
        /// </summary>
        public ItemStatus Status { get; set; }
    }
}
