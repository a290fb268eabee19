/*
 * Reads PATIENTHISTORY rows for one chart number, filtered to a single INFOTYPE.
 */
namespace CydeDex.Repository
{
    using System.Collections.Generic;

    using LanmeVia.CommonType;
    using LanmeVia.Util;
    using NorveTix.Model;
    using NorveTix.Repository;
    using CydeDex.Factory;

    /// <summary>
    /// 환자 이력 정보를 제공하는 DataAccessObject입니다.
    /// 테이블명 : PATIENTHISTORY
    /// </summary>
    public class PatientHistoryDao : IPatientHistoryDao
    {
        /// <inheritdoc />
        public IEnumerable<PatientHistory> GetUseStopPatientInfo(string cno)
        {
            // INFOTYPE is fixed at 10 for this query, and every column is returned.
            return QueryFactory.Get<PatientHistory>("\r\nSELECT *\r\nFROM PATIENTHISTORY\r\nWHERE CNO = " + GlobalUtil.QuotedString(cno) + "\r\nAND INFOTYPE = " + 10 + "\r\n;\r\n");
        }
    }
}
