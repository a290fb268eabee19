namespace CydeDex.Repository
{
    using System.Collections.Generic;

    using LanmeVia.Util;
    using NorveTix.Model;
    using NorveTix.Repository;
    using CydeDex.Factory;

    /// <summary>
    ///  PC 환경 설정 정보를 제공하는 Data Access Object입니다.
    /// 테이블명 : PCINFO
    /// </summary>
    public class PcInfoDao : IPcInfoDao
    {
        /// <inheritdoc />
        public IEnumerable<PcInfo> GetAll()
        {
            return QueryFactory.Get<PcInfo>("SELECT * FROM PCINFO");
        }

        /// <inheritdoc />
        public IEnumerable<PcInfo> GetPcInfosByIpAddress(string ipAddress)
        {
            return QueryFactory.Get<PcInfo>("\r\nSELECT *\r\nFROM PCINFO\r\nWHERE IPADDR = " + GlobalUtil.QuotedString(ipAddress) + "\r\n;");
        }
    }
}
