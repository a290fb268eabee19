using System.Linq;
using PrinterCheck.Models;
using Xunit;

namespace PrinterCheck.Tests
{
    public class PrinterInfoTests
    {
        [Fact]
        public void HostAddressComesFromTheTcpIpPortOfThePrinterPort_OrIsEmpty()
        {
            string asked = null;
            var network = new PrinterInfo("복합기", @"\\srv\IP_10.0.0.7", query => { asked = query; return new[] { "10.0.0.7" }; });
            Assert.Equal(@"SELECT HostAddress FROM Win32_TCPIPPrinterPort where Name LIKE '\\\\srv\\IP_10.0.0.7'", asked);
            Assert.Equal("10.0.0.7", network.HostAddress);
            Assert.Equal("복합기 (10.0.0.7)", network.ToString());

            new PrinterInfo("X", "O'Neil", query => { asked = query; return Enumerable.Empty<string>(); });
            Assert.EndsWith(@"LIKE 'O\'Neil'", asked);

            var usb = new PrinterInfo("HWASUNG HMK-072", "USB001", query => Enumerable.Empty<string>());
            Assert.Equal("", usb.HostAddress);
        }
    }
}
