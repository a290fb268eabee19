/*
 * Contract for fetching all entities of one type, marked as IDao.
 */
using System.Collections.Generic;

namespace NorveTix.Repository.Base
{
    public interface IDaoAll<out TEntity>: IDao {
        IEnumerable<TEntity> GetAll();
    }
}
