/*
 * Decides whether the database runs on Sybase SQL Anywhere or PostgreSQL and opens a connection to
 * it. The choice comes from DBMSKind in DBServer.ini, found in the folder UBYsrFolder returns, and
 * is cached in a static field after the first read. Credentials come encrypted from a native
 * library by slot index 0 or 1 and are decrypted through another native call before going into a
 * connection string. When no Sybase connection opens, the code tries PostgreSQL and, if its
 * foption table records a completed ClosingResult, switches the cached type and rewrites the ini
 * to PostgreSQL.
 */
using Dapper;
using iAnywhere.Data.SQLAnywhere;
using Npgsql;
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using ValdaLin.Data;
using static ValdaLin.Model.Constants;

namespace ValdaLin
{
    public class UBYsrDataConnection
    {
        #region Constants
        private const string IniFileName = "DBServer.ini";
        private const string EncKey = "678352346";
        /// <summary>
        /// Buffer size in characters for each string the native functions write back.
        /// </summary>
        private const int Capacity = 2048;
        private const string PostgreSqlConnectionStringFormat = "Host={0};Port={1};Username={2};Password={3};Database=ysr2000;Timeout={4};CommandTimeout={5};ApplicationName={6};";
        #endregion

        #region Native Methods
        [System.Runtime.InteropServices.DllImport("YSRSConst.dll", EntryPoint = "GetDBConstData", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern bool GetDBConstData(int index, StringBuilder userId, StringBuilder password);

        [System.Runtime.InteropServices.DllImport("YSRSConst.dll", EntryPoint = "GetPgDBConstData", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern bool GetPgDBConstData(int index, StringBuilder userId, StringBuilder password);

        [System.Runtime.InteropServices.DllImport("YSRCrypto.dll", EntryPoint = "YSRDecryptCommon", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern bool YSRDecryptCommon(StringBuilder key, StringBuilder encryptedText, StringBuilder decryptedText);
        #endregion

        #region Public Methods
        /// <summary>
        /// Wraps the native call with .NET strings; on failure it returns false and leaves userId
        /// and password unchanged. The connection methods use slots 0 and 1.
        /// </summary>
        public static bool GetDBConstData(int index, ref string userId, ref string password)
        {
            var uid = new StringBuilder(Capacity);
            var pwd = new StringBuilder(Capacity);

            if (!GetDBConstData(index, uid, pwd))
            {
                return false;
            }

            userId = uid.ToString();
            password = pwd.ToString();
            return true;
        }

        /// <summary>
        /// Same as GetDBConstData, but reads the PostgreSQL credential slots.
        /// </summary>
        public static bool GetPgDbConstData(int index, ref string userId, ref string password)
        {
            var uid = new StringBuilder(Capacity);
            var pwd = new StringBuilder(Capacity);

            if (!GetPgDBConstData(index, uid, pwd))
            {
                return false;
            }

            userId = uid.ToString();
            password = pwd.ToString();
            return true;
        }

        /// <summary>
        /// A failed native decryption gives an empty string, which then goes into the connection
        /// string as is.
        /// </summary>
        private static string Decrypt(string encryptedText, string key)
        {
            var decText = new StringBuilder(Capacity);

            if (!YSRDecryptCommon(new StringBuilder(key), new StringBuilder(encryptedText), decText))
            {
                return string.Empty;
            }

            return decText.ToString();
        }

        /// <summary>
        /// Decrypts with the class's fixed key; credential values from the native slots pass
        /// through here before use.
        /// </summary>
        public static string DecryptStr(string encText)
        {
            return Decrypt(encText, EncKey);
        }

        /// <summary>
        /// Every read goes through GetDbProviderType, which can throw when the install folder or
        /// ini file is missing.
        /// </summary>
        public static DbProviderTypes DbProviderType
        {
            get { return GetDbProviderType(); }
        }

        public static bool UsingPostgreSql
        {
            get { return DbProviderType == DbProviderTypes.PostgreSql; }
        }
        #endregion

        #region Private Methods
        private static DbProviderTypes GetDbProviderType()
        {
            // Unknown is the only value that triggers reading the ini, so once a type is cached
            // the file is not read again in this process.
            if (_dbProviderType != DbProviderTypes.Unknown)
            {
                return _dbProviderType;
            }

            var iniPath = FindDbServerIni;

            if (string.IsNullOrEmpty(iniPath))
            {
                throw new System.IO.FileNotFoundException(Messages.Errors.DBServerINIFileNotFound);
            }

            var ini = new IniFile(iniPath);
            var dbms = ini.GetString("DBMSKind");

            // The comparison ignores case, so the "POSTGRESQL" written by the Sybase fallback
            // reads back as PostgreSql; any other value selects Sybase.
            _dbProviderType = dbms.Equals("PostgreSql", StringComparison.OrdinalIgnoreCase) ? DbProviderTypes.PostgreSql : DbProviderTypes.Sybase;

            return _dbProviderType;
        }

        /// <summary>
        /// Never returns an empty path: a missing install folder or ini file raises an exception
        /// instead.
        /// </summary>
        private static string FindDbServerIni
        {
            get
            {
                var ysrPath = UBYsrFolder.GetFolder();

                if (string.IsNullOrEmpty(ysrPath))
                {
                    throw new System.IO.DirectoryNotFoundException(Messages.Errors.FailToFindYSR2000InstallPath);
                }

                var iniPath = System.IO.Path.Combine(ysrPath, IniFileName);

                if (!System.IO.File.Exists(iniPath))
                {
                    throw new System.IO.FileNotFoundException(Messages.Errors.DBServerINIFileNotFound);
                }

                return iniPath;
            }
        }
        #endregion

        private static DbProviderTypes _dbProviderType = DbProviderTypes.Unknown;
        public static IDbConnection YsrDB;

        /// <summary>
        /// 유비사랑 DB Connection
        /// </summary>
        public IDbConnection YsrConnection
        {
            // Each read builds a new connection, and checking the provider type first can throw.
            get
            {
                if (!UBYsrDataConnection.UsingPostgreSql)
                    return GetSybaseYsrConnection();
                else
                    return GetPostgreSqlYsrConnection();
            }
        }

        public IDbConnection GetSybaseYsrConnection()
        {
            SAConnection conn = null;

            // Without YSRCrypto.dll in the exe subfolder nothing is tried and null is returned.
            if (System.IO.File.Exists(System.IO.Path.Combine(UBYsrFolder.GetFolder(), @"exe\\YSRCrypto.dll")))
            {
                var iniPath = FindDbServerIni;
                if (System.IO.File.Exists(iniPath))
                {
                    var ini = new IniFile(iniPath);
                    var dbName = ini.GetString("EngineName");
                    var commLink = ini.GetString("CommLinks");
                    var dbConStrFormat = "DatabaseName=YSR2000;EngineName={0};uid={1};pwd={2};LINKs={3};" +
                        "PrefetchBuffer=2M;PrefetchRows=200;COMP=YES;COMPTH=3000;IDLE=1;Connection Timeout=3;Max Pool Size=2000";
                    var userId = string.Empty;
                    var pwd = string.Empty;

                    // Slots 0 and 1 are tried in order; a slot with no data is skipped, the first
                    // connection that opens ends the loop, and an exception resets conn to null
                    // before the next slot.
                    for (var i = 0; i <= 1; i++)
                    {
                        try
                        {
                            if (!GetDBConstData(i, ref userId, ref pwd))
                                continue;

                            conn = new SAConnection(string.Format(dbConStrFormat, dbName, DecryptStr(userId), DecryptStr(pwd), commLink));
                            conn.Open();
                            if (conn.State != ConnectionState.Open)
                                continue;

                            break;
                        }
                        catch (Exception e)
                        {
                            Trace.Write(e.Message);
                            conn = null;
                        }
                    }

                    // PostgreSQL is tried only when neither slot produced a connection object, and
                    // accepted only if CheckClosing finds the completed closing flag; then the
                    // cached provider and the ini's DBMSKind both switch so later calls go
                    // straight to PostgreSQL. Otherwise null is returned.
                    if (conn == null)
                    {
                        var pgConn = this.GetPostgreSqlYsrConnection(true);

                        if (pgConn != null && CheckClosing(pgConn))
                        {
                            _dbProviderType = DbProviderTypes.PostgreSql;
                            ini.WriteString("DBMSKind", "POSTGRESQL");

                            return pgConn;
                        }
                    }
                }
            }

            return conn;
        }

        public IDbConnection GetPostgreSqlYsrConnection(bool pgForcingConn = false)
        {
            NpgsqlConnection conn = null;

            if (System.IO.File.Exists(System.IO.Path.Combine(UBYsrFolder.GetFolder(), @"exe\\YSRCrypto.dll")))
            {
                var iniPath = FindDbServerIni;

                if (System.IO.File.Exists(iniPath))
                {
                    var ini = new IniFile(iniPath);
                    var pgHostIp = ini.GetString("PGHostIpAddress");
                    var pgHostName = ini.GetString("PGHostName");
                    var pgPort = ini.GetString("PGPort");
                    var userId = string.Empty;
                    var pwd = string.Empty;

                    // Each slot is tried first against PGHostIpAddress, then PGHostName, and a
                    // successful Open leaves the loop. An NpgsqlException on the IP only logs and
                    // moves on to the host name; one on the host name ends with null when this is
                    // slot 1 or slot 1 has no data. Other exception types are not caught here.
                    for (var i = 0; i <= 1; i++)
                    {
                        if (!GetPgDbConstData(i, ref userId, ref pwd))
                            continue;

                        // Timeout 30 and CommandTimeout 60 are seconds in Npgsql connection
                        // strings.
                        conn = new NpgsqlConnection(string.Format(PostgreSqlConnectionStringFormat, pgHostIp, pgPort, DecryptStr(userId), DecryptStr(pwd), 30, 60, "PRIRIDEX.exe"));
                        try
                        {
                            conn.Open();
                            if (conn.State != ConnectionState.Open)
                                continue;

                            break;
                        }
                        catch (NpgsqlException ex)
                        {
                            Trace.WriteLine(string.Format("[{0:yyyy-MM-dd HH:mm:ss}] {1}{2}{3}", DateTime.Now, ex.Message, Environment.NewLine, ex.StackTrace));
                        }
                        finally
                        {
                            // The finally block runs on break and continue too, so the connection
                            // leaving the loop is already closed; Dapper calls such as
                            // CheckClosing open and close it themselves.
                            conn.Close();
                        }

                        conn = new NpgsqlConnection(string.Format(PostgreSqlConnectionStringFormat, pgHostName, pgPort, DecryptStr(userId), DecryptStr(pwd), 30, 60, "PRIRIDEX.exe"));
                        try
                        {
                            conn.Open();
                            if (conn.State != ConnectionState.Open)
                                continue;

                            break;
                        }
                        catch (NpgsqlException ex)
                        {
                            Trace.WriteLine(string.Format("[{0:yyyy-MM-dd HH:mm:ss}] {1}{2}{3}", DateTime.Now, ex.Message, Environment.NewLine, ex.StackTrace));
                            if (i == 1 || !GetPgDbConstData(1, ref userId, ref pwd))
                                return null;
                        }
                        finally
                        {
                            conn.Close();
                        }
                    }

                    // Null when neither slot has credentials.
                    return conn;
                }
            }
            return conn;
        }

        /// <summary>
        /// True when foption holds a ClosingResult row with the completed value; the query yields 1
        /// or 0, and an empty result also counts as false through FirstOrDefault.
        /// </summary>
        private bool CheckClosing(IDbConnection conn)
        {
            var sqlText = @"
select case when exists (
    select setupvalue from foption
    where setupsect = 'ClosingResult' and setupvalue = '완료'
)
then 1 else 0 end;
";
            return conn.Query<int>(sqlText).FirstOrDefault() == 1;
        }

        /// <summary>
        /// Nothing is cached: each read creates a new instance and a new connection, so each caller
        /// gets its own.
        /// </summary>
        public static IDbConnection YsrDBConnection
        {
            get
            {
                return new UBYsrDataConnection().YsrConnection;
            }
        }

        /// <summary>
        /// Picks the command type from the current provider setting and casts the connection to
        /// match; any exception, including a failed cast or a dead connection, yields false.
        /// </summary>
        private static bool IsConnectionAlive(IDbConnection conn)
        {
            try
            {
                IDbCommand comm;

                if (UsingPostgreSql)
                {
                    comm = new NpgsqlCommand("SELECT 1", (NpgsqlConnection)conn);
                }
                else
                {
                    comm = new SACommand("SELECT 1", (SAConnection)conn);
                }

                comm.ExecuteScalar();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Creates the CLINICSCHEDULE table when absent and adds GROUPID and DISCOLOR to NOTICE,
        /// using Sybase syntax, or on PostgreSQL an equivalent script under the dba schema that
        /// replaces the Sybase text.
        /// </summary>
        [Obsolete]
        protected void CheckTable(IDbConnection conn)
        {
            var sqlText = @"
CREATE TABLE IF NOT EXISTS CLINICSCHEDULE (
    SID INTEGER DEFAULT AUTOINCREMENT PRIMARY KEY,
    TITLE VARCHAR(100) NOT NULL, 
    STARTDATE VARCHAR(8),
    STARTTIME VARCHAR(6),
    ENDDATE VARCHAR(8),
    ENDTIME VARCHAR(6),
    DISCOLOR INTEGER,
    CONTENT VARCHAR(2000),
    GROUPID INTEGER DEFAULT 0,
    RECDATE VARCHAR(8),
    USERID VARCHAR(20)
 );
                        IF (SELECT COUNT(*) FROM SYSCOLUMNS WHERE TNAME = 'NOTICE' AND CNAME='GROUPID') < 1 THEN
                        ALTER TABLE NOTICE ADD GROUPID INTEGER DEFAULT 0, 
                        ADD DISCOLOR INTEGER DEFAULT 0;
                        END IF";

            if (UsingPostgreSql)
            {
                sqlText = @"
CREATE TABLE IF NOT EXISTS dba.clinicschedule
(
    sid integer NOT NULL GENERATED BY DEFAULT AS IDENTITY ( INCREMENT 1 START 1 MINVALUE 1 MAXVALUE 2147483647 CACHE 1 ),
    title character varying(100) COLLATE pg_catalog.""default"" NOT NULL,
    startdate character varying(8) COLLATE pg_catalog.""default"",
    starttime character varying(6) COLLATE pg_catalog.""default"",
    enddate character varying(8) COLLATE pg_catalog.""default"",
    endtime character varying(6) COLLATE pg_catalog.""default"",
    discolor integer,
    content character varying(2000) COLLATE pg_catalog.""default"",
    groupid integer DEFAULT 0,
    recdate character varying(8) COLLATE pg_catalog.""default"",
    userid character varying(20) COLLATE pg_catalog.""default"",
    CONSTRAINT pk_clinicschedule_sid PRIMARY KEY(sid)
);

alter table notice 
add column if not exists GROUPID INTEGER default 0,
add column if not exists DISCOLOR INTEGER default 0;
";
            }

            conn.Execute(sqlText);
        }
    }
}
