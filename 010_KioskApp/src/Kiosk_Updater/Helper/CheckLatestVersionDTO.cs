namespace Kiosk_Updater.Helper
{
    public class CheckLatestVersionDTO
    {
        /// <summary>
        /// LS4 가 받아 둔 최신 버전
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 실행 중인 버전
        /// </summary>
        public string RunVersion { get; set; }

        public bool IsLatest { get; set; }
    }
}
