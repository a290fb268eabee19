/*
 * Holds the session's database-backed state: hospital rows, user and group lists, the logged-in
 * user, and settings read from the FOPTION table such as server addresses, ports, the last backup
 * date and a tool version. LoadInitData fills the lists first, so that Login and the
 * hospital-number properties have rows to search; a successful Login then sets m_loginUser, which
 * the user properties read. HealthCheck and PgHealthCheck run on pool tasks and store liveness
 * flags in plain properties that are read elsewhere. Each load method returns early and leaves its
 * fields unchanged when UBYsrDataConnection.YsrDBConnection is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValdaLin.Control;
using System.Windows.Forms;
using System.Net;
using System.Threading.Tasks;
using Dapper;
using ValdaLin.Properties;
using TorreLio.Model;

namespace ValdaLin.Data
{
    public class ExpressData
    {
        /// <summary>
        /// Null until LoadUserInfo runs with a connection; while it is null, Login returns false
        /// without showing any message.
        /// </summary>
        protected List<UserInfoData> m_userInfoes;
        protected List<HosInfoData> m_hospitals;
        protected List<GroupInfoData> m_groupInfoes;

        /// <summary>
        /// Set only by a successful Login; while it is null the user properties return "" or 0, and
        /// User returns null.
        /// </summary>
        protected UserInfoData m_loginUser;

        /// <summary>
        /// Order matters: hospitals and users must be in memory before Login or the hospital-number
        /// properties search them, and the FOPTION settings are read last.
        /// </summary>
        public void LoadInitData()
        {
            LoadHosInfo();
            LoadUserInfo();
            LoadFOptionData();
        }

        public List<HosInfoData> Hospitals
        {
            get { return m_hospitals; }
        }

        public List<UserInfoData> UserInfoes
        {
            get { return m_userInfoes; }
        }

        public List<GroupInfoData> GroupInfoes
        {
            get { return m_groupInfoes; }
        }

        public string Hospital
        {
            get
            {
                // Only the first hospital row is used, even if HOSINFO holds several.
                if (m_hospitals != null && m_hospitals.Count > 0)
                {
                    return m_hospitals[0].HName;
                }
                else
                {
                    return "";
                }
            }
        }

        public bool Login(string userid, string password)
        {
            if (m_userInfoes != null)
            {
                // CompareTo is a culture-aware comparison, not ordinal equality; the first match
                // in the UNAME-ordered list wins.
                UserInfoData userInfo = m_userInfoes.FirstOrDefault(x => x.userid.CompareTo(userid) == 0);

                if (userInfo != null)
                {
                    // A user with accessDeny 1 is refused with a warning box before any password
                    // check runs.
                    if ((userInfo.accessDeny == 1)) 
                    {
                        UBMsgBox mb = new UBMsgBox { MsgIcon = Resources.MsgWarning };
                        mb.Show("사용 중지된 사용자ID입니다.", "알림", MessageBoxButtons.OK);
                        return false;
                    }
                    else if (UBLoginProcess.CheckPasswordInitializeUser(userid, userInfo.password, (userInfo.accessDeny == 1) ? true : false))
                    {   // 비밀번호가 없는 사용자인경우
                        // Reached when CheckPasswordInitializeUser accepts the user, so the typed
                        // password is not consulted; its third argument is always false here,
                        // because accessDeny 1 has already returned above.
                        m_loginUser = userInfo;
                        return true;
                    }
                    else if (UBLoginProcess.CheckUserLogin(userInfo, password))
                    {
                        m_loginUser = userInfo;
                        return true;
                    }
                }
                else
                {
                    // An unknown id gets a warning box and false.
                    UBMsgBox mb = new UBMsgBox { MsgIcon = Resources.MsgWarning };
                    mb.Show("사용자ID를 잘못입력하셨습니다.", "알림", MessageBoxButtons.OK);
                    return false;
                }
            }

            // Reached when no users are loaded or both password checks reject the user; no message
            // box is shown on these paths.
            return false;
        }

#region Data Loading

        public void LoadHosInfo()
        {
            // With no connection, m_hospitals keeps its old value, which is null before the first
            // load.
            var conn = UBYsrDataConnection.YsrDBConnection;
            if (conn == null)
            {
                return;
            }

            string sql = "SELECT YOYANGNUM, HNAME,ADDRESS,SUJNUM FROM HOSINFO;";

            // Dapper maps columns to HosInfoData's public fields by name, ignoring case, so
            // YOYANGNUM fills yoyangnum.
            var result = conn.Query<HosInfoData>(sql);
            m_hospitals = result.AsList();
        }

        public void LoadUserInfo()
        {
            var conn = UBYsrDataConnection.YsrDBConnection;
            if (conn == null)
            {
                return;
            }

            // GROUPID and PINFOADMIN come from per-user correlated subqueries; ORDER BY UNAME sets
            // the order in which Login's FirstOrDefault scans.
            string sql = "SELECT A.USERID, PASSWORD,UNAME,YOYANGNUM,(SELECT GROUPID FROM GROUPUSER WHERE USERID = A.USERID) AS GROUPID,ACCESSDENY,PWDINVALID,PWDSETDATE,(SELECT PINFOADMIN FROM ACCESSLEVEL WHERE USERID = A.USERID) AS PINFOADMIN FROM USERINFO A ORDER BY UNAME;";

            var result = conn.Query<UserInfoData>(sql);
            m_userInfoes = result.AsList();

            // Group id 0 is rewritten to -1, so after loading, -1 marks a user without a group and
            // GroupID's 0 is left to mean that no one is logged in.
            for (int i=0; i<m_userInfoes.Count; i++)
            {
                if (m_userInfoes[i].groupID == 0)
                {
                    m_userInfoes[i].groupID = -1;
                }
            }

            // Only groups with ISUSE = 1 are kept, so a user's groupID may name a group that is
            // absent from GroupInfoes.
            sql = "SELECT GROUPID,GROUPNAME FROM GROUPITEM WHERE ISUSE = 1 ORDER BY GROUPID;";

            var result2 = conn.Query<GroupInfoData>(sql);
            m_groupInfoes = result2.AsList();
        }

        public string DBSize
        {
            get
            {
                var conn = UBYsrDataConnection.YsrDBConnection;
                if (conn == null)
                {
                    return "";
                }

                // Size in bytes is PageSize times FileSize; under PostgreSQL it sums relpages, a
                // planner estimate refreshed by VACUUM and ANALYZE, times block_size, e.g. 1000
                // pages × 8192 = 8,192,000 bytes.
                string sql = "select db_property('PageSize') * db_property('FileSize')";
                if (UBYsrDataConnection.UsingPostgreSql)
                {
                    sql = "select sum(relpages) * current_setting('block_size')::int8 as pg_database_size from pg_class";
                }

                var result = conn.Query<double>(sql);
                List<double> list = result.ToList();
                double size = 0.0;

                // An empty result leaves size at 0.0, which is still passed to UBFile.GetSize, and
                // that call's string is returned.
                if (list.Any())
                {
                    size = list.AsList()[0];
                }

                var dbSize = UBFile.GetSize(size);
                return dbSize;
            }
        }

        public string DBServer
        {
            get
            {
                var conn = UBYsrDataConnection.YsrDBConnection;
                if (conn == null)
                {
                    return "";
                }

                string sql = "select property('TcpIpAddresses')";
                if (UBYsrDataConnection.UsingPostgreSql)
                {
                    // inet_server_addr gives the server address the connection reached, or NULL
                    // when the connection uses a Unix socket.
                    sql = "select host(inet_server_addr())";
                }
                var result = conn.Query<string>(sql);
                List<string> list = result.ToList();
                string server = "";

                // postgresql 서버의 현재 ip주소
                if (UBYsrDataConnection.UsingPostgreSql)
                {
                    if (!list.Any())
                    {
                        return string.Empty;
                    }

                    foreach (string address in list)
                    {
                        // Each address goes through a reverse DNS lookup, which blocks on the
                        // network, and the resolved host's whole address list is scanned.
                        foreach (var ipAddress in Dns.GetHostEntry(IPAddress.Parse(address)).AddressList)
                        {
                            if (ipAddress.ToString().Equals("::1"))
                            {
                                continue;
                            }

                            // Loopback ::1 and link-local, multicast, site-local and Teredo IPv6
                            // entries are skipped; the first remaining entry, IPv4 included, is
                            // returned.
                            if (ipAddress.IsIPv6LinkLocal ||
                                ipAddress.IsIPv6Multicast ||
                                ipAddress.IsIPv6SiteLocal ||
                                ipAddress.IsIPv6Teredo)
                            {
                                continue;
                            }

                            return ipAddress.ToString();
                        }
                    }
                }
                else
                {
                    if (list.Any())
                    {
                        server = list.AsList()[0];
                    }

                    // [localhost:8001;host:8001]
                    int sp = server.IndexOf(":");
                    // Strips the first port found from every address: for
                    // "localhost:8001;host:8001", sp is 9, ep is 14, and ":8001" is removed
                    // everywhere, leaving "localhost;host"; a single entry with no ';' keeps its
                    // port.
                    if (sp != -1)
                    {
                        int ep = server.IndexOf(";", sp);
                        if (ep != -1)
                        {
                            string defaultPort = server.Substring(sp, ep - sp);
                            server = server.Replace(defaultPort, "");
                        }
                    }
                }

                // Under PostgreSQL this line is reached only when every resolved address was
                // skipped, which gives "".
                return server;
            }
        }

        protected void LoadFOptionData()
        {
            var conn = UBYsrDataConnection.YsrDBConnection;
            if (conn == null)
            {
                return;
            }

            string sql;
            IEnumerable<string> result;

            // Each setting takes the first matching FOPTION row; a missing row leaves the
            // property's earlier value in place, which matters when HealthCheck calls this method
            // again.
            sql = "SELECT SETUPVALUE FROM FOPTION WHERE SETUPSECT='ServerIP'";
            result = conn.Query<string>(sql);
            if (result.Count() > 0)
            {
                MessageServer = result.AsList()[0];
            }

            sql = "SELECT SETUPVALUE FROM FOPTION WHERE SETUPSECT='Live Service Port'";
            result = conn.Query<string>(sql);
            if (result.Count() > 0)
            {
                // Convert.ToInt16 throws on text that is not a number or is above 32767, and that
                // exception leaves the later settings unread.
                MessageServerPort = Convert.ToInt16(result.AsList()[0]);
            }

            sql = "SELECT SETUPVALUE FROM FOPTION WHERE SETUPSECT='Live Service IP' AND SETUPROOM='FINALE' AND SETUPUSER='FINALE'";
            result = conn.Query<string>(sql);
            if (result.Count() > 0)
            {
                LiveServiceServer = result.AsList()[0];
            }

            sql = "SELECT SETUPVALUE FROM FOPTION WHERE SETUPSECT='UBRSServerIP'";
            result = conn.Query<string>(sql);
            if (result.Count() > 0)
            {
                UBRSServer = result.AsList()[0];
            }

            sql = "SELECT SETUPVALUE FROM FOPTION WHERE SETUPSECT='UBRSServerPort'";
            result = conn.Query<string>(sql);
            if (result.Count() > 0)
            {
                UBRSServerPort = Convert.ToInt16(result.AsList()[0]);
            }
            
            sql = "SELECT SETUPVALUE FROM FOPTION WHERE SETUPSECT='LAST BACKUP DATE'";
            result = conn.Query<string>(sql);
            if (result.Count() > 0)
            {
                // Substring(0, 10) needs at least ten characters; the parse below reads the year
                // at 0–3, the month at 5–6 and the day at 8–9, matching a yyyy-MM-dd shape.
                LastBackupDate = result.AsList()[0].Substring(0, 10);
            }

            if (!String.IsNullOrEmpty(LastBackupDate))
            {
                var LBDate = new DateTime(Convert.ToInt32(LastBackupDate.Substring(0, 4)),
                                          Convert.ToInt32(LastBackupDate.Substring(5, 2)),
                                          Convert.ToInt32(LastBackupDate.Substring(8, 2)));
                // More than two whole days since the backup sets NeedBackup: a backup three days
                // ago gives 3 > 2 and true, while two days ago gives false.
                if ((DateTime.Today - LBDate).Days > 2)
                {
                    NeedBackup = true;
                }
                else
                {
                    NeedBackup = false;
                }
            }

            // An aggregate max always returns one row, so LastToolVersion is replaced on every
            // call, possibly by null when no TETBL4/5/6 row with EXECHK 'Y' exists.
            sql = string.Format("select max(VERSION) as VERSION from TOOLLIST WHERE " +
                "(upper(substring(TOOLNAME, 1, 6)) = 'TETBL4' OR UPPER(SUBSTRING(TOOLNAME,1,6)) = 'TETBL5' OR UPPER(SUBSTRING(TOOLNAME,1,6)) = 'TETBL6') AND " +
                "(EXECHK='Y') ORDER BY VERSION DESC");
            result = conn.Query<string>(sql);
            if (result.Count() > 0)
            {
                LastToolVersion = result.AsList()[0];
            }

            sql = "SELECT SETUPVALUE FROM FOPTION WHERE SETUPSECT='PGHostIpAddress'";
            result = conn.Query<string>(sql);
            if (result.Count() > 0)
            {
                DbServer = result.AsList()[0];
            }
        }

        public void HealthCheck()
        {
            // Runs on a pool thread and is not awaited; the two checks use the addresses loaded by
            // the previous FOPTION read, so a reload here only affects the next call.
            Task.Factory.StartNew(() =>
            {
                IsMessageServerLive = HealthCheckMessageServer;
                IsUBRsServerLive = HealthCheckUBRSServer;
                LoadFOptionData();
            });
        }

        public void PgHealthCheck()
        {
            Task.Factory.StartNew(() =>
            {
                // Nothing is checked without PostgreSQL; the HA check runs only when ExistsSlot is
                // true, and otherwise IsDbHaStatusLive keeps its last value, which is false at
                // start.
                if (UBYsrDataConnection.UsingPostgreSql)
                {
                    IsWalArchiveLive = HealthCheckWalArchiveStatus;
                    if (UBHealthChecker.ExistsSlot())
                    {
                        IsDbHaStatusLive = HealthCheckDbHaStatus;
                    }
                }
            });
        }
        #endregion Data Loading


        #region Member Variables

        public string UserID
        {
            get
            {
                if (m_loginUser != null)
                {
                    return m_loginUser.userid;
                }
                else
                {
                    return "";
                }
            }
        }

        public string UserName
        {
            get
            {
                if (m_loginUser != null)
                {
                    return m_loginUser.uname;
                }
                else
                {
                    return "";
                }
            }
        }

        public string UserPassword
        {
            get
            {
                if (m_loginUser != null)
                {
                    return m_loginUser.password;
                }
                else
                {
                    return "";
                }
            }
        }

        public UserInfoData User
        {
            get { return m_loginUser; }
        }

        public int GroupID
        {
            get
            {
                if (m_loginUser != null)
                {
                    return m_loginUser.groupID;
                }
                else
                {
                    return 0;
                }
            }
        }

        public string HosNumber
        {
            get
            {
                string hosNumber = "";

                if (m_loginUser != null)
                {
                    hosNumber = m_loginUser.yoyangnum;
                }

                // The logged-in user's number wins; an empty or missing one falls back to the
                // first hospital row.
                if (String.IsNullOrEmpty(hosNumber))
                {
                    if (m_hospitals.Count > 0)
                    {
                        hosNumber = m_hospitals[0].yoyangnum;
                    }
                }

                return hosNumber;
            }
        }

        public string BizNumber
        {
            get
            {
                string bizNumber = "";

                string hosNumber = "";

                if (m_loginUser != null)
                {
                    hosNumber = m_loginUser.yoyangnum;
                }

                // Without a user number, the first hospital's sujnum is used; with one, the
                // hospital whose yoyangnum equals it supplies sujnum.
                if (String.IsNullOrEmpty(hosNumber))
                {
                    if (m_hospitals.Count > 0)
                    {
                        bizNumber = m_hospitals[0].sujnum;
                    }
                }
                else
                {
                    bizNumber = m_hospitals.FirstOrDefault(x => x.yoyangnum == hosNumber).sujnum;
                }

                return bizNumber;
            }
        }

        public string HosAddr
        {
            get
            {
                string hosAddr = "";

                string hosNumber = "";
                if (m_loginUser != null)
                {
                    hosNumber = m_loginUser.yoyangnum;
                }

                // Same choice as BizNumber, returning the address column instead.
                if (String.IsNullOrEmpty(hosNumber))
                {
                    if (m_hospitals.Count > 0)
                    {
                        hosAddr = m_hospitals[0].address;
                    }
                }
                else
                {
                    hosAddr = m_hospitals.FirstOrDefault(x => x.yoyangnum == hosNumber).address;
                }

                return hosAddr;
            }
        }

        public string MessageServer { get; set; }
        public int MessageServerPort { get; set; }
        public string LiveServiceServer { get; set; }
        public string UBRSServer { get; set; }
        public int UBRSServerPort { get; set; }

        public bool IsMessageServerLive { get; set; }
        public bool IsUBRsServerLive { get; set; }

        /// <summary>
        /// Each read performs a live check against the stored address and port, while
        /// IsMessageServerLive only keeps the last result HealthCheck stored.
        /// </summary>
        public bool HealthCheckMessageServer
        {
            get { return UBHealthChecker.IsALive(MessageServer, MessageServerPort); }
        }

        public bool HealthCheckUBRSServer
        {
            get { return UBHealthChecker.IsALive(UBRSServer, UBRSServerPort); }
        }

        public string LastBackupDate { get; set; }
        public string LastToolVersion { get; set; }

        public bool NeedBackup { get; set; }

        #endregion Member Variables

        #region PostgreSQL
        public string DbServer { get; set; }

        public bool IsWalArchiveLive { get; set; }

        public bool HealthCheckWalArchiveStatus
        {
            get { return UBHealthChecker.IsALiveWalStatus(); }
        }

        public bool IsDbHaStatusLive { get; set; }

        /// <summary>
        /// Passes the shared _dbHaStatusDictionary, the same instance that DbHaStatus returns.
        /// </summary>
        public bool HealthCheckDbHaStatus
        {
            get { return UBHealthChecker.IsALiveHaStatus(_dbHaStatusDictionary); }
        }

        /// <summary>
        /// Each read reruns the HA check on the shared dictionary, discards its bool result, and
        /// returns that same instance rather than a copy.
        /// </summary>
        public Dictionary<string, bool> DbHaStatus
        {
            get
            {
                if (this._dbHaStatusDictionary == null)
                {
                    this._dbHaStatusDictionary = new Dictionary<string, bool>();
                }

                UBHealthChecker.IsALiveHaStatus(this._dbHaStatusDictionary);

                return this._dbHaStatusDictionary;
            }
        }

        private Dictionary<string, bool> _dbHaStatusDictionary = new Dictionary<string, bool>();
        #endregion PostgreSQL
    }
}
