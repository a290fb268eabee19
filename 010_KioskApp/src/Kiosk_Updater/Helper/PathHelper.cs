namespace Kiosk_Updater.Helper
{
    /// <summary>
    /// 업데이터(022 런처)의 경로: 설치 폴더는 런처의 PathHelper 가 찾는다
    /// </summary>
    public static class PathHelper
    {
        public static string GetAlromexPath() => Kiosk_Launcher.Helper.PathHelper.GetYsrPath();
    }
}
