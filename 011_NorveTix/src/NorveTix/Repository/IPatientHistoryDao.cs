using LanmeVia.CommonType;
using NorveTix.Model;
using NorveTix.Repository.Base;
using System.Collections.Generic;

namespace NorveTix.Repository {
    /// <summary>
    /// Data access for PatientHistory rows, queried by cno.
    /// </summary>
    public interface IPatientHistoryDao : IDao {
        IEnumerable<PatientHistory> GetUseStopPatientInfo(string cno);
    }
}
