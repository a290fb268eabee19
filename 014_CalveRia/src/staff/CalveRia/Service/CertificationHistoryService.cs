/*
 * Forwards a patient QR check result and an expiry-date lookup by chart number to a DAO resolved
 * in the constructor.
 */
using CalveRia.Service.Base;
using NorveTix.Repository;

namespace CalveRia.Service
{
    public class CertificationHistoryService : ICertificationHistoryService
    {
        private readonly ICertificationHistoryDao _certificationHistoryDao;

        public CertificationHistoryService()
        {
            _certificationHistoryDao = DI.KernelFactory.GetInstance<ICertificationHistoryDao>();
        }

        /// <summary>
        /// Despite the Update name, this calls the DAO's Create, passing every argument unchanged.
        /// </summary>
        public void UpdatePatientQRCheckResult(string CNO, string CRTFC_DATE, string EXPIRY_DATE, string PCID, string USERID, string PROGNAME, byte VAN_MODE)
        {
            _certificationHistoryDao.Create(CNO, CRTFC_DATE, EXPIRY_DATE, PCID, USERID, PROGNAME, VAN_MODE);
        }

        public System.DateTime GetCheckExpireDate(string CNO)
        {
            return _certificationHistoryDao.GetCheckExpireDate(CNO);
        }
    }
}
