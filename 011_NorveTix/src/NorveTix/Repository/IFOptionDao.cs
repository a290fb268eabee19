/*
 * Data access contract for FOption settings keyed by room, user and sect: get one entity or just
 * its setup value, list all, insert, update and delete.
 */
using NorveTix.Model;
using NorveTix.Repository.Base;
using System.Collections.Generic;

namespace NorveTix.Repository {
    public interface IFOptionDao : IDao {
        FOption Get(string room, string user, string sect);
        string GetSetupValue(string room, string user, string sect);
        IEnumerable<FOption> GetAll();
        int Insert(FOption entity);
        void Update(FOption entity);
        void Delete(FOption entity);
    }
}
