/*
 * A WPF window that finds network printers through WMI, queries the selected or typed IP over
 * SNMP, and shows status, supply levels and trays in a text console. Picking a printer, pressing
 * refresh or connecting all set the shared targetIp field and then call CheckPrintStatus.
 * CheckPrintStatus does its SNMP and WMI work on a background task and posts the finished report
 * back to the UI thread through the Dispatcher. WriteConsole is the single output path: it appends
 * to the on-screen console and rewrites a console.txt file. A separate test-print path sends an
 * image to the chosen Windows printer.
 */
using PrinterCheck.Models;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.IO.Ports;
using System.Management;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Threading;

namespace PrinterCheck {
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window {
        /// <summary>
        /// Bound as the combo box's ItemsSource in the constructor; refreshPrinterList fills it
        /// only with printers that have a host address.
        /// </summary>
        List<PrinterInfo> printers = new List<PrinterInfo>();
        /// <summary>
        /// Shared between UI handlers and the background status task; CheckPrintStatus reads it and
        /// waits while it is empty.
        /// </summary>
        string targetIp = "";
        /// <summary>
        /// Holds the GUID of the latest test-print task, so a newer click makes an older running
        /// loop return.
        /// </summary>
        string printTestKey = "";
        public MainWindow() {
            InitializeComponent();

            // The list is attached before refreshPrinterList fills it, so the combo box shows the
            // entries loaded just below.
            cbPrinter.ItemsSource = printers;
            cbPrinter.SelectionChanged += CbPrinter_SelectionChanged;

            refreshPrinterList();

            WriteConsole("프린터를 연결해 주세요");
        }

        private void refreshPrinterList() {
            // WMI is queried again on each call, and printers whose TCP/IP host address is empty
            // are left out.
            printers.Clear();
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Printer");
            foreach (ManagementObject mo in searcher.Get()) {
                PrinterInfo pinfo = new PrinterInfo(mo);
                if (!String.IsNullOrEmpty(pinfo.HostAddress)) {
                    printers.Add(new PrinterInfo(mo));
                }
            }
        }
        private void CbPrinter_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // The console is cleared even when the selection becomes null, for example when
            // btnConnect_Click resets SelectedIndex.
            txtConsole.Text = "";
            if (cbPrinter.SelectedValue == null) return;
            string ip = (cbPrinter.SelectedValue as PrinterInfo).HostAddress;
            // A check runs when the IP box is empty or the chosen printer has an address; it
            // overrides a typed IP in the second case.
            if (string.IsNullOrEmpty(txtIp.Text) || !string.IsNullOrEmpty(ip)) {
                targetIp = ip;
                CheckPrintStatus();
            }
        }
        private void btnRefresh_Click(object sender, RoutedEventArgs e) {
            // The null-conditional makes the button do nothing when no printer is selected.
            string ip = (cbPrinter.SelectedValue as PrinterInfo)?.HostAddress;
            if (!String.IsNullOrEmpty(ip)) {
                targetIp = ip;
                CheckPrintStatus();
            }
        }

        private void btnConnect_Click(object sender, RoutedEventArgs e) {
            // With an empty IP box, the check reuses whatever targetIp already holds, possibly an
            // earlier selection.
            if (string.IsNullOrEmpty(txtIp.Text)) {
                CheckPrintStatus();
                return;
            }
            // Clearing the selection raises SelectionChanged, which empties the console and
            // returns at its null check, so a typed IP is not overwritten.
            cbPrinter.SelectedIndex = -1;
            targetIp = txtIp.Text;
            CheckPrintStatus();
        }

