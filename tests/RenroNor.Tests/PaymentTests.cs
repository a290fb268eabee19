/*
 * Covers the kiosk's payment flow end to end. The constructor registers this machine's IP as the
 * kiosk PC of hospital 33333333, next to a second hospital, so each fee can be judged by which
 * hospital billed it. Bill creates today's visit through ReceptionTests.Visit and a matching BILLO
 * row. Tests read the fees back with GetPaymentInformation, mark them approved with Paid, submit
 * them to SetPaymentResult or SetRefundPaymentResult, and then check CARDAPP, CardPayment, BILLO
 * and receipt rows. Two tests also prepare outside pieces first: a local platform server for the
 * payment-plan change, and the print program plus a /YSR2000 link for printing.
 */
using System;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using CydeDex.Factory;
using LanmeVia.CommonType;
using LanmeVia.Constant;
using LanmeVia.Util;
using QuadeRo.EMRModel;
using Xunit;
using static RenroNor.Tests.ReceptionTests;

namespace RenroNor.Tests
{
    /// <summary>수납할 진료비, 카드 결제, 환불, 결제 방식 변경, 출력 (K10, K12–K16): 계산서(BILLO)는 진료실이 만든 것으로 넣는다</summary>
    public class PaymentTests : IClassFixture<KioskFixture>
    {
        /// <summary>
        /// The hospital code the kiosk PC is registered under.
        /// </summary>
        private const string Ynum = "33333333";
        private readonly Kiosk _kiosk;
        /// <summary>
        /// The current year, used as the suffix of the per-year tables and as BILLO's ATTACHEDYEAR.
        /// </summary>
        private static readonly int Y = DateTime.Today.Year;

        /// <summary>이 머신의 IP 가 키오스크 PC (병원 Ynum); 키오스크는 켜질 때 병원을 읽는다 (GetHospital)</summary>
        public PaymentTests(KioskFixture fixture)
        {
            _kiosk = fixture.Kiosk;
            // First() throws when the machine has no wired or Wi-Fi IPv4 address, so every test in
            // the class fails at construction there.
            var ip = GlobalUtil.GetAllLocalIPv4s(new[] { NetworkInterfaceType.Ethernet, NetworkInterfaceType.Wireless80211, NetworkInterfaceType.GigabitEthernet }).First();
            // xUnit runs this constructor before every test. ON CONFLICT DO NOTHING lets the
            // hospital insert repeat without errors. Deleting this IP's PCINFO rows first leaves
            // one row, which overrides the mapping to 22222222 that K1 sets up.
            QueryFactory.Execute($"INSERT INTO HOSINFO (YOYANGNUM, HNAME) VALUES ('{Ynum}', '결제의원'), ('44444444', '옆의원') ON CONFLICT DO NOTHING; " +
                                 $"DELETE FROM PCINFO WHERE IPADDR = '{ip}'; INSERT INTO PCINFO (PCID, IPADDR, YOYANGNUM, MANAGE2) VALUES ('KIOSK', '{ip}', '{Ynum}', 'kiosk')");
            Assert.Equal(Ynum, _kiosk.GetHospital().Hospital.Ynum);
        }

        /// <summary>오늘 진료와 그 계산서: 진료비, 공단부담, 과세 진료비, 받은 돈</summary>
        private static string Bill(string cno, string room, int charge, int corporation = 0, int tax = 0, int received = 0)
        {
            // The visit number is also the bill number (BNO) and becomes the fee's receipt.id.
            // Tests therefore key fees and query BILLO by this one value.
            var wno = Visit(cno, room);
            // K13 expects charge 10000, corporation 7000 and taxable 1100 to give 3000 non-taxable
            // plus 1100 taxable, which is 4100 in total with 100 of tax.
            QueryFactory.Execute($"INSERT INTO BILLO (BNO, HOSPITALNO, CNO, ATTACHEDYEAR, WNO, ACTIVE, JINRYOBI, CHUNGGUPRI, TAXJINRYOBI, RECVAMOUNT) VALUES ({wno}, '{Ynum}', '{cno}', {Y}, {wno}, 1, {charge}, {corporation}, {tax}, {received})");
            return wno;
        }

