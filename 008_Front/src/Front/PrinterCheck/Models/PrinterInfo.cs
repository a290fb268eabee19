/*
 * Wraps one WMI printer object. It reads the device ID, then runs a second WMI query that resolves
 * the printer's port name to a TCP/IP printer port's host address; ToString shows both.
 */
using System;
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
        {
            DeviceID = Convert.ToString(mo.Properties["DeviceID"].Value);
            // Backslashes and single quotes are escaped because the port name is spliced into a
            // quoted WQL string literal.
            string escapedPortName = Convert.ToString(mo.Properties["PortName"].Value).Replace("\\", "\\\\").Replace("'", "\\'");
            var ports = new ManagementObjectSearcher("SELECT HostAddress FROM Win32_TCPIPPrinterPort where Name LIKE '" + escapedPortName + "'").Get();
            // If several ports match, the last one's address is kept; with no match the address is
            // an empty string.
            HostAddress = ports.Cast<ManagementBaseObject>().Select(port => Convert.ToString(port.Properties["HostAddress"].Value)).LastOrDefault() ?? "";
        }

        public override string ToString() => $"{DeviceID} ({HostAddress})";
    }
}
