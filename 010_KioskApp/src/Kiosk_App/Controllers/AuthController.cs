/*
 * Checks an admin password against the device setting's stored SHA-512 value and, on a match,
 * issues a token made from a fresh GUID plus a hash of it.
 */
using System;
using WebApp.Model.Auth;
using EldeVia.Attr;
using EldeVia.Helper;
using AlromexKiosk_Manager_Common.Util;
using CysaLio;
using TorreLio.Model;

namespace FenbeTix.Controllers
{
    public class AuthController : ControllerBase
    {
        [KioskInterface(false)]
        public GetAdminTokenResult GetAdminToken(string pwd)
        {
            //  관리자 비밀번호가 맞아야 토큰을 준다 (관리자 테이블을 만들기 전에는 기본 비밀번호)
            DeviceSetting device = KioskAdmin.GetDevice().Device as DeviceSetting ?? new DeviceSetting();
            // Without a device setting, a default DeviceSetting is compared instead.
            if (device.PassWord != GlobalUtil.EncryptSHA512(pwd))
                throw new UnauthorizedAccessException("관리자 비밀번호가 맞지 않습니다.");

            //  임시 토큰 구현
            string guidStr = System.Guid.NewGuid().ToString("N");
            // The 32-hex-digit GUID is followed by its hash, so the suffix can be recomputed from
            // the prefix.
            return new GetAdminTokenResult
            {
                token = guidStr + CryptoHelper.Hash(guidStr)
            };
        }
    }
}
