/*
 * Fetches the certificate row stored for a directory name, preferring the one with the latest
 * ENDDATE.
 */
using System.Linq;

using LanmeVia.Util;
using NorveTix.Model;
using NorveTix.Repository;
using CydeDex.Factory;

namespace CydeDex.Repository
{
    /// <summary>
    /// 서식지 인증서 파일 정보
    /// </summary>
    public class CertificateInfoDao : ICertificateInfoDao
    {
        public CertificateInfo GetCertificateInfoByDirName(string DirName)
        {
            var result = QueryFactory.Get<CertificateInfo>($@"
SELECT *
FROM CERTIFICATE
WHERE DIRNAME = {GlobalUtil.QuotedString(DirName)}
ORDER BY ENDDATE DESC 
;");

            // Null when no row matches the directory; otherwise the latest-ending certificate.
            return result.FirstOrDefault();
        }
    }
}
