/*
 * Entity insertion contract returning an int; it doesn't extend IDao.
 */
namespace NorveTix.Repository.Base
{
    public interface IDaoInsertable<in TEntity> {
        int Insert(TEntity entity);
    }
}
