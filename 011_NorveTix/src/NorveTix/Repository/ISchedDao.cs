using NorveTix.Model;
using NorveTix.Repository.Base;
using System;

namespace NorveTix.Repository {
    /// <summary>
    /// Data access for Sched: updates by cno or sno, lookup by cno, date, state.
    /// </summary>
    public interface ISchedDao : IDao {
        void UpdateSsn(string cno, string ssn, DateTime since);
        void UpdateChartNo(string currentCno, string newcno, DateTime since);
        void UpdateReceiptScheck(int sno, int state);
        Sched GetSched(string cno, DateTime date, int state);
    }
}
