using TorreLio.Model;
using TorreLio.Repository.Base;

namespace TorreLio.Repository
{
    public interface ISysTableDao : IDao
    {
        /// <summary>
        /// The implementation shown returns null when the table does not exist, so callers can use
        /// this as an existence check.
        /// </summary>
        SysTable GetSysTable(string tableName);
    }
}
