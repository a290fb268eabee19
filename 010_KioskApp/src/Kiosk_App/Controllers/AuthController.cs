/*
 * Issues an admin token made of a fresh random GUID followed by a hash of that same GUID.
 */
using WebApp.Model.Auth;
using EldeVia.Attr;
using EldeVia.Helper;

namespace FenbeTix.Controllers
{
    public class AuthController : ControllerBase
    {
        [KioskInterface(false)]
        public GetAdminTokenResult GetAdminToken(string pwd)
        {
            //  임시 토큰 구현
            string guidStr = System.Guid.NewGuid().ToString("N");
            return new GetAdminTokenResult
            {
                token = guidStr + CryptoHelper.Hash(guidStr)
            };
        }
    }
}
