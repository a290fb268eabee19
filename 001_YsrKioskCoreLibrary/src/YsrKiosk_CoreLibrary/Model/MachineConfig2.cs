namespace EldeVia.Model
{
    /// <summary>
    /// 키오스크 장치 설정 (웹 화면에 그대로 넘긴다)
    /// </summary>
    public class MachineConfig2
    {
        /// <summary>
        /// 장비 종류 ("LITE" 면 접근성 안내문이 반쪽 크기)
        /// </summary>
        public string MachineType { get; set; }

        /// <summary>
        /// KSNET 가맹점 ID
        /// </summary>
        public string VANStoreID { get; set; }

        /// <summary>
        /// KSNET 테스트 가맹점 사용
        /// </summary>
        public bool VANIsTest { get; set; }
    }
}
