// 대역(stand-in): Windows oleprn.dll 의 OLEPRN SNMP coclass. COM 이 없는 곳에서는 실제 SNMP 대신
// Agents[호스트][OID] 에 넣어 둔 값으로 답한다. 없는 호스트나 OID 는 응답 없음(KeyNotFoundException).
using System;
using System.Collections.Generic;

namespace OLEPRNLib
{
    public class SNMP : ISNMP
    {
        public static readonly Dictionary<string, Dictionary<string, object>> Agents = new Dictionary<string, Dictionary<string, object>>();

        private string host;

        public void Open(string bstrHost, string bstrCommunity, object varRetry, object varTimeout) => host = bstrHost;

        public object Get(string bstrOID) => Agents[host][bstrOID];

        public uint GetAsByte(string bstrOID) => Convert.ToUInt32(Get(bstrOID));

        public void Close() => host = null;
    }
}
