namespace FenbeTix.Controllers
{
    /// <summary>
    /// 브리지가 이 메서드의 응답을 로그에 남긴다
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public class ResponseLoggingAttribute : System.Attribute
    {
    }
}
