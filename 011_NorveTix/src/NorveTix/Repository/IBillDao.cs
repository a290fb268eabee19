/*
 * Data access contract that returns a sequence of BillO rows for a hospitoalno, cno, attacedyear
 * and wno.
 */
using NorveTix.Model;
using NorveTix.Repository.Base;
using System.Collections.Generic;

namespace NorveTix.Repository {
    public interface IBillDao : IDao {
        IEnumerable<BillO> GetBill(string hospitoalno, string cno, int attacedyear, int wno);
    }
}
