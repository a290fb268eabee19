/*
 * Applies pending SQL upgrade scripts embedded in the assembly and records each one that has been
 * applied in ModuleSetting. ExecuteTool first stores the file-number caps and the resource folder
 * for the active provider in static fields. ChangeSchemaAndFillTable then reads the last applied
 * ChangeSchema and FillTable names, gathers the newer embedded scripts of both kinds up to those
 * caps, and runs them in numeric order. The first failure stops the run with a result code, and
 * every script that gets through is recorded so that later runs skip it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using PelneZa.DI;
using PelneZa.Factory;
using PelneZa.Service.Base;
using PelneZa.Workflow.Base;
using AlromexKiosk_Manager_Common.CommonType;
using AlromexKiosk_Manager_Common.Constant;
using AlromexKiosk_Manager_Common.Log;
using TorreLio.DataBase;
using TorreLio.Model;

namespace PelneZa.Workflow
{
    public class ModuleSettingWorkflow : IModuleSettingWorkflow
    {
        private static List<Query> QueryList = new List<Query>();
        /// <summary>
        /// Replaced by ExecuteTool with SybaseQuery or PostgreQuery; the static file listers read
        /// its caps, so ExecuteTool has to run before them.
        /// </summary>
        private static Query _query = new Query();
        private static DbProviderTypes _dbProviderTypes;
        /// <summary>
        /// Folder segment, "Postgre" or "Sybase", used both to filter resource names and to build
        /// the full resource path.
        /// </summary>
        private static string _folder;

        private readonly IModuleSettingService _moduleSettingService;

        public ModuleSettingWorkflow()
        {
            _moduleSettingService = KernelFactory.GetInstance<IModuleSettingService>();
        }

        public ToolExecutionResultTypes ExecuteTool()
        {
            try
            {
                _dbProviderTypes = ConnectionStringFactory.DbProviderType;
                _query = _dbProviderTypes == DbProviderTypes.Postgre ? PostgreQuery : SybaseQuery;
                _folder = _dbProviderTypes == DbProviderTypes.Postgre ? "Postgre" : "Sybase";

                var result = ChangeSchemaAndFillTable();
                // Both branches return what ChangeSchemaAndFillTable reported, so the caller
                // receives its code as is.
                return result != ToolExecutionResultTypes.UpdateSucceed ? result : ToolExecutionResultTypes.UpdateSucceed;
            }
            catch (Exception e)
            {
                LogService.Instance.Error(e);
                throw;
            }
        }

        public ToolExecutionResultTypes ChangeSchemaAndFillTable()
        {
            try
            {
                // When no record exists yet, the fallback name has sequence 0, so every embedded
                // ChangeSchema script counts as pending.
                var lastChangeSchemaQueryFile = _moduleSettingService.GetLastModuleSetting(Constants.Literals.KIDMIN, Constants.Literals.KioskAdminEnglishName, Constants.Literals.ChangeSchemaType)?.Value ?? "0-" + Constants.Literals.ChangeSchema + ".sql";
                LogService.Instance.Info("Last Executed ChangeSchema Query File : " + lastChangeSchemaQueryFile);

                var lastFillTableQueryFile = _moduleSettingService.GetLastModuleSetting(Constants.Literals.KIDMIN, Constants.Literals.KioskAdminEnglishName, Constants.Literals.FillTableType)?.Value ?? "0-" + Constants.Literals.FillTable + ".sql";
                LogService.Instance.Info("Last Executed FillTable Query File : " + lastFillTableQueryFile);

                // Pending scripts of both kinds are merged and sorted by their numeric prefix.
                // OrderBy is stable, so on a tie the ChangeSchema script, which comes first in the
                // concatenation, runs first. Example: with last ChangeSchema 3 and last FillTable
                // 2, the order begins 3-FillTable, 4-ChangeSchema, 4-FillTable.
                var queryFiles = GetChangeSchemaQueryFiles().Where(file => CompareQueryFileSequence(file, lastChangeSchemaQueryFile) > 0).Distinct()
                                                            .Concat(GetFillTableQueryFiles().Where(file => CompareQueryFileSequence(file, lastFillTableQueryFile) > 0))
                                                            .Distinct()
                                                            .OrderBy(x => Convert.ToDouble(x.Substring(0, x.IndexOf(Constants.Characters.Dash))));

                foreach (var queryFile in queryFiles)
                {
                    // Reads the script from the embedded resource under the provider folder; a
                    // missing resource throws FileNotFoundException, which the catch below logs
                    // and rethrows.
                    var sql = new StreamReader(
                        Assembly.GetExecutingAssembly().GetManifestResourceStream("PelneZa.Resources.Query." + _folder + "." + queryFile) ?? throw new FileNotFoundException("파일이 존재하지 않습니다.", queryFile)).ReadToEnd();

                    LogService.Instance.Info("Ready to run this query file : " + queryFile);

                    if (queryFile.Contains(Constants.Literals.ChangeSchema))
                    {
                        // Only a positive result lets the loop go on to record this script; zero
                        // and negative values end the run with the codes below.
                        var result = _moduleSettingService.ExecuteQuery(sql);

                        // 아무 실행된 내용도 없다면 트랜잭션 오류로간주
                        if (result == 0)
                        {
                            LogService.Instance.Info(TypeValue.ToolExecutionResultNames[ToolExecutionResultTypes.UpdateFailed] + " - " + queryFile);
                            return ToolExecutionResultTypes.UpdateFailed;
                        }

                        // Command Line Error. 명령행인자 에러
                        if (result < 0)
                        {
                            LogService.Instance.Info(TypeValue.ToolExecutionResultNames[ToolExecutionResultTypes.CommandLineError] + " - " + queryFile);
                            return ToolExecutionResultTypes.CommandLineError;
                        }
                    }

                    // A failed FillTable transaction aborts the run only when the ModuleSetting
                    // table exists; without that table the failure is ignored and the loop moves
                    // on.
                    if (queryFile.Contains(Constants.Literals.FillTable))
                    {
                        // 이관 작업 진행 (순차적으로)
                        var result = _moduleSettingService.ExecuteQueryTransaction(sql);

                        // ModuleSetting TABLE이 있는데 실패했다면 트랜잭션 오류로 간주
                        if (!result && _moduleSettingService.GetSysTable("ModuleSetting") != null)
                        {
                            LogService.Instance.Info(TypeValue.ToolExecutionResultNames[ToolExecutionResultTypes.TransactionFailed] + " - " + queryFile);
                            return ToolExecutionResultTypes.TransactionFailed;
                        }
                    }

                    // This record is what later runs read as the last executed file. A script that
                    // ended the run early is not recorded and is retried next time, and nothing is
                    // recorded while the ModuleSetting table is absent.
                    if (_moduleSettingService.GetSysTable("ModuleSetting") != null)
                    {
                        _moduleSettingService.Insert(new ModuleSetting { UserID = Constants.Literals.KIDMIN, Module = Constants.Literals.KioskAdminEnglishName, Type = queryFile.Contains(Constants.Literals.ChangeSchema) ? Constants.Literals.ChangeSchemaType : Constants.Literals.FillTableType, Value = queryFile, ModifiedDateTime = DateTime.Now });
                    }
                }

                return ToolExecutionResultTypes.UpdateSucceed;
            }
            catch (Exception e)
            {
                LogService.Instance.Error(e);
                throw;
            }
        }

        /// <summary>
        /// Lists embedded scripts named exactly like 3-ChangeSchema.sql or 2.5-ChangeSchema.sql
        /// whose number does not exceed the cap in _query, ordered numerically. With cap 9,
        /// 10-ChangeSchema.sql is left out, and 2.5 sorts between 2 and 3.
        /// </summary>
        public static IEnumerable<string> GetChangeSchemaQueryFiles()
        {
            var changeSchemaQueryFilePattern = @"^[0-9]+(\.[0-9]+)?-ChangeSchema\.sql$";
            var changeSchemaQueryFile = _query.ChangeSchema;

            return GetQueryFiles().Where(x => Regex.IsMatch(x, changeSchemaQueryFilePattern) && CompareQueryFileSequence(x, changeSchemaQueryFile) <= 0)
                                  .OrderBy(x => Convert.ToDouble(x.Substring(0, x.IndexOf('-'))));
        }

        /// <summary>
        /// Works the same way for FillTable scripts, capped by _query.FillTable.
        /// </summary>
        public static IEnumerable<string> GetFillTableQueryFiles()
        {
            var fillTableQueryFilePattern = @"^[0-9]+(\.[0-9]+)?-FillTable\.sql$";
            var fillTableQueryFile = _query.FillTable;

            return GetQueryFiles().Where(x => Regex.IsMatch(x, fillTableQueryFilePattern) && CompareQueryFileSequence(x, fillTableQueryFile) <= 0)
                                  .OrderBy(x => Convert.ToDouble(x.Substring(0, x.IndexOf('-'))));
        }

        /// <summary>
        /// Keeps resource names that contain .sql and the provider folder, and extracts from each
        /// the part running from the number and dash to the .sql ending;
        /// PelneZa.Resources.Query.Postgre.3-ChangeSchema.sql yields 3-ChangeSchema.sql.
        /// </summary>
        private static IEnumerable<string> GetQueryFiles()
        {
            var builds = Assembly.GetExecutingAssembly().GetManifestResourceNames().Where(x => x.Contains(".sql") && x.Contains(_folder)).ToList();
            var queryFiles = new List<string>();
            foreach (var build in builds)
            {
                var buildVersion = Regex.Matches(build, @"[0-9]+(\.[0-9]+)?-.*.sql$").Cast<Match>().Select(m => m.Value);

                queryFiles.AddRange(buildVersion);
            }

            return queryFiles;
        }

        /// <summary>
        /// Compares only the numbers before the first separator, as doubles. So 2.5-FillTable.sql
        /// is less than 10-ChangeSchema.sql, and files of different kinds with the same number
        /// compare equal.
        /// </summary>
        public static int CompareQueryFileSequence(string target, string source, char separator = '-')
        {
            var targets = target.Split(separator);
            var sources = source.Split(separator);

            return Convert.ToDouble(targets[0]).CompareTo(Convert.ToDouble(sources[0]));
        }

        /// <summary>
        /// Highest ChangeSchema and FillTable file numbers that a run may apply for each provider.
        /// </summary>
        private static readonly Query SybaseQuery = new Query
        {
            DbProviderTypes = DbProviderTypes.Sybase,
            ChangeSchema = "9-ChangeSchema.sql",
            FillTable = "6-FillTable.sql"
        };

        private static readonly Query PostgreQuery = new Query
        {
            DbProviderTypes = DbProviderTypes.Postgre,
            ChangeSchema = "9-ChangeSchema.sql",
            FillTable = "6-FillTable.sql"
        };
    }
}
