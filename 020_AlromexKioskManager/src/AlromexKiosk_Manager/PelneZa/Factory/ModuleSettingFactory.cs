/*
 * Builds a new ModuleSetting from an existing one by copying ID, UserID, Module, Type, Value and
 * ModifiedDateTime one by one. Both public methods perform this same copy, so callers get a
 * separate object rather than the one they passed in.
 */
using System;
using AlromexKiosk_Manager_Common.Constant;
using TorreLio.Model;

namespace PelneZa.Factory
{
    public static class ModuleSettingFactory
    {
        /// <summary>
        /// Returns null for null input; otherwise returns a new object with the six copied
        /// properties.
        /// </summary>
        public static ModuleSetting GetBizModel(ModuleSetting moduleSetting)
        {
            if (moduleSetting == null)
            {
                return null;
            }
            return new ModuleSetting
            {
                ID = moduleSetting.ID,
                UserID = moduleSetting.UserID,
                Module = moduleSetting.Module,
                Type = moduleSetting.Type,
                Value = moduleSetting.Value,
                ModifiedDateTime = moduleSetting.ModifiedDateTime
            };
        }

        public static ModuleSetting GetDataModel(ModuleSetting moduleSetting)
        {
            if (moduleSetting == null)
            {
                return null;
            }
            return new ModuleSetting
            {
                ID = moduleSetting.ID,
                UserID = moduleSetting.UserID,
                Module = moduleSetting.Module,
                Type = moduleSetting.Type,
                Value = moduleSetting.Value,
                ModifiedDateTime = moduleSetting.ModifiedDateTime
            };
        }
    }
}
