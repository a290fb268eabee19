/*
 * Contract to look up and remove a TmpCno record by its cno string.
 */
using NorveTix.Model;
using NorveTix.Repository.Base;

namespace NorveTix.Repository {
    public interface ITmpCnoDao : IDao {
        TmpCno GetTmpCno(string cno);
        void DeleteTmpCno(string cno);
    }
}
