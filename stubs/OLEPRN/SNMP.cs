// Stand-in for the OLEPRN SNMP coclass of Windows' oleprn.dll (network printer SNMP; COM, Windows-only).
// It answers from the values put in Agents[host][OID]; an unknown host or OID is no answer (KeyNotFoundException).
// When the working folder holds snmp-agents.txt, its lines ("host OID value") fill Agents.
using System;
using System.Collections.Generic;
using System.IO;

namespace OLEPRNLib
{
    public class SNMP : ISNMP
    {
        public static readonly Dictionary<string, Dictionary<string, object>> Agents = new Dictionary<string, Dictionary<string, object>>();

        static SNMP()
        {
            foreach (var line in File.Exists("snmp-agents.txt") ? File.ReadAllLines("snmp-agents.txt") : new string[0])
            {
                var f = line.Split(new[] { ' ' }, 3);
                if (f.Length < 3) continue;
                if (!Agents.ContainsKey(f[0])) Agents[f[0]] = new Dictionary<string, object>();
                Agents[f[0]][f[1]] = f[2];
            }
        }

        private string host;

        /// <summary>
        /// Community, retry and timeout are ignored in this stub; oleprn's SNMP sends its requests
        /// to the host with them.
        /// </summary>
        public void Open(string bstrHost, string bstrCommunity, object varRetry, object varTimeout) => host = bstrHost;

        public object Get(string bstrOID) => Agents[host][bstrOID];

        public uint GetAsByte(string bstrOID) => Convert.ToUInt32(Get(bstrOID));

        public void Close() => host = null;
    }
}
