/*
 * Reads and writes module settings through a DAO, turning stored rows into business models with
 * ModuleSettingFactory on the way out and back into data models on the way in. Reads return
 * nothing unless a system-table record named "ModuleSetting" exists. When a user has no settings
 * for a module, reads fall back to that user's rows under the KioskAdminEnglishName module. Save
 * works as an upsert keyed on user, module and type. Raw query and query-file execution pass
 * straight through to the same DAO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelneZa.DI;
using PelneZa.Factory;
using PelneZa.Service.Base;
using AlromexKiosk_Manager_Common.Constant;
using TorreLio.Model;
using TorreLio.Repository;
using TorreLio.Repository.Base;

namespace PelneZa.Service
{
    public class ModuleSettingService : IModuleSettingService
    {
        private readonly IModuleSettingDao _moduleSettingDao;
        private readonly ISysTableDao _sysTableDao;

        /// <summary>
        /// Both DAOs are resolved from KernelFactory here rather than passed in, so the service
        /// depends on that container being configured first.
        /// </summary>
        public ModuleSettingService()
        {
            _moduleSettingDao = KernelFactory.GetInstance<IModuleSettingDao>();
            _sysTableDao = KernelFactory.GetInstance<ISysTableDao>();
        }

        public IEnumerable<ModuleSetting> GetAll()
        {
            return _moduleSettingDao.GetAll().Select(ModuleSettingFactory.GetBizModel);
        }

        public IEnumerable<ModuleSetting> GetModuleSettings(string userID, string module, string type)
        {
            // Without this record the method returns an empty sequence and never queries settings.
            var sysTable = _sysTableDao.GetSysTable("ModuleSetting");
            if (sysTable == null)
            {
                return Enumerable.Empty<ModuleSetting>();
            }

            // Materialised so the count can be checked and the same list returned without querying
            // again.
            var queryResult = _moduleSettingDao.GetModuleSettings(userID, module, type).Select(ModuleSettingFactory.GetBizModel).ToList();
            if (queryResult.Count != 0)
            {
                return queryResult;
            }

            // Same user and type, with the module replaced by the KioskAdminEnglishName constant;
            // this result is left lazy.
            return _moduleSettingDao.GetModuleSettings(userID, Constants.Literals.KioskAdminEnglishName, type).Select(ModuleSettingFactory.GetBizModel);
        }

        public ModuleSetting GetLastModuleSetting(string userID, string module, string type)
        {
            // Includes the system-table check and admin fallback; for IDs 3, 7, 5 it returns the
            // setting with ID 7, or null when nothing matches.
            return GetModuleSettings(userID, module, type).OrderBy(x => x.ID).LastOrDefault();
        }

        public void Save(ModuleSetting moduleSetting)
        {
            // Queries the DAO directly, so the admin fallback never applies and a user without
            // rows of their own gets a fresh insert.
            var modules = _moduleSettingDao.GetModuleSettings(moduleSetting.UserID, moduleSetting.Module, moduleSetting.Type).Select(ModuleSettingFactory.GetBizModel).ToList();

            if (modules.Any())
            {
                // Overwrites any ID the caller set with that of the last row in DAO order, so the
                // update targets that existing row.
                moduleSetting.ID = modules.Last().ID;
                Update(moduleSetting);
            }
            else
            {
                Insert(moduleSetting);
            }
        }

        public void Insert(ModuleSetting moduleSetting)
        {
            _moduleSettingDao.Insert(ModuleSettingFactory.GetDataModel(moduleSetting));
        }

        public void Update(ModuleSetting moduleSetting)
        {
            _moduleSettingDao.Update(ModuleSettingFactory.GetDataModel(moduleSetting));
        }

        public void Delete(ModuleSetting moduleSetting)
        {
            _moduleSettingDao.Delete(ModuleSettingFactory.GetDataModel(moduleSetting));
        }

        public int ExecuteQueryFile(string filePath)
        {
            return _moduleSettingDao.ExecuteQueryFile(filePath);
        }

        public bool ExecuteQueryFileTransaction(string filePath)
        {
            return _moduleSettingDao.ExecuteQueryFileTransaction(filePath);
        }

        public int ExecuteQuery(string query)
        {
            return _moduleSettingDao.ExecuteQuery(query);
        }

        public bool ExecuteQueryTransaction(string query)
        {
            return _moduleSettingDao.ExecuteQueryTransaction(query);
        }

        /// <summary>
        /// Returns null when no record exists; otherwise copies every field into a new SysTable
        /// instance.
        /// </summary>
        public SysTable GetSysTable(string id)
        {
            var result = _sysTableDao.GetSysTable(id);
            if (result == null)
            {
                return null;
            }

            return new SysTable
            {
                TableId = result.TableId,
                FileId = result.FileId,
                Count = result.Count,
                FirstPage = result.FirstPage,
                LastPage = result.LastPage,
                PrimaryRoot = result.PrimaryRoot,
                Creator = result.Creator,
                FirstExtPage = result.FirstExtPage,
                LastExtPage = result.LastExtPage,
                TablePageCount = result.TablePageCount,
                ExtPageCount = result.ExtPageCount,
                ObjectId = result.ObjectId,
                TableName = result.TableName,
                TableType = result.TableType,
                ViewDef = result.ViewDef,
                Remarks = result.Remarks,
                Replicate = result.Replicate,
                ExistingObj = result.ExistingObj,
                RemoteLocation = result.RemoteLocation,
                RemoteObjType = result.RemoteObjType,
                SrvId = result.SrvId,
                ServerType = result.ServerType,
                PrimaryHashLimit = result.PrimaryHashLimit,
                PageMapStart = result.PageMapStart,
                Source = result.Source,
                Encrypted = result.Encrypted
            };
        }
    }
}