        private void CheckPrintStatus() {
            txtConsole.Text = "프린터 연결 중..";
            Task.Run(() => {
                // While targetIp is empty the task polls every 100 ms and posts the "no IP"
                // message on each pass, so it proceeds only once a handler sets an address.
                while (true) {
                    Thread.Sleep(100);
                    if (!string.IsNullOrEmpty(targetIp)) break;
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)delegate () {
                        txtConsole.Text = "프린터 IP가 입력되지 않았습니다.";
                    });
                }

                StringBuilder sb = new StringBuilder("");
                try {
                    OLEPRNLib.SNMP s = new OLEPRNLib.SNMP();
                    // Opens an SNMP session to targetIp with the "public" community; a failure
                    // here jumps to the outer catch and its error message.
                    s.Open(targetIp, "public", 1, 2000);

                    object statusObj = s.GetAsByte("25.3.5.1.2.1");
                    string statusMsg = s.GetAsByte("25.3.2.1.5.1").ToString();
                    string status = "";
                    List<string> statusList = new List<string>();
                    // Only status code "2" gets the OK text; codes "3" and "5" are decoded bit by
                    // bit below, and any other code leaves both text fields empty.
                    if (statusMsg == "2") {
                        status = "OK - 정상";
                    } else {
                        status = "";
                    }
                    if (statusMsg == "3" || statusMsg == "5") {
                        int i = 1;

                        // i doubles alongside bit (1, 2, 4 … 128), so each pass tests one bit; for
                        // example a status byte of 36 (bits 2 and 5) yields paper jammed and toner
                        // low.
                        for (int bit = 0; bit < 8; i *= 2, bit++) {
                            if (((uint)statusObj & i) == i) {
                                switch (bit) {
                                    case 0:
                                        statusList.Add("service requested - 요청 처리중");
                                        break;
                                    case 1:
                                        statusList.Add("offline - 오프라인");
                                        break;
                                    case 2:
                                        statusList.Add("paper jammed - 용지걸림");
                                        break;
                                    case 3:
                                        statusList.Add("door open - 장치 열림");
                                        break;
                                    case 4:
                                        statusList.Add("no toner - 토너없음");
                                        break;
                                    case 5:
                                        statusList.Add("toner low - 토너부족");
                                        break;
                                    case 6:
                                        statusList.Add("out of paper - 용지없음");
                                        break;
                                    case 7:
                                        statusList.Add("low paper - 용지부족");
                                        break;
                                }
                            }
                        }
                    }
                    sb.AppendLine("\n============== 프린터 상태 ==============");
                    sb.AppendLine(" - 상태코드 [" + statusMsg + "]: " + status);
                    sb.AppendLine($" - 상태메세지 [{statusObj}]: " + String.Join(" / ", statusList));

                    sb.AppendLine("\n============== 토너상태 ==============");
                    //토너정보
                    for (int i = 1; i <= 100; i++) {

                        // Indices 1 to 100 are probed; an index with no entry throws, and the
                        // empty catch just moves on to the next index.
                        try {
                            var supplyType = (s.Get($"43.11.1.1.5.1.{i}")).ToString();
                            var description = (s.Get($"43.11.1.1.6.1.{i}")).ToString();
                            var maxCapacity = Convert.ToInt32(s.Get($"43.11.1.1.8.1.{i}"));
                            var level = Convert.ToInt32(s.Get($"43.11.1.1.9.1.{i}"));
                            // Entries are read first and then filtered, so a failing read skips
                            // the entry even when its type would not be printed.
                            if (supplyType != "5" && supplyType != "3") continue;
                            // Integer percentage: level 3000 with capacity 6000 gives
                            // 3000*100/6000 = 50%; a zero capacity throws and the catch drops that
                            // line.
                            sb.AppendLine($" - {description} : 토너잔량 {(level * 100 / maxCapacity)}% ({level} / {maxCapacity})");

                        } catch (Exception) { }
                    }

                    sb.AppendLine("\n============== 용지함 ==============");
                    //용지정보
                    for (int i = 1; i < 11; i++) {
                        // Trays 1 to 10 are probed, and failures are ignored per tray.
                        try {
                            var trayName = ((s.Get($"43.8.2.1.18.1.{i}")).ToString());
                            var max = Convert.ToInt32(s.Get($"43.8.2.1.9.1.{i}"));
                            int val = 0;
                            // An unparsable level leaves val at 0, so it shows as "no paper"; a
                            // negative value shows as "remaining check not supported".
                            int.TryParse(s.Get($"43.8.2.1.10.1.{i}").ToString(), out val);
                            sb.AppendLine($" - {trayName} : {(val > 0 ? "용지 있음" : (val == 0 ? "용지없음" : "잔량확인 미지원"))} ({val} / {max})");
                        } catch (Exception) { }
                    }
                    // The SNMP session is closed before the slower WMI lookup that maps the IP
                    // back to Windows printer names.
                    s.Close();

                    ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Printer");
                    foreach (ManagementObject mo in searcher.Get()) {
                        string name = mo.Properties["DeviceID"].Value.ToString(); //윈도우에 보이는 프린터 명칭
                        string portName = mo.Properties["PortName"].Value.ToString(); //프린터 포트

                        string ip = "";
                        // Backslashes and single quotes are escaped so the port name stays a valid
                        // WQL string literal.
                        string escapedPortName = portName.Replace("\\", "\\\\").Replace("'", "\\'");
                        ManagementObjectSearcher searcherPorts = new ManagementObjectSearcher("SELECT HostAddress FROM Win32_TCPIPPrinterPort where Name LIKE '" + escapedPortName + "'");
                        // When several ports match, the last HostAddress read wins.
                        foreach (ManagementObject portmo in searcherPorts.Get()) {
                            ip = portmo.Properties["HostAddress"].Value.ToString();
                        }
                        // Only Windows printers whose TCP/IP port points at targetIp get the
                        // tray-recognition section, and there can be more than one.
                        if (ip != targetIp) continue;

                        sb.AppendLine("");
                        sb.AppendLine("--- 용지함 인식 상태 ---");
                        PrintDocument pd = new PrintDocument();
                        pd.PrinterSettings.PrinterName = name;
                        foreach (PaperSource paperSource in pd.PrinterSettings.PaperSources) {
                            // Only paper sources whose Kind text is UPPER or LOWER, compared
                            // without case, are listed.
                            if (paperSource.Kind.ToString().ToUpper() != "UPPER"
                              && paperSource.Kind.ToString().ToUpper() != "LOWER"
                              ) continue;
                            sb.AppendLine($"{paperSource.SourceName} / {paperSource.Kind.ToString()} / {paperSource.RawKind}");
                        }
                    }

                    // The report is built off the UI thread and handed to the Dispatcher, because
                    // txtConsole may only be touched on the UI thread.
                    var consoleStr = sb.ToString();
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)delegate () {
                        txtConsole.Text = "";
                        WriteConsole(consoleStr);
                    });
                } catch (Exception ex) {
                    // Unlike the success path, this appends without clearing, so the "connecting"
                    // text stays above the error.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)delegate () {
                        WriteConsole("프린터 상태 정보 로드 실패 - " + ex.Message + "\n" + ex.StackTrace);
                    });
                }
            });
        }

        private void WriteConsole(string msg) {
            // The timestamp looks like "[2024.01.31 14:05:09] message", and the trailing blank
            // lines visually separate entries.
            string newStr = $"[{DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss")}] {msg}\n\n\n\n";
            txtConsole.Text = txtConsole.Text + newStr;
            txtConsole.ScrollToEnd();

            // File.CreateText overwrites the file, so console.txt holds only the most recent
            // message rather than the whole log.
            using (StreamWriter sw = File.CreateText(System.IO.Path.Combine(AppContext.BaseDirectory, "console.txt"))) {
                sw.WriteLine(newStr);
            }
        }

        private void btnPrintTest_Click(object sender, RoutedEventArgs e) {
            // The Windows DeviceID is used because PrintDocument selects printers by name, not by
            // IP.
            string deviceID = (cbPrinter.SelectedValue as PrinterInfo)?.DeviceID;
            if (string.IsNullOrEmpty(deviceID)) {
                MessageBox.Show("올바른 프린터가 선택되지 않았습니다.");
                return;
            }
            Task.Run(() => {
                var key = Guid.NewGuid().ToString();
                // Storing the new key makes any earlier test-print loop exit at its next key
                // check.
                printTestKey = key;
                int tryCnt = 0;
                // Both the success and failure branches break, so one attempt is made and tryCnt
                // reports 1.
                while (true) {
                    tryCnt++;
                    if (key != printTestKey) return;
                    try {
                        PrintDocument pd = new PrintDocument();
                        pd.PrinterSettings.PrinterName = deviceID;
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)delegate () {
                            // The printer's paper sources are serialized to JSON and logged before
                            // printing, for comparison with the trays the printer reports.
                            WriteConsole(Newtonsoft.Json.JsonConvert.SerializeObject(pd.PrinterSettings.PaperSources));
                        });

                        pd.PrintPage += (object o, PrintPageEventArgs evt) => {
                            // The image is loaded from the application folder on each page; if the
                            // file is missing, the exception surfaces through Print and the
                            // failure branch.
                            System.Drawing.Image image = System.Drawing.Image.FromFile(System.IO.Path.Combine(AppContext.BaseDirectory, "Contents\\IMAGE\\TonerCheckDoc.jpg"));

                            evt.Graphics.DrawImage(image, 20, 40, 785, 1100);
                        };

                        // The stopwatch is not stopped, so the time shown is read when the UI
                        // thread runs the message box callback, slightly after Print returns.
                        var watch = System.Diagnostics.Stopwatch.StartNew();
                        pd.Print();
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)delegate () {

                            MessageBox.Show($"인쇄성공 - {tryCnt}" + " / " + watch.ElapsedMilliseconds + "ms");
                        });
                        break;
                    } catch (Exception ex) {
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)delegate () {
                            MessageBox.Show("인쇄실패 - " + ex.Message + "\n" + ex.StackTrace);
                        });
                        break;
                    }
                }
            });
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e) {
            // The link target is handed to the OS to open with its default handler.
            System.Diagnostics.Process.Start(e.Uri.ToString());
        }
    }
}
