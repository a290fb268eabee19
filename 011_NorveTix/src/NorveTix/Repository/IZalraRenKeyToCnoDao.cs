/*
 * Data access contract for ZalraRenKeyToCno mappings: list all, fetch by one or several chart
 * numbers, and move entries from a current chart number to a new one.
 */
using NorveTix.Model;
using NorveTix.Repository.Base;
using System.Collections.Generic;

namespace NorveTix.Repository {
    public interface IZalraRenKeyToCnoDao : IDao {
        IEnumerable<ZalraRenKeyToCno> GetAll();
        ZalraRenKeyToCno GetZalrarenPatient(string cno);
        IEnumerable<ZalraRenKeyToCno> GetZalrarenPatientsByCno(string[] cnoList);
        void UpdateChartNo(string currentCno, string newCno);
    }
}