        private Chart Patient()
        {
            // The chart is read back through the kiosk, so it carries every field the payment
            // calls need.
            KioskTests.NewPatient(out var ssn, out _);
            return _kiosk.GetChartBySSN(ssn).Chart.Single();
        }

        /// <summary>
        /// Changes the passed fee in place to look like an approved card payment and returns it.
        /// The authorization number is what later queries use to find its CARDAPP rows.
        /// </summary>
        private static DetailFee Paid(DetailFee fee, string authorizationNumber)
        {
            fee.paymentState = Constants.Literals.PaymentState.Approval;
            fee.authorizationNumber = authorizationNumber;
            fee.cardType = "국민카드";
            fee.cardNumber = "9410-****";
            fee.paymentTime = DateTime.Now;
            return fee;
        }

        [Fact]
        public void K13_FeesDueAndTheirStates()
        {
            // One room bills under the kiosk's hospital and one under the other hospital.
            string room = Room(ynum: Ynum), otherHospital = Room(ynum: "44444444");
            var chart = Patient();
            // With no visit today there is nothing to collect. Once a visit without a bill exists,
            // the message changes to payment-not-ready.
            Assert.Equal(Constants.Messages.ReceiveFeeMessages.NotExistReceiveFee, _kiosk.GetPaymentInformation(chart).Message);
            var notReady = Visit(chart.chartNo, room);
            Assert.Equal(TypeValue.AlromexReceiveFeeCheckTypeNames[AlromexReceiveFeeCheckTypes.PaymentNotReady], _kiosk.GetPaymentInformation(chart).Message);

            string corporation = Bill(chart.chartNo, room, 10000, 7000, 1100), elsewhere = Bill(chart.chartNo, otherHospital, 5000), mobile = Bill(chart.chartNo, room, 8000, 5000);
            QueryFactory.Execute($"INSERT INTO ZALRARENRECEIPT (JKEY, NAME, CNO, WNO, JSDATE, JSYEAR, STATUS, RECEIPTTYPE, PAYMENTPLAN) VALUES ('{Id("J")}', '환자', '{chart.chartNo}', {mobile}, CURRENT_DATE, '{Y}', 3, 0, 1)");

            var fees = _kiosk.GetPaymentInformation(chart).DetailFeeArray.ToDictionary(x => x.receipt.id);

            Assert.Equal(3, fees.Count);
            // The bill with a corporation share reports CorporationReceived. The other hospital's
            // bill reports PaymentChangedYnum, and the mobile-plan bill reports PaymentReserved.
            Assert.Equal(FeeState.CorporationReceived, fees[corporation].PaymentReadyState);
            Assert.Equal("4100 3000 1100 100", $"{fees[corporation].TotalPayment.TotalAmount} {fees[corporation].NonTaxableMedicalBill.TotalAmount} {fees[corporation].TaxableMedicalBill.TotalAmount} {fees[corporation].TotalPayment.Tax}");
            Assert.Equal(FeeState.PaymentChangedYnum, fees[elsewhere].PaymentReadyState);
            Assert.Equal(FeeState.PaymentReserved, fees[mobile].PaymentReadyState);
            Assert.False(fees.ContainsKey(notReady));
        }

