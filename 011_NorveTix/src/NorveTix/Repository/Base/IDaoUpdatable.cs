/*
 * Entity update contract, kept apart from IDao like delete and insert.
 */
namespace NorveTix.Repository.Base
{
    public interface IDaoUpdatable<in TEntity> {
        void Update(TEntity entity);
    }
}
