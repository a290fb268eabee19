/*
 * Calls the kiosk shell's bridge the way the web screens do, as prefix, controller and method
 * strings with JSON-array arguments and a token, and checks the JSON status and data. A static
 * constructor prepares the EMR database, the device settings file and the inserted card, then
 * fetches an admin token that all later calls reuse by default. Some tests also check side effects
 * outside the bridge: printed jobs and PDFs, log files, registry values, a faked SNMP agent table,
 * and a separate bridge process fed by the scanner port.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CydeDex.Factory;
using CydeDex.Tests;
using FenbeTix;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using OLEPRNLib;
using Xunit;

namespace FenbeTix.Tests
{
    /// <summary>
    /// 웹 화면이 셸의 브리지로 부르는 작업 (A1-A15, "YSR", "Manager") 과 브리지의 규칙.
    /// 장치 설정 HWSetting.json, 카드단말에 꽂힌 카드 KSNET_CARD, 인쇄는 기본 프린터(CUPS-PDF)
    /// </summary>
    public class BridgeTests
    {
        private static readonly KioskBridge Bridge = new KioskBridge();
        /// <summary>
        /// Set once by the static constructor and used as the default token by Call.
        /// </summary>
        private static readonly string Token;

        static BridgeTests()
        {
            EmrDatabase.Setup();
            File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "HWSetting.json"), "{\"MachineType\":\"LITE\",\"VANStoreID\":\"DPT0A00001\",\"VANIsTest\":true}");
            Environment.SetEnvironmentVariable("KSNET_CARD", "4518421234567890");
            // The token request passes null explicitly, so this call does not read Token before it
            // is assigned; GetAdminToken answers without any token.
            Token = (string)Call("APP AuthController GetAdminToken", "[\"33333\"]", null)["data"]["token"];
        }

        /// <summary>
        /// The call string splits on spaces into prefix, controller and method. An empty token (the
        /// default) means the admin token, null means no token at all, and any other string is sent
        /// unchanged.
        /// </summary>
        private static JObject Call(string call, string args = "[]", string token = "")
        {
            var p = call.Split(' ');
            return JObject.Parse(Bridge.Call(p[0], p[1], p[2], args, token == "" ? Token : token));
        }

        private static JToken Data(string call, string args = "[]")
        {
            var answer = Call(call, args);
            // The whole answer becomes the failure message, so a non-200 status shows what the
            // bridge said.
            Assert.True(200 == (int)answer["status"], answer.ToString());
            return answer["data"];
        }

        /// <summary>
        /// Concatenates every file in the log directory so tests can search text regardless of
        /// which file it went to.
        /// </summary>
        private static string Log() => string.Concat(Directory.GetFiles(@"C:\YSR2000/Log").Select(File.ReadAllText));

        [Fact]
        public void A1_KsnetApprovalCancelAndNoCardCancel()
        {
            var approval = Data("APP PaymentController RequestPaymentApproval", "[0, 11000, 1000, 10000, false]");
            Assert.Equal("O", (string)approval["Status"]);
            Assert.Equal("VISA", (string)approval["CardName"]);
            // Only the first six and last four digits of the card set in KSNET_CARD stay visible.
            Assert.Equal("451842******7890", (string)approval["MaskedCardNum"]);

            // Both cancels reuse the approval number and date from the first approval, and the
            // no-card cancel also passes back its VanTR.
            var original = $"\"{approval["ApprovalNum"]}\", \"{approval["ApprovalDate"]}\"";
            Assert.Equal((string)approval["ApprovalNum"], (string)Data("APP PaymentController CancelPaymentApproval", $"[{original}, 0, 11000, 1000, 10000, false]")["ApprovalNum"]);
            var noCard = Data("APP PaymentController CancelPaymentApprovalForNoCard", $"[\"{approval["VanTR"]}\", {original}, 11000, 1000, 10000, false]");
            Assert.Equal("O", (string)noCard["Status"]);
            Assert.Equal((string)approval["VanTR"], (string)noCard["VanTR"]);
        }

        [Fact]
        public void A2_CardInsertedCheck() => Assert.True((bool)Data("APP PaymentController CheckInsertCard")["InsertCard"]);

        [Fact]
        public void A6_GuideAccessibilityAndTonerSheetsPrintOnTheDefaultPrinter()
        {
            // 끝난 인쇄 작업 수 (CUPS), 기본 프린터 CUPS-PDF 는 ~/PDF 에 쓴다
            Func<int> printed = () => Process.Start(new ProcessStartInfo("lpstat", "-W completed -o") { UseShellExecute = false, RedirectStandardOutput = true })
                .StandardOutput.ReadToEnd().Split('\n').Count(l => l != "");
            int before = printed();
            // Start is moved back one second so a PDF written within the same second still counts
            // as new.
            var start = DateTime.Now.AddSeconds(-1);
            Data("APP DeviceController PrintGuideDocument");
            Data("APP DeviceController PrintGuideDocumentForAccessibility");
            Data("APP DeviceController PrintTonerCheckDocument");
            // Waits up to 50 × 200 ms = 10 seconds for three more completed jobs before asserting.
            for (int i = 0; i < 50 && printed() < before + 3; i++) System.Threading.Thread.Sleep(200);
            Assert.Equal(before + 3, printed());
            Assert.Contains(Directory.GetFiles(Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF"), "*.pdf"), f => File.GetLastWriteTime(f) >= start);
        }

        [Fact]
        public void A7_NetworkPrinterStatusOverSnmp()
        {
            // Installs a faked agent for this address; each entry maps an OID suffix to the value
            // the bridge reads.
            SNMP.Agents["10.9.8.7"] = new[] { "25.3.5.1.2.1=8", "25.3.2.1.5.1=5", "43.11.1.1.8.1.1=200", "43.11.1.1.9.1.1=150", "43.8.2.1.10.1.2=0", "43.8.2.1.10.1.3=90" }
                .Select(v => v.Split('=')).ToDictionary(v => v[0], v => (object)v[1]);

            Assert.Equal(new[] { "01 door open", "22 용지함 1 비었음" }, Data("APP DeviceController CheckPrinterErrorCodes", "[\"10.9.8.7\", 0]").Select(c => c["Item1"] + " " + c["Item2"]));
            // The expected 75 equals 150 out of 200 from the table above.
            Assert.Equal(75, (int)Data("APP DeviceController GetPrinterStatus", "[\"10.9.8.7\", 0]")["tonerRemain"]);
            Assert.False((bool)Data("APP DeviceController CheckPrinterStatusUsable", "[\"10.9.8.7\"]"));
        }

        [Fact]
        public void A9_QrScanThroughTheExampleOnTheScannerPort()
        {
            // The bridge runs in a separate process with the preloaded port library, so scanned
            // codes reach it through that port.
            using (var scanner = new QrScanner())
            {
                var start = new ProcessStartInfo("mono", "KioskBridge.exe") { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
                start.EnvironmentVariables["LD_PRELOAD"] = Path.GetFullPath("libQrScannerPort.so");
                using (var example = Process.Start(start))
                {
                    example.StandardInput.WriteLine("APP AuthController GetAdminToken [\"33333\"]");
                    example.StandardInput.WriteLine("APP DeviceController StartReadScanner []");
                    // The first output line is the token answer; only the second line carries the
                    // scan.
                    example.StandardOutput.ReadLine();
                    var answer = Task.Run(() => example.StandardOutput.ReadLine());
                    while (!answer.Wait(300)) scanner.Scan("QR-0001");
                    // Closing input ends the command stream for the bridge process.
                    example.StandardInput.Close();
                    Assert.Equal("QR-0001", (string)JObject.Parse(answer.Result)["data"]);
                }
            }
        }

        [Fact]
        public void A12_LatestVersionComparesLs4VersionWithRunVersion()
        {
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Wow6432Node\NorlaDor\LiveService\Update\13\"))
            {
                key.SetValue("Version", "1.0.0.7");
                key.SetValue("RunVersion", "1.0.0.5");
                var check = Data("APP DeviceController CheckLatestVersion");
                // The values are removed before the assert so a failed check does not leave them
                // behind for the next run.
                key.DeleteValue("Version");
                key.DeleteValue("RunVersion");
                Assert.Equal("1.0.0.7 1.0.0.5 False", $"{check["Version"]} {check["RunVersion"]} {check["IsLatest"]}");
            }
            // LS4 가 없는 PC: 받을 버전이 없다
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Wow6432Node\NorlaDor\LiveService\Update\13\");
            // With the whole key deleted, there is no version to fetch and the check reports
            // IsLatest true.
            Assert.True((bool)Data("APP DeviceController CheckLatestVersion")["IsLatest"]);
        }

        [Fact]
        public void A13_MachineConfigAndHostName()
        {
            Assert.Equal("LITE", (string)Data("APP ConfigController GetMachineConfig")["MachineType"]);
            Assert.Equal(Environment.MachineName, (string)Data("APP ConfigController GetHostName"));
        }

        [Fact]
        public void A14_AdminTokenOpensCheckedCalls()
        {
            Assert.Equal(96, Token.Length);
            // Changing only the last of the 96 characters is enough to get 401.
            Assert.Equal(401, (int)Call("APP ConfigController GetHostName", "[]", Token.Substring(0, 95) + "x")["status"]);
        }

        [Fact]
        public void A15_WebLogging()
        {
            Data("APP DeviceController ErrorLog", "[\"E15\", \"화면 오류\"]");
            Data("APP DeviceController WriteLog", "[\"I15\", \"스크립트 정보\"]");
            // The error line is written with the code, a run of spaces and the message, each
            // behind #Err#.
            Assert.Contains("#Err#E15" + new string(' ', 97) + "#Err#화면 오류", Log());
            Assert.Contains("#ScirptInfo#스크립트 정보", Log());
        }

        [Fact]
        public void Ysr_HospitalOfTheKiosk()
        {
            // Clears the hospital table and the KIOSK PC row so exactly one hospital remains for
            // GetHospital to return.
            QueryFactory.Execute("DELETE FROM HOSINFO; DELETE FROM PCINFO WHERE PCID = 'KIOSK'; INSERT INTO HOSINFO (YOYANGNUM, HNAME) VALUES ('33333333', '브리지의원')");
            var hospital = Data("YSR Kiosk GetHospital");
            Assert.True((bool)hospital["Result"], (string)hospital["Message"]);
            Assert.Equal("33333333", (string)hospital["Hospital"]["ynum"]);
        }

        [Fact]
        public void Manager_AdminPasswordCheck()
        {
            // The base setting call comes first; the password check then accepts the same 33333
            // used for the admin token.
            Data("Manager KioskAdmin KioskAdminBaseSetting");
            Assert.True((bool)Data("Manager KioskAdmin PassWordCheck", "[\"33333\"]"));
        }

        [Fact]
        public void Rules_UnknownPrefixOrMethod_NoToken_BadArguments_Masking()
        {
            // 404 is returned for an unknown prefix, for a controller called under the wrong
            // prefix, and for an unknown method.
            Assert.Equal(404, (int)Call("XYZ Kiosk GetHospital")["status"]);
            Assert.Equal(404, (int)Call("Config ConfigController GetHostName")["status"]);
            Assert.Equal(404, (int)Call("APP DeviceController Nothing")["status"]);
            // 401 comes from sending no token, 501 from a wrong admin password, and 402 from an
            // argument of the wrong shape.
            Assert.Equal(401, (int)Call("YSR Kiosk GetHospital", "[]", null)["status"]);
            Assert.Equal(200, (int)Call("APP AuthController GetAdminToken", "[\"33333\"]", null)["status"]);
            Assert.Equal(501, (int)Call("APP AuthController GetAdminToken", "[\"0000\"]", null)["status"]);
            Assert.Equal(402, (int)Call("APP DeviceController CheckPrinterStatusUsable", "[[1]]")["status"]);

            Call("APP DeviceController RunTTS", "[\"홍길동님 1번 진료실\"]");
            // The log records the call with its argument masked, and the spoken text never appears
            // in it.
            Assert.Contains("APP DeviceController.RunTTS(****)", Log());
            Assert.DoesNotContain("DeviceController.RunTTS(\"홍길동님", Log());
        }
    }
}
