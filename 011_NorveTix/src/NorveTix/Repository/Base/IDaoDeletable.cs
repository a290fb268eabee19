/*
 * Entity deletion contract; unlike the read contracts, it omits IDao.
 */
namespace NorveTix.Repository.Base
{
    public interface IDaoDeletable<in TEntity> {
        void Delete(TEntity entity);
    }
}
