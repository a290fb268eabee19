/*
 * Reads printer information in two ways. It uses WMI queries to list installed printers and their
 * network addresses, and it uses SNMP reads against a printer IP for error bits, toner level and
 * tray levels. It also prints fixed full-page images through System.Drawing.Printing.
 * GetPrinterStatus fills a PrinterStatus from the SNMP reads, and GetPrinterErrorStatus turns that
 * into coded tuples. Each SNMP method opens and closes its own connection, so none of them share
 * state or need to be called in a particular order.
 */
using OLEPRNLib;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Management;
using static EldeVia.Common.Constants;
using EldeVia.Model;
using EldeVia.Services;

namespace EldeVia.Helper
{
    public class PrinterHelper
    {
        /// <summary>
        /// Returns one (DeviceID, host address) pair per installed printer. The address is empty
        /// when no matching TCP/IP port is found or the lookup throws.
        /// </summary>
        public static IEnumerable<Tuple<string, string>> GetPrinterList()
        {
            List<Tuple<string, string>> itms = new List<Tuple<string, string>>();
            ManagementObjectSearcher prnts = new ManagementObjectSearcher("SELECT DeviceID, PortName FROM Win32_Printer");
            foreach (ManagementObject prnt in prnts.Get())
            {
                string address = "";
                try
                {
                    // Backslashes and single quotes are escaped so the port name can sit inside
                    // the quoted WQL LIKE literal below. A name such as a\b becomes a\\b.
                    string portName = Convert.ToString(prnt.Properties["PortName"].Value).Replace("\\", "\\\\").Replace("'", "\\'");
                    var result = new ManagementObjectSearcher(string.Format("SELECT HostAddress FROM Win32_TCPIPPrinterPort where Name LIKE '{0}'", portName));
                    // If several ports match, each one overwrites the address, so the last one
                    // wins.
                    foreach (var resultItem in result.Get())
                    {
                        address = resultItem.Properties["HostAddress"].Value.ToString();
                    }
                }
                catch
                {
                }
                itms.Add(new Tuple<string, string>(prnt.Properties["DeviceID"].Value.ToString(), address ?? ""));
            }
            return itms;
        }
        /// <summary>
        /// Returns the PaperSourceKind name of every paper source the named printer reports, in
        /// driver order.
        /// </summary>
        public static IEnumerable<string> GetPrinterTrayList(string printerName)
        {
            PrintDocument pd = new PrintDocument();
            pd.PrinterSettings.PrinterName = printerName;
            List<string> itms = new List<string>();

            foreach (PaperSource ps in pd.PrinterSettings.PaperSources)
            {
                itms.Add(ps.Kind.ToString());
            }
            return itms;
        }

        /// <summary>
        /// No PrinterName is set, so the job goes to the default printer. An unknown enum value
        /// throws inside the try, so it is logged and rethrown like any print failure.
        /// </summary>
        public static void PrintDocument(PrintManagementDoc doc)
        {
            try
            {
                PrintDocument p = new PrintDocument();

                switch (doc)
                {
                    case PrintManagementDoc.GuideDoc:
                        p.PrintPage += new PrintPageEventHandler(PrintPageForGuideDoc);
                        break;
                    case PrintManagementDoc.GuideDocForAccessibility:
                        p.PrintPage += new PrintPageEventHandler(PrintPageForGuideDocForAccessibility);
                        break;
                    case PrintManagementDoc.TonerCheckDoc:
                        p.PrintPage += new PrintPageEventHandler(PrintPageForTonerCheckDoc);
                        break;
                    default:
                        throw new Exception("not match doc");
                }
                p.Print();
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Error(ex.Message);
                // The rethrown exception carries no message, so the original message reaches only
                // the log.
                throw new Exception();
            }
        }

        /// <summary>
        /// Gives one entry with code 99 when the status could not be read at all. Otherwise it
        /// gives zero or more entries: 01 with the error text, 11 for toner, and 22 or 23 for the
        /// first or second tray being empty.
        /// </summary>
        public static List<Tuple<string, string>> GetPrinterErrorStatus(string printerIP)
        {
            List<Tuple<string, string>> result = new List<Tuple<string, string>>();
            PrinterStatus prtStatus = GetPrinterStatus(printerIP);

            if (prtStatus == null)
            {
                result.Add(new Tuple<string, string>("99", "unusable"));
            }
            else
            {
                if (!string.IsNullOrEmpty(prtStatus.errorStatus))
                {
                    result.Add(new Tuple<string, string>("01", prtStatus.errorStatus));
                }
                // A tonerRemain of -1, meaning the level could not be read, also passes this
                // check, so it produces code 11.
                if (prtStatus.tonerRemain <= 5)
                {
                    result.Add(new Tuple<string, string>("11", "토너부족"));
                }
                if (prtStatus.trayUpperEmpty)
                {
                    result.Add(new Tuple<string, string>("22", "용지함 1 비었음"));
                }
                if (prtStatus.trayLowerEmpty)
                {
                    result.Add(new Tuple<string, string>("23", "용지함 2 비었음"));
                }
            }
            return result;
        }

