/*
 * Loads every ZALRARENJUPSUPC row as ZalraRenJupsuPc objects, with no filter or ordering; callers
 * get whatever sequence QueryFactory.Get returns.
 */
using System.Collections.Generic;

using NorveTix.Model;
using NorveTix.Repository;
using CydeDex.Factory;

namespace CydeDex.Repository
{
    public class ZalraRenJupsuPcDao : IZalraRenJupsuPcDao
    {
        public IEnumerable<ZalraRenJupsuPc> GetAll()
        {
            return QueryFactory
                .Get<ZalraRenJupsuPc>($@"SELECT * FROM ZALRARENJUPSUPC");
        }
    }
}
