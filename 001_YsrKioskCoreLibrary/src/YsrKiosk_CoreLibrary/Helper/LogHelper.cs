namespace EldeVia.Helper
{
    /// <summary>
    /// 키오스크 로그: EMR 공통 로그(LanmeVia.Log.LogService, &lt;YSR2000&gt;\Log)에 기록한다.
    /// </summary>
    public static class LogHelper
    {
        public static LanmeVia.Log.LogService Instance => LanmeVia.Log.LogService.Instance;

#if DEBUG
        public static bool IsDebugMode => true;
#else
        public static bool IsDebugMode => false;
#endif
    }
}
