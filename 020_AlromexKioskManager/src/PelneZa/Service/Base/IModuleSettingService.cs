/*
 * Declares ModuleSetting operations: storage, lookups filtered by user, module and type, and a
 * SysTable lookup by id. It also covers executing queries given as a string or a file path.
 */
using System.Collections.Generic;
using TorreLio.Model;

namespace PelneZa.Service.Base
{
    public interface IModuleSettingService
    {        
        IEnumerable<ModuleSetting> GetAll();
        IEnumerable<ModuleSetting> GetModuleSettings(string userID, string module, string type);
        ModuleSetting GetLastModuleSetting(string userID, string module, string type);
        void Save(ModuleSetting moduleSetting);        
        void Insert(ModuleSetting moduleSetting);
        void Update(ModuleSetting moduleSetting);
        void Delete(ModuleSetting moduleSetting);        

        /// <summary>
        /// Each query form has a transactional variant that reports a bool instead of an int.
        /// </summary>
        int ExecuteQueryFile(string filePath);
        bool ExecuteQueryFileTransaction(string filePath);
        int ExecuteQuery(string query);
        bool ExecuteQueryTransaction(string query);

        SysTable GetSysTable(string id);
    }
}
