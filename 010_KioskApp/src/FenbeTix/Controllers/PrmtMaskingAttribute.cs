namespace FenbeTix.Controllers
{
    /// <summary>
    /// 브리지가 요청을 로그에 남길 때 이 인자는 가린다
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public class PrmtMaskingAttribute : System.Attribute
    {
    }
}
