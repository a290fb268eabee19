using NorveTix.Model;
using NorveTix.Repository.Base;
using System.Collections.Generic;

namespace NorveTix.Repository {
    /// <summary>
    /// Data access returning every ZalraRenRsvToken record; no filtering is offered.
    /// </summary>
    public interface IZalraRenRsvTokenDao : IDao {
        IEnumerable<ZalraRenRsvToken> GetAll();
    }
}
