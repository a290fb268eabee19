/*
 * Contract that records a patient's QR check result by CNO, with dates passed as strings, and
 * reads back its expiry as a DateTime.
 */
using System;

namespace CalveRia.Service.Base
{
    public interface ICertificationHistoryService
    {
        void UpdatePatientQRCheckResult(
            string CNO,
            string CRTFC_DATE,
            string EXPIRY_DATE,
            string PCID,
            string USERID,
            string PROGNAME,
            byte VAN_MODE);

        DateTime GetCheckExpireDate(string CNO);
    }

}
