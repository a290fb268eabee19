using NorveTix.Model;
using NorveTix.Repository.Base;
using System.Collections.Generic;

namespace NorveTix.Repository {
    /// <summary>
    /// Data access returning every ZalraRenJupsuPc record; no filtering is offered.
    /// </summary>
    public interface IZalraRenJupsuPcDao : IDao {
        IEnumerable<ZalraRenJupsuPc> GetAll();
    }
}
