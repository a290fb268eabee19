using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace PrinterCheck.Models
{
    /// <summary>
    /// 윈도우 프린터(Win32_Printer) 한 대: 이름(DeviceID)과 TCP/IP 포트의 IP(HostAddress, 없으면 "")
    /// </summary>
    public class PrinterInfo
    {
        public string DeviceID { get; }
        public string HostAddress { get; }

        public PrinterInfo(ManagementObject mo)
            : this(Convert.ToString(mo.Properties["DeviceID"].Value), Convert.ToString(mo.Properties["PortName"].Value),
                   query => new ManagementObjectSearcher(query).Get().Cast<ManagementBaseObject>().Select(port => Convert.ToString(port.Properties["HostAddress"].Value)))
        {
        }

        // query: WQL 을 받아 찾은 포트들의 HostAddress 를 돌려준다
        public PrinterInfo(string deviceID, string portName, Func<string, IEnumerable<string>> query)
        {
            DeviceID = deviceID;
            string escapedPortName = portName.Replace("\\", "\\\\").Replace("'", "\\'");
            HostAddress = query("SELECT HostAddress FROM Win32_TCPIPPrinterPort where Name LIKE '" + escapedPortName + "'").LastOrDefault() ?? "";
        }

        public override string ToString() => $"{DeviceID} ({HostAddress})";
    }
}