        /// <summary>
        /// Returns null on any exception, including a zero maximum toner capacity in the division
        /// below. The caller treats null as code 99.
        /// </summary>
        public static PrinterStatus GetPrinterStatus(string printerIP)
        {
            try
            {
                PrinterStatus prtStatus = new PrinterStatus();
                SNMP snmp = new SNMP();
                snmp.Open(printerIP, "public", 1, 2000);

                uint iError = snmp.GetAsByte("25.3.5.1.2.1");
                uint iPrinterStatus = snmp.GetAsByte("25.3.2.1.5.1");

                string currentPrinterStatus = iPrinterStatus.ToString();

                // Error bits are decoded only when the status value is 3 or 5. Otherwise
                // errorStatus stays unset.
                if (currentPrinterStatus == "3" || currentPrinterStatus == "5")
                {
                    int errValue = 1;
                    // errValue runs 1, 2, 4 … 128, testing bits 0 to 7. Only bits 0 to 3 set a
                    // message, and a later bit overwrites an earlier one. For example, iError 6
                    // (bits 1 and 2) ends as "paper jammed".
                    for (int iPos = 0; iPos < 8; errValue *= 2, iPos++)
                    {
                        if ((iError & errValue) == errValue)
                        {
                            switch (iPos)
                            {
                                case 0:
                                    prtStatus.errorStatus = "service requested";
                                    break;
                                case 1:
                                    prtStatus.errorStatus = "offline";
                                    break;
                                case 2:
                                    prtStatus.errorStatus = "paper jammed";
                                    break;
                                case 3:
                                    prtStatus.errorStatus = "door open";
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }

                //토너용량
                var maxCapacity = Convert.ToInt32(snmp.Get("43.11.1.1.8.1.1"));
                var currentCapacity = Convert.ToInt32(snmp.Get("43.11.1.1.9.1.1"));
                // Integer percentage of the first supply entry. For example, current 30 and max
                // 200 give 30*100/200 = 15. A negative value from either read gives -1.
                prtStatus.tonerRemain = maxCapacity < 0 || currentCapacity < 0 ? -1 :
                    Convert.ToInt32(currentCapacity * 100 / maxCapacity);

                //용지함 상단에 없을때 true
                prtStatus.trayUpperEmpty = snmp.Get("43.8.2.1.10.1.2").ToString() == "0";

                //용지함 하단 없을때 true
                prtStatus.trayLowerEmpty = snmp.Get("43.8.2.1.10.1.3").ToString() == "0";

                snmp.Close();
                return prtStatus;
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// A4 1Page Report on A4 Page
        /// </summary>
        private static void PrintPageForTonerCheckDoc(object o, PrintPageEventArgs e)
        {
            //A4 size = width-850, height-1150

            Image im = Image.FromFile(Path.Combine(AppContext.BaseDirectory, "Contents\\IMAGE\\TonerCheckDoc.jpg"));
            //add image
            e.Graphics.DrawImage(im, 20, 40, 785, 1100);
        }

        /// <summary>
        /// A5 1Page Report on A4 Page
        /// </summary>
        private static void PrintPageForGuideDoc(object o, PrintPageEventArgs e)
        {
            //A4 size = width-850, height-1150
            Image im = Image.FromFile(Path.Combine(AppContext.BaseDirectory, "Contents\\IMAGE\\GuideDoc.png"));
            //add image
            e.Graphics.DrawImage(im, 20, 40, 785, 1100);       
        }

        /// <summary>
        /// A5 1Page Report on A4 Page
        /// </summary>
        private static void PrintPageForGuideDocForAccessibility(object o, PrintPageEventArgs e)
        {
            //A4 size = width-850, height-1150
            string fileName = "";
            // Picks the half or full accessibility image by machine type. The image is drawn at
            // (20,40), sized 785 by 1100 to fit an A4 page of about 850 by 1150.
            HWSettingService hwService = new HWSettingService();
            if (hwService.GetMachineConfig().MachineType == "LITE")
            {
                fileName = $"Contents\\IMAGE\\GuideHalfDocForAccessibility.png";
            }
            else
            {
                fileName = $"Contents\\IMAGE\\GuideFullDocForAccessibility.png";
            }

            Image im = Image.FromFile(Path.Combine(AppContext.BaseDirectory, fileName));
            //add image
            e.Graphics.DrawImage(im, 20, 40, 785, 1100);
        }
 
        /// <summary>
        /// Scans supply entries 1 to 20 and returns the percentage of the first one whose color
        /// value is 5 or 3 and whose description contains "black". An index whose reads or division
        /// fail is skipped. It returns -1 when no entry matches.
        /// </summary>
        public static int GetPrinterBlackTonerRemain(string printerIp)
        {
            SNMP snmp = new SNMP();
            snmp.Open(printerIp, "public", 1, 2000);

            for (int index = 1; index <= 20; index++)
            {
                try
                {
                    var color = snmp.Get(string.Format("43.11.1.1.5.1.{0}", index)).ToString();
                    var desc = snmp.Get(string.Format("43.11.1.1.6.1.{0}", index)).ToString();
                    var maxCapacity = Convert.ToInt32(snmp.Get(string.Format("43.11.1.1.8.1.{0}", index)));
                    var currentCapacity = Convert.ToInt32(snmp.Get(string.Format("43.11.1.1.9.1.{0}", index)));

                    if ((color == "5" || color == "3") && desc.ToLower().Contains("black"))
                    {
                        snmp.Close();
                        return Convert.ToInt32(currentCapacity * 100 / maxCapacity);
                    }
                }
                catch (Exception)
                {

                }
            }
            snmp.Close();
            return -1;
        }

        /// <summary>
        /// Returns true when the printer can print. Any error bit other than 5 or 7 makes it return
        /// false. For example, iError 32 (bit 5 only) gives true, and 33 gives false because bit 0
        /// is set.
        /// </summary>
        public static bool CheckPrinterStatusUsable(string printerIp)
        {
            try
            {
                PrinterStatus prtStatus = new PrinterStatus();
                ISNMP snmp = new SNMP();
                snmp.Open(printerIp, "public", 1, 2000);

                uint iError = snmp.GetAsByte("25.3.5.1.2.1");
                uint iPrinterStatus = snmp.GetAsByte("25.3.2.1.5.1");

                string currentPrinterStatus = iPrinterStatus.ToString();
                // The connection is closed before decoding, since only the two values already read
                // are needed.
                snmp.Close();

                // Any other status value skips the bit check and returns true.
                if (currentPrinterStatus == "3" || currentPrinterStatus == "5")
                {
                    int errValue = 1;
                    for (int index = 0; index < 8; errValue *= 2, index++)
                    {
                        if ((iError & errValue) == errValue)
                        {
                            if (index != 5 && index != 7)
                            {
                                return false;
                            }
                        }
                    }
                }

                return true;    //인쇄가 가능하다면 트루 반환
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Error(ex);
                // A failed SNMP read counts as not usable.
                return false;
            }
        }

        /// <summary>
        /// Scans tray entries from 10 down to 0, so it returns the highest index whose name
        /// contains "tray" and whose level reads "0". Failing indexes are skipped. It returns -1
        /// when no tray is empty.
        /// </summary>
        public static int GetEmptyTrayIndex(string printerIp)
        {
            SNMP snmp = new SNMP();
            snmp.Open(printerIp, "public", 1, 2000);

            for (int index = 10; index >= 0; index--)
            {
                try
                {
                    var tray = snmp.Get(string.Format("43.8.2.1.18.1.{0}", index)).ToString();
                    var remain = snmp.Get(string.Format("43.8.2.1.10.1.{0}", index)).ToString();

                    if (tray.ToLower().Contains("tray") && remain == "0")
                    {
                        snmp.Close();
                        return index;
                    }
                }
                catch (Exception)
                {

                }
            }
            snmp.Close();
            return -1;
        }

        public static int GetTrayRemain(string printerIp, int trayIndex)
        {
            SNMP snmp = new SNMP();
            snmp.Open(printerIp, "public", 1, 2000);
            // The tray name is read and its result discarded.
            snmp.Get(string.Format("43.8.2.1.18.1.{0}", trayIndex)).ToString();
            var remain = snmp.Get(string.Format("43.8.2.1.10.1.{0}", trayIndex)).ToString();
            snmp.Close();
            int value = 0;
            // A level that does not parse as an integer leaves value at 0, so it reads the same as
            // an empty tray.
            Int32.TryParse(remain, out value);

            return value;
        }
    }
}
