/*
 * Data access contract that lists PcInfo records, either all of them or those matching an IP
 * address.
 */
using NorveTix.Model;
using NorveTix.Repository.Base;
using System.Collections.Generic;

namespace NorveTix.Repository {
    public interface IPcInfoDao : IDao {
        IEnumerable<PcInfo> GetAll();
        IEnumerable<PcInfo> GetPcInfosByIpAddress(string ipAddress);
    }
}
