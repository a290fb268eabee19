/*
 * Reads and writes a few database tables through a DatabaseManager object created by reflection
 * from UBDocument.Database.dll. The DLL is looked for under an install folder on drive D, C, E or
 * F, and otherwise beside the running program. LoadDll fills the static assembly, type and
 * instance fields plus a PostgreSQL flag, and every public method calls it first, so callers need
 * no set-up step. Queries are plain SQL strings passed to the manager's ExecuteDataSet, whose
 * answer is read from a table named "result", or to ExecuteNonQuery for changes. Each public
 * method catches every exception and reports failure as an empty string, an empty list or false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace YsrAuthDataLoader
{
    /// <summary>
    /// All state is static, so every caller in the process shares the one loaded assembly and
    /// manager instance.
    /// </summary>
    public class YsrAuthDataLoader
    {
        /// <summary>アセンブリ</summary>
        private static Assembly m_Assembly = null;
        /// <summary>コンポーネントオブジェクト</summary>
        private static Type m_Type = null;
        /// <summary> インスタンス </summary>
        private static object m_obj = null;
        /// <summary>データベースマネージャーの種別を指定</summary>
        private static bool _usingPostgreSql = false;

        /// <summary>
        /// With D:\YSR2000 present the result is D:\YSR2000\Exe\Dll; when no install folder is
        /// found it becomes the relative path Exe\Dll, which the later File.Exists resolves against
        /// the current directory.
        /// </summary>
        private static string GetYSRDllPath()
        {
            string strYSRPath = string.Empty;
            strYSRPath = GetYSRPath();
            //インストールパスにdllを検索する
            return MMakePath(strYSRPath + "Exe") + "Dll";
        }

        private static string GetYSRPath()
        {
            string strFilePath = string.Empty;
            // Drives are tried in this order and the first existing folder wins; if none exists
            // the method returns an empty string.
            String[] drives = { "D:\\YSR2000", "C:\\YSR2000", "E:\\YSR2000", "F:\\YSR2000" };

            //フォルダ指定
            foreach (string drive in drives)
            {
                if (Directory.Exists(drive))
                {
                    //ドライブ取得する
                    strFilePath = MMakePath(drive);
                    break;
                }
            }
            return strFilePath;
        }

        /// <summary>
        /// フォルダパスを正規化する
        /// </summary>
        private static string MMakePath(string strSrc)
        {
            string strWork = string.Empty;
            int intLen = strSrc.Length;

            // Appends a backslash only when it is missing: "C:\A" becomes "C:\A\", "C:\A\" stays
            // as it is, and an empty input stays empty rather than becoming "\".
            if (intLen > 0)
            {
                if (strSrc[intLen - 1] != '\\')
                {
                    strWork = strSrc + @"\";
                }
                else
                {
                    strWork = strSrc;
                }
            }
            return strWork;
        }

        /*--------------------------------------------------------------------------------------
                '機能    ：Dllのロード
                '関数名  ：LoadDll
                '--------------------------------------------------------------------------------------*/

        public static bool LoadDll()
        {

            // Once the assembly field is set, later calls return at once and reuse the manager
            // from the first load, so the repeated calls from every public method do not load the
            // DLL again.
            if (m_Assembly != null)
            {
                return true;
            }

            string strDllPath = Path.Combine(GetYSRDllPath(), "UBDocument.Database.dll");
            // Falls back to the program's base directory when the install location has no copy;
            // that path is not checked, so a missing file shows up as an exception from LoadFrom,
            // caught below as false.
            if (!File.Exists(strDllPath))
            {
                strDllPath = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "UBDocument.Database.dll");
            }
            if (strDllPath == "")
            {
                return false;
            }
            try
            {
                m_Assembly = Assembly.LoadFrom(strDllPath);
                // GetType returns null for an unknown type name, and either null makes the
                // constructor lookup below throw, so the load reports false.
                m_Type = m_Assembly.GetType("UBDocument.Database.DatabaseManager");
                Type programType = m_Assembly.GetType("UBDocument.Database.ProgramType");
                Type[] types = { programType };
                object[] constructorArgs = { 0 };
                // Looks up the constructor whose single parameter is ProgramType and invokes it
                // with 0; the resulting object serves every later ExecuteDataSet and
                // ExecuteNonQuery call.
                m_obj = m_Type.GetConstructor(types).Invoke(constructorArgs);
                // PostgreSQLかを取得
                PropertyInfo pi = m_Type.GetProperty("UsingPostgreSql");
                // A manager without the UsingPostgreSql property counts as not PostgreSQL, which
                // selects the TOP 1 query form in LoadYoyangNum.
                _usingPostgreSql = pi != null && (bool)pi.GetValue(m_obj, null);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 洋庸コードを取得
        /// </summary>
        public static string LoadYoyangNum()
        {
            string num = "";

            try
            {
                // dllロード
                bool blDllLoad = YsrAuthDataLoader.LoadDll();
                if (!blDllLoad)
                {
                    return num;
                }

                // ExecuteDataSet is looked up by name alone, so more than one public overload of
                // that name would make GetMethod throw AmbiguousMatchException, which ends up as
                // an empty result.
                MethodInfo mi = m_Type.GetMethod("ExecuteDataSet");
                var sql = new StringBuilder();
                // PostgreSQL gives "SELECT  YOYANGNUM FROM DBA.HOSINFO LIMIT 1"; otherwise the
                // text is "SELECT TOP 1 YOYANGNUM FROM DBA.HOSINFO ".
                sql.Append("SELECT " + (_usingPostgreSql ? string.Empty : "TOP 1") +  " YOYANGNUM ");
                sql.Append("FROM DBA.HOSINFO " + (_usingPostgreSql ? "LIMIT 1" : string.Empty));
                object[] objs = { sql.ToString() };
                DataSet ds = (DataSet)(mi.Invoke(m_obj, objs));

                // If the data set has no table named "result", the lookup yields null and the
                // resulting exception becomes an empty string; a database NULL also comes back as
                // an empty string from Convert.ToString.
                if (ds.Tables["result"].Rows.Count > 0)
                {
                    num = Convert.ToString(ds.Tables["result"].Rows[0]["YOYANGNUM"]);
                }
            }
            catch
            {
                num = "";
            }

            return num;
        }

        /// <summary>
        /// 認証データを取得
        /// </summary>
        public static string LoadAccessToken()
        {
            string num = "";

            try
            {
                // dllロード
                bool blDllLoad = YsrAuthDataLoader.LoadDll();
                if (!blDllLoad)
                {
                    return num;
                }

                MethodInfo mi = m_Type.GetMethod("ExecuteDataSet");
                var sql = new StringBuilder();
                // No row limit or ordering is applied, and only the first returned row's TOKEN is
                // used.
                sql.Append("SELECT TOKEN ");
                sql.Append("FROM DBA.ZALRARENRSVTOKEN");
                object[] objs = { sql.ToString() };
                DataSet ds = (DataSet)(mi.Invoke(m_obj, objs));

                if (ds.Tables["result"].Rows.Count > 0)
                {
                    num = Convert.ToString(ds.Tables["result"].Rows[0]["TOKEN"]);
                }
            }
            catch
            {
                num = "";
            }
            return num;
        }

        /// <summary>
        /// PC一覧を取得
        /// </summary>
        public static List<string> LoadPCList()
        {
            List<string> pclist = new List<string>();
            try
            {
                // dllロード
                bool blDllLoad = YsrAuthDataLoader.LoadDll();
                if (!blDllLoad)
                {
                    return pclist;
                }

                MethodInfo mi = m_Type.GetMethod("ExecuteDataSet");
                var sql = new StringBuilder();
                sql.Append("SELECT PCID ");
                sql.Append("FROM DBA.PCINFO ");
                // Only PCs whose JINRYO column equals 1 are listed.
                sql.Append("WHERE JINRYO = 1");
                object[] objs = { sql.ToString() };
                DataSet ds = (DataSet)(mi.Invoke(m_obj, objs));

                if (ds.Tables["result"].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables["result"].Rows)
                    {
                        // If a conversion fails partway through, the catch below still returns the
                        // rows already added, so the list can be partial rather than empty.
                        pclist.Add(Convert.ToString(row["PCID"]));
                    }
                }

            }
            catch
            {
               
            }
            return pclist;
        }

        /// <summary>
        /// FOptionの登録
        /// </summary>
        public static bool SaveFOption(FOption option)
        {
            try
            {
                // dllロード
                bool dllLoad = YsrAuthDataLoader.LoadDll();
                if (!dllLoad)
                {
                    return false;
                }
                // A loaded row with the same room, user and section, compared by exact string
                // equality, is updated; otherwise a new row is inserted. Because LoadFOptions
                // gives an empty list on any read error, such an error leads to an insert attempt.
                // Loaded keys are empty strings, never null, so a null key in option matches
                // nothing and also goes to insert.
                if (LoadFOptions().Any(x => x.SetupRoom.Equals(option.SetupRoom) && x.SetupUser.Equals(option.SetupUser) && x.SetupSect.Equals(option.SetupSect)))
                {
                    return UpdateFOption(option);
                }
                return InsertFOption(option);
            }
            catch (Exception)
            {
            }

            // Reached after any exception, including a null option when the table has rows.
            return false;
        }

        /// <summary>
        /// オプションテーブルを取得
        /// </summary>
        private static IList<FOption> LoadFOptions()
        {
            var result = new List<FOption>();
            try
            {
                // dllロード
                bool blDllLoad = YsrAuthDataLoader.LoadDll();
                if (!blDllLoad)
                {
                    return result;
                }

                MethodInfo method = m_Type.GetMethod("ExecuteDataSet");
                string sql = "SELECT * FROM DBA.FOPTION;";
                object[] objs = { sql };
                DataSet ds = (DataSet)(method.Invoke(m_obj, objs));

                if (ds.Tables["result"].Rows.Count > 0)
                {
                    // Columns are read by name, so the table must have SetupRoom, SetupUser,
                    // SetupSect and SetupValue, and Convert.ToString turns database NULLs into
                    // empty strings.
                    result.AddRange(ds.Tables["result"].Rows.Cast<DataRow>().Select(row => new FOption
                    {
                        SetupRoom = Convert.ToString(row["SetupRoom"]),
                        SetupUser = Convert.ToString(row["SetupUser"]),
                        SetupSect = Convert.ToString(row["SetupSect"]),
                        SetupValue = Convert.ToString(row["SetupValue"]),
                    }));

                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// FOptionの値を更新
        /// </summary>
        /// <param name="option"></param>
        private static bool UpdateFOption(FOption option)
        {
            try
            {
                // dllロード
                bool dllLoad = YsrAuthDataLoader.LoadDll();
                if (!dllLoad)
                {
                    return false;
                }
                MethodInfo mi = m_Type.GetMethod("ExecuteNonQuery");
                // All four values pass through QuotedString, so any single quotes inside them are
                // doubled before they reach the SQL text.
                string sql = @"
UPDATE 
    DBA.FOPTION
SET
    SETUPVALUE = " + QuotedString(option.SetupValue) + @"
WHERE
    SETUPROOM = " + QuotedString(option.SetupRoom) + @"
    AND SETUPUSER = " + QuotedString(option.SetupUser) + @"
    AND SETUPSECT = " + QuotedString(option.SetupSect) + @"
    ";
                object[] objs = { sql };
                // Success means at least one row was changed; a return value that is not an int
                // makes the cast throw, which also yields false.
                return (int)mi.Invoke(m_obj, objs) > 0;
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// FOptionを挿入
        /// </summary>
        /// <param name="option"></param>
        private static bool InsertFOption(FOption option)
        {
            try
            {
                // dllロード
                bool dllLoad = YsrAuthDataLoader.LoadDll();
                if (!dllLoad)
                {
                    return false;
                }

                MethodInfo mi = m_Type.GetMethod("ExecuteNonQuery");
                // The VALUES order matches the column list: room, user, section, value.
                string sql = @"INSERT INTO DBA.FOPTION(SETUPROOM, SETUPUSER, SETUPSECT, SETUPVALUE)
VALUES(" + QuotedString(option.SetupRoom) + ", " + QuotedString(option.SetupUser) + ", " + QuotedString(option.SetupSect) + ", " + QuotedString(option.SetupValue) + ");";
                object[] objs = { sql };

                return (int)mi.Invoke(m_obj, objs) > 0;
            }
            catch (Exception)
            {
            }

            return false;
        }

        private static string QuotedString(object value)
        {
            // Wraps the text in single quotes and doubles any inside, so it's becomes 'it''s';
            // null becomes the bare keyword NULL, unquoted.
            return value != null ? "'" + Convert.ToString(value).Replace("'", "''") + "'" : "NULL";
        }

    }
}
