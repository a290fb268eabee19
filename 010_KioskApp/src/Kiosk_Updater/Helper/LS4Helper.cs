using EldeVia.Common;
using Microsoft.Win32;

namespace Kiosk_Updater.Helper
{
    public static class LS4Helper
    {
        /// <summary>
        /// LS4 가 받아 둔 키오스크(항목 13) 버전과 실행 중인 버전을 레지스트리에서 비교한다 (런처의 LS4Helper 로 읽는다)
        /// </summary>
        public static CheckLatestVersionDTO CheckLatestVersion()
        {
            var reg = Registry.LocalMachine.OpenSubKey(Constants.Uris.Registry.LiveServiceX64YsrServer) ?? Registry.LocalMachine.OpenSubKey(Constants.Uris.Registry.LiveServiceX32YsrServer);
            var version = Kiosk_Launcher.Helper.LS4Helper.GetRegValue(reg, Constants.Literals.Registry.Version);
            var runVersion = Kiosk_Launcher.Helper.LS4Helper.GetRegValue(reg, Constants.Literals.Registry.RunVersion);
            return new CheckLatestVersionDTO { Version = version, RunVersion = runVersion, IsLatest = version == runVersion };
        }
    }
}
