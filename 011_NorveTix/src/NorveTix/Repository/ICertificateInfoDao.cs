using NorveTix.Model;
using NorveTix.Repository.Base;

namespace NorveTix.Repository {
    /// <summary>
    /// Data access for certificate info, looked up by directory name.
    /// </summary>
    public interface ICertificateInfoDao : IDao {
        CertificateInfo GetCertificateInfoByDirName(string DirName);
    }
}
