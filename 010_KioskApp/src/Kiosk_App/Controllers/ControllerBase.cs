using EldeVia.Attr;

namespace FenbeTix.Controllers
{
    /// <summary>
    /// 웹-앱 통신 컨트롤러 베이스
    /// </summary>
    public class ControllerBase
    {
        public ControllerBase() { }
    }


}