        [Fact]
        public void K14_CardPaymentReceivesTheBill()
        {
            var room = Room(ynum: Ynum);
            var chart = Patient();
            var wno = Bill(chart.chartNo, room, 10000, 7000, 1100);
            var jkey = Id("J");
            QueryFactory.Execute($"INSERT INTO ZALRARENRECEIPT (JKEY, NAME, CNO, WNO, JSDATE, JSYEAR, STATUS, RECEIPTTYPE) VALUES ('{jkey}', '환자', '{chart.chartNo}', {wno}, CURRENT_DATE, '{Y}', 3, 0)");

            // The 101 is the VAN type, which ends up in CARDAPP.VANTYPE.
            var response = _kiosk.SetPaymentResult(new Fee[] { Paid(_kiosk.GetPaymentInformation(chart).DetailFeeArray.Single(), "A14") }, 101);

            Assert.True(response.Result, response.Message);
            // One approval is split into two CARDAPP rows: 3000 non-taxable (ISTAX 0) and 1100
            // taxable (ISTAX 1). Ordering string_agg by ISTAX keeps the text stable.
            Assert.Equal("3000:0:101 1100:1:101", Q($"SELECT string_agg(APCARDAMT || ':' || ISTAX || ':' || VANTYPE, ' ' ORDER BY ISTAX) FROM CARDAPP{Y} JOIN KIOSKCARDAPPINFO USING (RNO) WHERE CNO = '{chart.chartNo}' AND ISAPPROVAL = 1"));
            // A single CardPayment row holds the 4100 total with the same split, Status 5, the
            // visit's Wno and VanMode 0.
            Assert.Equal($"4100 3000 1100 5 {wno} 0", Q($"SELECT TotalAmount || ' ' || TaxfreeAmount || ' ' || TaxableAmount || ' ' || Status || ' ' || Wno || ' ' || VanMode FROM CardPayment WHERE CNO = '{chart.chartNo}'"));
            // The bill records 3000 and 1100 as received, and it has one active APPROVALLINK per
            // CARDAPP row.
            Assert.Equal("3000 1100 2", Q($"SELECT RECVAMOUNT || ' ' || RECVTAXAMOUNT || ' ' || (SELECT count(*) FROM APPROVALLINK WHERE BNO = {wno} AND ACTIVE = 1) FROM BILLO WHERE WNO = {wno}"));
            // The mobile receipt moves from STATUS 3 to 5.
            Assert.Equal("5", Q($"SELECT STATUS FROM ZALRARENRECEIPT WHERE JKEY = '{jkey}'"));
            // Once everything is paid, the lookup returns a payment-complete message instead of
            // fees.
            Assert.Equal(TypeValue.AlromexReceiveFeeCheckTypeNames[AlromexReceiveFeeCheckTypes.PaymentComplete], _kiosk.GetPaymentInformation(chart).Message);
        }

        [Fact]
        public void K14_FailedPaymentIsUndone()
        {
            var room = Room(ynum: Ynum);
            var chart = Patient();
            string first = Bill(chart.chartNo, room, 3000), second = Bill(chart.chartNo, room, 2000);
            // OrderBy on a bool puts false first, so fees[0] is the first bill and fees[1] is the
            // second.
            var fees = _kiosk.GetPaymentInformation(chart).DetailFeeArray.OrderBy(x => x.receipt.id == second).Select(x => Paid(x, "F" + x.receipt.id)).ToArray();
            // The second fee now says 1500 against a 2000 bill, so the batch no longer matches
            // what is owed.
            fees[1].NonTaxableMedicalBill.TotalAmount = fees[1].TotalPayment.TotalAmount = 1500;

            var response = _kiosk.SetPaymentResult(fees, 101);

            Assert.False(response.Result);
            Assert.Contains("결제 금액이 수납할 금액과 다릅니다.", response.Message);
            // Neither bill keeps a received amount or an approved CARDAPP row. That includes the
            // first fee, whose amount was correct.
            Assert.Equal("0 0", Q($"SELECT sum(RECVAMOUNT) || ' ' || (SELECT count(*) FROM CARDAPP{Y} WHERE APAUTHNUM IN ('F{first}', 'F{second}') AND ISAPPROVAL = 1) FROM BILLO WHERE WNO IN ({first}, {second})"));
            Assert.Equal("10 10", Q($"SELECT string_agg(Status::text, ' ') FROM CardPayment WHERE CNO = '{chart.chartNo}'"));
        }

