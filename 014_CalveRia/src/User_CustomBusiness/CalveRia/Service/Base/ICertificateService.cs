/*
 * Contract with a single parameterless UpdateCertificate operation.
 */
namespace CalveRia.Service.Base
{
    public interface ICertificateService
    {
        void UpdateCertificate();
    }
}
