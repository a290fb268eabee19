/*
 * Module settings access: insert, update, delete, query by user, module and type, or get all. It
 * also runs SQL given as a string or file path, either plainly (returning an int) or as a
 * transaction (returning a bool).
 */
using System.Collections.Generic;
using TorreLio.Model;
using TorreLio.Repository.Base;

namespace TorreLio.Repository
{
    public interface IModuleSettingDao : IDao
    {
        int Insert(ModuleSetting entity);
        void Update(ModuleSetting entity);
        void Delete(ModuleSetting entity);
        IEnumerable<ModuleSetting> GetModuleSettings(string userID, string module, string type);
        IEnumerable<ModuleSetting> GetAll();
        int ExecuteQueryFile(string filePath);
        bool ExecuteQueryFileTransaction(string filePath);
        int ExecuteQuery(string query);
        bool ExecuteQueryTransaction(string query);
    }
}