        [Fact]
        public void K15_K16_RefundablePaymentsAndRefund()
        {
            var room = Room(ynum: Ynum);
            var chart = Patient();
            string wno = Bill(chart.chartNo, room, 10000, 7000, 1100), other = Bill(chart.chartNo, room, 2000);
            // Both bills are paid with authorization numbers "A" + their WNO, so each refund can
            // be traced to its bill.
            _kiosk.SetPaymentResult(_kiosk.GetPaymentInformation(chart).DetailFeeArray.Select(x => Paid(x, "A" + x.receipt.id)).ToArray(), 101);

            // The false-first ordering puts the refund for wno first and the one for other second.
            var refunds = _kiosk.GetRefundPaymentInformation(chart, DateTime.Today, DateTime.Today).Fee.OrderBy(x => x.authorizationNumber == "A" + other).ToArray();
            // The variant that filters by VAN type 101 must return the same payment keys.
            var byKiosk = _kiosk.GetRefundPaymentInformation2(chart, DateTime.Today, DateTime.Today, 101).Fee;

            // Each approval is listed once with its full total: 4100 for the split bill and 2000
            // for the plain one.
            Assert.Equal("A" + wno + " 4100 APPROVAL, A" + other + " 2000 APPROVAL", string.Join(", ", refunds.Select(x => $"{x.authorizationNumber} {x.TotalPayment.TotalAmount} {x.paymentState}")));
            Assert.Equal(refunds.Select(x => x.paymentKey).OrderBy(x => x), byKiosk.Select(x => x.paymentKey).OrderBy(x => x));

            // 마감한 날의 수납은 초기화되지 않는다; 실패한 건의 사유는 뒤의 건이 초기화되어도 남는다
            foreach (var fee in refunds) { fee.paymentState = Constants.Literals.PaymentState.Refund; fee.paymentCancelTime = DateTime.Now; }
            // A CLOSINGALLO row for today marks the day as closed. It is deleted right after the
            // call, so the following steps and later tests can refund.
            QueryFactory.Execute("INSERT INTO CLOSINGALLO (CLOSEDATE) VALUES (CURRENT_DATE)");
            var onClosedDay = _kiosk.SetRefundPaymentResult(new[] { refunds[0] });
            QueryFactory.Execute("DELETE FROM CLOSINGALLO");
            Assert.Equal("False 수납내역 초기화 실패" + Environment.NewLine + TypeValue.AlromexCancelPaymentResultTypeNames[AlromexCancelPaymentResultTypes.CanNotCancelClosing], $"{onClosedDay.Result} {onClosedDay.Message}");

            Assert.True(_kiosk.SetRefundPaymentResult(new[] { refunds[0] }).Result);
            Assert.Equal("0 0 10 0", Q($"SELECT RECVAMOUNT || ' ' || RECVTAXAMOUNT || ' ' || (SELECT Status FROM CardPayment WHERE Id = {refunds[0].paymentKey}) || ' ' || (SELECT count(*) FROM CARDAPP{Y} WHERE APAUTHNUM = 'A{wno}' AND ISAPPROVAL = 1) FROM BILLO WHERE WNO = {wno}"));
            // The first entry was already refunded and so fails. The message shows that entry's
            // reason.
            var again = _kiosk.SetRefundPaymentResult(new[] { refunds[0], refunds[1] });
            Assert.Equal("False 수납내역 초기화 실패" + Environment.NewLine + "수납완료 상태가 아닙니다.", $"{again.Result} {again.Message}");
            // The second entry is still refunded, so one failed entry does not stop the rest of
            // the batch.
            Assert.Equal("0", Q($"SELECT RECVAMOUNT FROM BILLO WHERE WNO = {other}"));
        }

