// 대역(stand-in): Windows oleprn.dll 의 OLEPRN SNMP coclass. COM 이 없는 곳에서는 실제 SNMP 대신
// Agents[호스트][OID] 에 넣어 둔 값으로 답한다. 없는 호스트나 OID 는 응답 없음(KeyNotFoundException).
// 작업 폴더에 snmp-agents.txt 가 있으면 그 줄들("호스트 OID 값")로 Agents 를 채운다.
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

        public void Open(string bstrHost, string bstrCommunity, object varRetry, object varTimeout) => host = bstrHost;

        public object Get(string bstrOID) => Agents[host][bstrOID];

        public uint GetAsByte(string bstrOID) => Convert.ToUInt32(Get(bstrOID));

        public void Close() => host = null;
    }
}
