using TorreLio.Model;
using TorreLio.Repository.Base;

namespace TorreLio.Repository
{
    /// <summary>
    /// GetSetting takes no key, so callers read a single Setting record through this interface.
    /// </summary>
    public interface ISettingDao : IDao
    {
        /// <summary>
        /// Writes the Setting as a merge, so one call covers both insert and update.
        /// </summary>
        int Merge(Setting entity);
        Setting GetSetting();
    }
}