        [Fact]
        public void K10_MobilePaymentPlanToOnSite()
        {
            // Listening on port 0 makes the OS pick a free port. The listener is stopped so the
            // fake platform server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var platform = new ZalrarenServer.Server(port);
            platform.Start();
            // The ServerUrl in this settings file points to the local server, which lets the test
            // read back what the kiosk sent.
            File.WriteAllText(Path.Combine(@"C:\YSR2000", @"IniFiles\ServerSettings.ini"), $"[ServerSetting]\r\nServerUrl=http://127.0.0.1:{port}\r\n");
            // Exactly one token row is left for the kiosk to send.
            QueryFactory.Execute("DELETE FROM ZALRARENRSVTOKEN; INSERT INTO ZALRARENRSVTOKEN (TOKEN) VALUES ('kiosk-token')");
            var cno = KioskTests.NewPatient(out var ssn, out _);
            var jkey = Id("J");
            // A mobile receipt still on PAYMENTPLAN 1 is the starting point for the change.
            QueryFactory.Execute($"INSERT INTO ZALRARENRECEIPT (JKEY, NAME, CNO, JSDATE, JSTIME, STATUS, RECEIPTTYPE, PAYMENTPLAN) VALUES ('{jkey}', '환자', '{cno}', CURRENT_DATE, '09:00', 2, 0, 1)");
            try
            {
                var response = _kiosk.ChangeZalrarenPaymentPlanFromMobileToOnSite(_kiosk.GetChartBySSN(ssn).Chart.Single());

                Assert.True(response.Result, response.Message);
                // Locally the plan becomes 2.
                Assert.Equal("2", Q($"SELECT PAYMENTPLAN FROM ZALRARENRECEIPT WHERE JKEY = '{jkey}'"));
                // The server's pay-type record for the receipt shows the ONSITE plan with
                // USER_SELECT_ONSITE as the reason.
                Assert.Equal("ONSITE USER_SELECT_ONSITE", $"{platform.Get($"/api/v2/receptions/{jkey}/pay-type")["paymentPlan"]} {platform.Get($"/api/v2/receptions/{jkey}/pay-type")["paymentPlanChangeReason"]}");
                // An empty chart has no mobile visit, so the change is refused with a message
                // instead of an exception.
                Assert.Contains("똑닥 방문 타입이 아닙니다", _kiosk.ChangeZalrarenPaymentPlanFromMobileToOnSite(new Chart()).Message);
            }
            finally { platform.Stop(); }
        }

        [Fact]
        public void K12_PrintThroughTheEmr()
        {
            // Mono 는 띄울 프로그램 경로의 드라이브 문자를 떼고 \ 를 / 로 읽는다 (C:\YSR2000\Exe → /YSR2000/Exe): /YSR2000 이 설치 폴더를 가리키게 한다
            var exe = Path.Combine(@"C:\YSR2000", "Exe");
            // The Exe folder must exist before the print program is copied in and before the link
            // is made.
            Directory.CreateDirectory(exe);
            // ln -sfn replaces any existing /YSR2000 link, and WaitForExit ensures the link exists
            // before printing starts.
            Process.Start(new ProcessStartInfo("ln", $"-sfn \"{Path.GetFullPath(@"C:\YSR2000")}\" /YSR2000") { UseShellExecute = false }).WaitForExit();
            // The print program is copied from the test output folder. The overwrite flag lets
            // reruns replace it.
            File.Copy("FJinryobiPrint.exe", Path.Combine(exe, "FJinryobiPrint.exe"), true);
            var room = Room(ynum: Ynum);
            var chart = Patient();
            string paid = Bill(chart.chartNo, room, 3000, received: 3000), unpaid = Bill(chart.chartNo, room, 3000);
            // Every call prints the given bill on PRN1 from the upper tray and passes the text
            // "PRESCRIPTION".
            IResponse Print(string wno, DocumentType type) => _kiosk.Print(chart, new Receipt { id = wno, key = room, createdAt = DateTime.Now }, type, "PRN1", PaperSourceKind.Upper, "PRESCRIPTION");

            // The message names the document and the printer.
            Assert.Equal("True 처방전을(를) PRN1 에 출력했습니다.", $"{Print(paid, DocumentType.PrintSticker).Result} {Print(paid, DocumentType.PrintSticker).Message}");
            Assert.True(Print(paid, DocumentType.CostSlip).Result);
            Assert.False(Print(unpaid, DocumentType.CostSlip).Result);
            Assert.True(Print(paid, DocumentType.TotalCostSheet).Result);
            // The copied program writes each job to FJinryobiPrint.txt in its own folder. Its last
            // line holds the year-WNO key, the patient's name, the printer and 1.
            Assert.EndsWith($"{Y}-{paid} {chart.name} PRN1 1\n", File.ReadAllText(Path.Combine(exe, "FJinryobiPrint.txt")));
            // Printing a prescription fails through Print. GetDocument for a prescription succeeds
            // even with an empty receipt and printer.
            Assert.False(Print(paid, DocumentType.Prescription).Result);
            Assert.True(_kiosk.GetDocument(chart, new Receipt(), DocumentType.Prescription, "").Result);
        }
    }
}
