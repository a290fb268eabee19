/*
 * Returns every ZALRARENRSVTOKEN row through QueryFactory, with no filter or ordering applied.
 */
using System.Collections.Generic;
using Dapper;
using NorveTix.Model;
using NorveTix.Repository;
using CydeDex.Factory;

namespace CydeDex.Repository
{
    public class ZalraRenRsvTokenDao : IZalraRenRsvTokenDao
    {
        public IEnumerable<ZalraRenRsvToken> GetAll()
        {
            return QueryFactory.Get<ZalraRenRsvToken>(@"
SELECT *
FROM ZALRARENRSVTOKEN;
");
        }
    }
}
