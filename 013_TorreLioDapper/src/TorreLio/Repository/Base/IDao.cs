/*
 * An empty marker interface that the repository interfaces shown extend.
 */
namespace TorreLio.Repository.Base
{
    public interface IDao
    {
    }
}
