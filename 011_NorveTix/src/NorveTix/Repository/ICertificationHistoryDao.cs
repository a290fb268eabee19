/*
 * Data access contract that records a certification entry from string fields and a byte mode, and
 * reads an expiry date for a CNO.
 */
using NorveTix.Model;
using NorveTix.Repository.Base;
using System;

namespace NorveTix.Repository {
    public interface ICertificationHistoryDao : IDao {
        void Create(string CNO, string CRTFC_DATE, string EXPIRY_DATE, string PCID, string USERID, string PROGNAME, byte VAN_MODE);
        DateTime GetCheckExpireDate(string CNO);
    }
}
