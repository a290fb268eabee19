/*
 * Checks whether network endpoints are reachable and whether database replication is healthy.
 * IsALive opens a TCP connection to an IPv4 endpoint, and IsAliveURL sends an HTTP request with a
 * three-second timeout. The remaining checks share the connection from
 * UBYsrDataConnection.YsrDBConnection and use Dapper to query PostgreSQL system views: replication
 * slots, the pcinfo address table and the WAL archiver statistics. Most methods catch exceptions
 * and return false instead of throwing. IsALiveHaStatus also writes each slot's state into a
 * dictionary the caller supplies, so entries carry over between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using ValdaLin.Data;
using Dapper;

namespace ValdaLin
{
    public class UBHealthChecker
    {
        [DllImport("wininet.dll", SetLastError = true)]
        private static extern bool InternetGetConnectedState(out int lpdwFlags, int dwReserved);

        [DllImport("wininet.dll", SetLastError = true)]
        private static extern bool InternetCheckConnection(string lpszUrl, int dwFlags, int dwReserved);
        
        /// <summary>
        /// Returns true only if a blocking TCP connect to the given IPv4 address and port succeeds.
        /// A malformed address, a refused connection or any other exception gives false.
        /// </summary>
        public static bool IsALive(string ip, int port)
        {
            bool bResult = false;

            try
            {
                Socket sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                IPEndPoint ipep = new IPEndPoint(IPAddress.Parse(ip), port);
                // Connect blocks until the connection succeeds or the operating system reports
                // failure, because this code sets no timeout of its own.
                sock.Connect(ipep);
                if (sock.Connected)
                    bResult = true;

                sock.Close();
            }
            catch
            {
                bResult = false;
            }

            return bResult;
        }

        public static bool IsInternetConnect
        {
            get { 
                return true;
            }
        }

        /// <summary>
        /// Counts any HTTP response received within the timeout as alive. GetResponse throws a
        /// WebException for error status codes such as 404 or 500, for timeouts and for
        /// name-resolution failures, and all of these give false.
        /// </summary>
        public static bool IsAliveURL(string url)
        {
            bool bResult = false;

            try
            {
                HttpWebRequest hwrWebRequest = (HttpWebRequest)HttpWebRequest.Create(url);
                // With keep-alive off, the server is asked to close the connection after this
                // single probe.
                hwrWebRequest.KeepAlive = false;
                hwrWebRequest.Timeout = 3000; /* 3초 */
                // The response is disposed at once, because only its arrival matters and its
                // content is never read.
                using(HttpWebResponse response = (HttpWebResponse)hwrWebRequest.GetResponse())
                {
                    bResult = true;
                }
            }
            catch
            {
                return false;
            }

            return bResult;
        }
        
        /// <summary>
        /// Reads every replication slot, matches it to a PC through the IP address encoded in the
        /// slot name, and stores the slot's active flag in dbHaStatus under the key "pcid address".
        /// Returns false if there is no connection, if a query throws, or if any value in the
        /// dictionary is false. With no slots and an empty dictionary it returns true.
        /// </summary>
        public static bool IsALiveHaStatus(Dictionary<string, bool> dbHaStatus)
        {
            bool bResult = true;

            try
            {
                var conn = UBYsrDataConnection.YsrDBConnection;
                if (conn == null) return false;

                string sql = "SELECT slot_name, active from pg_replication_slots;";
                var listSlotKey = conn.Query<PgSlotData>(sql).AsList();
                
                sql = "SELECT pcid, ipaddr FROM pcinfo;";
                var listPcInfo = conn.Query<PcInfo>(sql).AsList();

                var listSlots = listSlotKey.ToList();
                foreach (var item in listSlots)
                {
                    bool isActive = item.active;

                    // replication_slot_203_0_113_121 --> 203.0.113.121
                    string slotName = item.slot_Name.Replace("replication_slot_", "").Replace('_', '.');
                    string pcId = listPcInfo
                                    .Where(y => y.IpAddr.Equals(slotName))
                                    .Select(x => x.PcId)
                                    .FirstOrDefault() +
                                    " " +
                                    slotName;

                    // Existing keys are overwritten, so repeated calls update the same entries
                    // instead of throwing on a duplicate Add.
                    if (dbHaStatus.ContainsKey(pcId))
                        dbHaStatus[pcId] = isActive;
                    else
                        dbHaStatus.Add(pcId, isActive);
                }

                // Scans the whole dictionary, not only the slots from this query, so a false entry
                // written by an earlier call still makes the result false.
                if (dbHaStatus.Values.Contains(false))
                    bResult = false;
            }
            catch
            {
                bResult = false;
            }

            return bResult;
        }

        /// <summary>
        /// Returns true when at least one replication slot exists. Unlike the other database
        /// checks, any exception from the query reaches the caller.
        /// </summary>
        public static bool ExistsSlot()
        {
            var conn = UBYsrDataConnection.YsrDBConnection;
            if (conn == null)
                return false;

            string sql = "SELECT slot_name from pg_replication_slots;";
            var listSlotKey = conn.Query<PgSlotData>(sql).AsList();

            return listSlotKey.Any<PgSlotData>();
        }

        /// <summary>
        /// Reports WAL archiving as healthy unless the archiver has recorded a failure at or after
        /// its last successful archive. A missing connection, an empty result or an exception
        /// counts as unhealthy.
        /// </summary>
        public static bool IsALiveWalStatus()
        {
            try
            {
                var conn = UBYsrDataConnection.YsrDBConnection;
                if (conn == null)
                    return false;

                string sql = "SELECT last_archived_time, last_failed_time from pg_stat_archiver;";
                var result = conn.Query<PgStatArchiverData>(sql).AsList().FirstOrDefault();
                if (result == null)
                    return false;

                DateTime T1 = result.last_archived_time;
                DateTime T2 = result.last_failed_time;

                // A failure time of DateTime.MinValue is treated as no failure. For example,
                // archived at 10:05 and failed at 10:00 passes, while archived and failed both at
                // 10:00 fails, because equal times count as a failure.
                if (T2 != DateTime.MinValue && T1 <= T2)
                    return false;
            }
            catch
            {
                return false;
            }

            return true;
        }
    }
}
