using LanmeVia.CommonType;
using NorveTix.Model;
using NorveTix.Repository.Base;

namespace NorveTix.Repository {
    /// <summary>
    /// Looks up one ZalraRenWaitState by jsYear and visitNumber strings.
    /// </summary>
    public interface IZalraRenWaitStateDao : IDao {
        ZalraRenWaitState GetZalraRenWaitState(string jsYear, string visitNumber);
    }
}
