namespace AlromexKiosk_Manager_Common.Proxy
{
    /// <summary>
    /// 호출 전후를 로그에 남기는 프록시: LanmeVia.Proxy.TraceProxy 를 쓴다.
    /// </summary>
    public class TraceProxy<T> : LanmeVia.Proxy.TraceProxy<T>
    {
        public TraceProxy(T decorated) : base(decorated)
        {
        }
    }
}
