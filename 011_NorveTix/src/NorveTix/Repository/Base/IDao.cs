/*
 * Keyed single-entity lookup contract built on an empty marker interface.
 */
using System.Linq.Expressions;

namespace NorveTix.Repository.Base
{
    public interface IDao<out TEntity, in TId>: IDao {
        TEntity Get(TId id);
    }
    
    public interface IDao {
        
    }
}
