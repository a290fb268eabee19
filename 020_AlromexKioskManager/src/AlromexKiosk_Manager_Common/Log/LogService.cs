namespace AlromexKiosk_Manager_Common.Log
{
    /// <summary>
    /// 키오스크 관리자의 로그: EMR 공통 로그(LanmeVia.Log.LogService)에 기록한다.
    /// </summary>
    public class LogService : LanmeVia.Log.LogService
    {
    }
}
