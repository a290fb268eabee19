using System.Collections.Generic;
using CalveRia.Model;

namespace CalveRia.Service.Base
{
    /// <summary>
    /// 진료실PC 정보 서비스
    /// </summary>
    public interface IPcService : IBusinessService
    {
        /// <summary>
        /// 지정한 ip해당하는 진료실 PC 목록을 가져옵니다.
        /// </summary>
        /// <param name="ip"> IP주소</param>
        /// <returns></returns>
        IEnumerable<Pc> GetPcsByIpAddress(string ip);

        /// <summary>
        /// 진료실 PC 목록을 가져옵니다.
        /// </summary>
        /// <returns></returns>
        IEnumerable<Pc> GetAllPcs();

        /// <summary>
        /// Finale 오픈시, 입인증을 받았던 IP가져오기
        /// </summary>
        /// <returns></returns>
        string GetAuthenticatedIp();

    }
}
