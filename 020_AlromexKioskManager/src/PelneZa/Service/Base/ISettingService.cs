/*
 * Declares merging a Setting, which returns an int, and reading a Setting.
 */
using TorreLio.Model;

namespace PelneZa.Service.Base
{
    public interface ISettingService
    {
        int MergeSetting(Setting setting);

        Setting GetSetting();
    }
}
