using NorveTix.Model;
using NorveTix.Repository.Base;
using System.Collections.Generic;

namespace NorveTix.Repository {
    /// <summary>
    /// Hospital info access: one record by hospital ID, or all.
    /// </summary>
    public interface IHosInfoDao : IDao {
        HosInfo Get(string hospitalID);
        IEnumerable<HosInfo> GetAll();
    }
}
