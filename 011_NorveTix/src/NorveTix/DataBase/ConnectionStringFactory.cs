/*
 * Builds the connection string once and caches it. The provider kind and host settings come from
 * key=value lines in the ini file, and the login pair comes from one native call whose output is
 * decrypted by a second native call. The provider kind is re-read from the file on every access,
 * while the connection string stays fixed after the first successful build.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using LanmeVia.CommonType;
using LanmeVia.Util;

namespace NorveTix.DataBase
{
    /// <summary>
    /// 의사랑 설치 폴더의 DBServer.ini 로 EMR DB 종류와 연결 문자열을 정한다.
    /// 로그인은 YSRSConst.dll / YSRCrypto.dll 에서 얻는다.
    /// </summary>
    public static class ConnectionStringFactory
    {
        private const string IniFileName = "DBServer.ini";
        private const string EncKey = "678352346";
        /// <summary>
        /// StringBuilder capacity passed to each native call as its output buffer size.
        /// </summary>
        private const int Capacity = 2048;
        /// <summary>
        /// Placeholders in order: host, port, user, password; the database name and timeouts are
        /// fixed.
        /// </summary>
        private const string PostgreSqlConnectionStringFormat = "Host={0};Port={1};Username={2};Password={3};Database=ysr2000;Timeout=30;CommandTimeout=60;ApplicationName=AlromexKiosk;";
        /// <summary>
        /// Placeholders in order: engine name, user, password, communication links.
        /// </summary>
        private const string SybaseConnectionStringFormat = "DatabaseName=YSR2000;EngineName={0};uid={1};pwd={2};LINKs={3};";

        [DllImport("YSRSConst.dll", EntryPoint = "GetDBConstData", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern bool GetDBConstData(int index, StringBuilder userId, StringBuilder password);

        [DllImport("YSRSConst.dll", EntryPoint = "GetPgDBConstData", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern bool GetPgDBConstData(int index, StringBuilder userId, StringBuilder password);

        [DllImport("YSRCrypto.dll", EntryPoint = "YSRDecryptCommon", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern bool YSRDecryptCommon(StringBuilder key, StringBuilder encryptedText, StringBuilder decryptedText);

        /// <summary>
        /// Stays null until a build succeeds; a build that throws leaves it null, so the next
        /// access tries again.
        /// </summary>
        private static string _connectionString;

        public static DbProviderTypes DbProviderType
        {
            // Any DBMSKind other than PostgreSql (case-insensitive), including a missing key,
            // means Sybase; every read opens the ini file.
            get { return GetIniValue("DBMSKind").Equals("PostgreSql", StringComparison.OrdinalIgnoreCase) ? DbProviderTypes.PostgreSql : DbProviderTypes.Sybase; }
        }

        public static bool UsingPostgreSql
        {
            get { return DbProviderType == DbProviderTypes.PostgreSql; }
        }

        public static string AlromexConnectionString
        {
            get
            {
                // A cached value is returned without touching the ini file or the native
                // libraries.
                if (_connectionString != null)
                {
                    return _connectionString;
                }

                var userId = new StringBuilder(Capacity);
                var password = new StringBuilder(Capacity);
                // The native function that matches the current provider kind fills both buffers
                // with the encrypted user and password text.
                var found = UsingPostgreSql ? GetPgDBConstData(0, userId, password) : GetDBConstData(0, userId, password);
                if (!found)
                {
                    throw new InvalidOperationException("DB 로그인 정보를 얻지 못했습니다.");
                }

                // A failed decryption gives an empty user or password instead of an exception, so
                // a bad login only shows up when a connection is opened.
                _connectionString = UsingPostgreSql
                    ? string.Format(PostgreSqlConnectionStringFormat, GetIniValue("PGHostIpAddress"), GetIniValue("PGPort"), Decrypt(userId), Decrypt(password))
                    : string.Format(SybaseConnectionStringFormat, GetIniValue("EngineName"), Decrypt(userId), Decrypt(password), GetIniValue("CommLinks"));
                return _connectionString;
            }
        }

        private static string Decrypt(StringBuilder encryptedText)
        {
            var decText = new StringBuilder(Capacity);
            // Returns an empty string when the native decrypt reports failure; the key is passed
            // in a fresh buffer on each call.
            return YSRDecryptCommon(new StringBuilder(EncKey), encryptedText, decText) ? decText.ToString() : string.Empty;
        }

        private static string GetIniValue(string key)
        {
            // The ini path is resolved on every call, so later edits to the file are seen by later
            // reads.
            var iniPath = Path.Combine(PathUtil.GetYsrPath(), IniFileName);
            if (!File.Exists(iniPath))
            {
                throw new FileNotFoundException("의사랑 데이터베이스 연결 설정 정보(DBServer.ini)를 조회할 수 없습니다.", iniPath);
            }

            // Read as code page 949; the first line that starts with key= wins, matched
            // case-insensitively, and sections are not considered.
            var line = File.ReadLines(iniPath, Encoding.GetEncoding(949)).FirstOrDefault(l => l.StartsWith(key + "=", StringComparison.OrdinalIgnoreCase));
            // Everything after the first '=' is trimmed and returned, e.g. "PGPort= 5432 " gives
            // "5432"; a missing key gives an empty string.
            return line == null ? string.Empty : line.Substring(line.IndexOf('=') + 1).Trim();
        }
    }
}
