/*
 * Drives the Kiosk facade against a live EMR database. Each test seeds rows directly with SQL
 * through QueryFactory, calls one Kiosk method, and checks the response or the rows it wrote.
 * KioskFixture builds one Kiosk per test class after EmrDatabase.Setup, and xUnit hands that same
 * object to every test in the class. NewPatient gives each test its own patient, so tests do not
 * collide on chart numbers even though they share one database.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using CydeDex.Factory;
using CydeDex.Tests;
using LanmeVia.Util;
using NorveTix.DataBase;
using QuadeRo.EMRModel;
using Xunit;

namespace RenroNor.Tests
{
    /// <summary>키오스크가 부르는 대로 Kiosk 하나를 만들어 쓴다 (생성자가 DB 스키마를 맞춘다: K0)</summary>
    public class KioskFixture
    {
        /// <summary>
        /// This one instance is shared by every test in the class, so any state the Kiosk caches
        /// carries over from one test to the next.
        /// </summary>
        public Kiosk Kiosk { get; }

        public KioskFixture()
        {
            // Setup runs before the Kiosk is constructed. K0 checks the column and option row that
            // exist once construction has finished.
            EmrDatabase.Setup();
            Kiosk = new Kiosk();
        }
    }

    public class KioskTests : IClassFixture<KioskFixture>
    {
        private readonly Kiosk _kiosk;
        private static readonly DateTime Today = DateTime.Today;

        /// <summary>
        /// xUnit builds a new KioskTests object for each test but passes the same fixture, so
        /// _kiosk is the same Kiosk in every test.
        /// </summary>
        public KioskTests(KioskFixture fixture) => _kiosk = fixture.Kiosk;

        /// <summary>차트번호에서 만든 주민번호(800102-1xxxxxx)와 휴대폰(010-xxxx-xxxx)의 새 환자</summary>
        internal static string NewPatient(out string ssn, out string phone)
        {
            // The SSN and phone are cut from the chart number so they are as unique as it is. For
            // a 10-character number such as 1234567890 this gives SSN 800102-1567890 and phone
            // 010-3456-7890.
            var cno = EmrDatabase.NewChartNo();
            ssn = "800102-1" + cno.Substring(4);
            phone = $"010-{cno.Substring(2, 4)}-{cno.Substring(6)}";
            // PREGI holds the SSN encrypted with UbEncrypt, so SSN lookups only match if they
            // encrypt the same way. BIRTHDAY agrees with the 800102 prefix of the SSN.
            QueryFactory.Execute($"INSERT INTO PATIENT (CNO, PATIENT, GENDER, BIRTHDAY, PREGI, LASTVISIT) VALUES ('{cno}', '환자{cno}', 'M', '1980-01-02', '{AlromexCommonMethods.UbEncrypt(ssn)}', CURRENT_DATE)");
            // The phone is stored with dashes. K2 and K4 search with the dashes removed or
            // replaced by dots, so the lookup has to normalise the separators.
            QueryFactory.Execute($"INSERT INTO PATIENT1 (CNO, TEL2) VALUES ('{cno}', '{phone}')");
            return cno;
        }

        [Fact]
        public void K0_StartPatchesSchemaAndSavesStartFlag()
        {
            // COUNT(*) comes back as a 64-bit value, hence 1L. The table and column names are
            // lowercase because that is how information_schema lists unquoted identifiers.
            Assert.Equal(1L, QueryFactory.GetScalar("SELECT COUNT(*) FROM information_schema.columns WHERE table_name = 'zalrarenrsv' AND column_name = 'kioskdatakey'"));
            Assert.NotNull(QueryFactory.GetScalar("SELECT SETUPVALUE FROM FOPTION WHERE SETUPSECT = 'DELETE DUPLICATE CARDAPP DATA'"));
        }

        [Fact]
        public void K1_GetHospitalOfThisKioskPc()
        {
            // This empties HOSINFO and PCINFO so that only these two hospitals exist. Later
            // classes rebuild their own PCs through Room or their own constructor.
            QueryFactory.Execute("DELETE FROM HOSINFO; DELETE FROM PCINFO; INSERT INTO HOSINFO (YOYANGNUM, HNAME) VALUES ('11111111', '첫의원'), ('22222222', '알로멕스의원')");
            // This takes the first IPv4 address of a wired or Wi-Fi adapter on this machine. It is
            // null when there is no such adapter.
            var ip = GlobalUtil.GetAllLocalIPv4s(new[] { NetworkInterfaceType.Ethernet, NetworkInterfaceType.Wireless80211, NetworkInterfaceType.GigabitEthernet }).FirstOrDefault();
            // The KIOSK row carries this machine's IP and maps to 22222222. ROOM1 is a
            // consulting-room PC (JINRYO 1) of 11111111.
            QueryFactory.Execute($"INSERT INTO PCINFO (PCID, IPADDR, JINRYO, YOYANGNUM) VALUES ('KIOSK', {GlobalUtil.QuotedString(ip ?? "0.0.0.0")}, 0, '22222222'), ('ROOM1', '10.0.0.9', 1, '11111111')");

            var response = _kiosk.GetHospital();

            Assert.True(response.Result, response.Message);
            Assert.Equal(ip == null ? "11111111" : "22222222", response.Hospital.Ynum);
        }

        [Fact]
        public void K2_FindPatientBySsnAndByPhone()
        {
            var cno = NewPatient(out var ssn, out var phone);
            // Ticks modulo 100000000 gives a WNO below 10^8 that fits in an int and is unlikely to
            // repeat between runs. The visit sits in the current year's JSO table, in ROOM1.
            QueryFactory.Execute($"INSERT INTO JSO{Today.Year} (WNO, CNO, JSDATE, JSTIME, JINRYOSIL) VALUES ({(int)(DateTime.Now.Ticks % 100000000)}, '{cno}', '{Today:yyyy-MM-dd}', '09:10:00', 'ROOM1')");
            // An unchecked (SCHECK 0) schedule entry for today is what leads to
            // IsOfflineReservation being true below.
            QueryFactory.Execute($"INSERT INTO SCHED (SDATE, STIME, CNO, PATIENT, SCHECK) VALUES ('{Today:yyyy-MM-dd}', '15:00', '{cno}', '환자', 0)");
            // A same-day receipt with STATUS 2 and RECEIPTTYPE 0. The asserts expect it to come
            // back as an on-site visit keyed J plus the chart number.
            QueryFactory.Execute($"INSERT INTO ZALRARENRECEIPT (JKEY, NAME, CNO, JSDATE, JSTIME, STATUS, RECEIPTTYPE) VALUES ('J{cno}', '환자', '{cno}', CURRENT_DATE, '09:00', 2, 0)");

            var bySsn = _kiosk.GetChartBySSN(ssn.Replace("-", ""));
            var byPhone = _kiosk.GetChartsByPhone(phone.Replace("-", ""));

            Assert.True(bySsn.Result, bySsn.Message);
            var chart = Assert.Single(bySsn.Chart);
            Assert.Equal(cno, chart.chartNo);
            // The SSN is searched without dashes but returned in its dashed form.
            Assert.Equal(ssn, chart.ssn);
            Assert.Equal("ROOM1", chart.LatestTreatmentData.UnitKey);
            Assert.True(chart.IsOfflineReservation);
            // A new patient with no recorded certification still needs one. K20 shows this flag
            // clearing after a successful QR check.
            Assert.True(chart.needCertification);
            Assert.Equal(QuadeRo.Zalraren.ZalrarenVisitType.OnSite, chart.zalraRenVisitorInfo.VisitType);
            Assert.Equal($"J{cno}", chart.zalraRenVisitorInfo.Key);
            Assert.Equal(cno, Assert.Single(byPhone.Chart).chartNo);
            // An SSN that belongs to no patient gives Result false rather than an empty chart
            // list.
            Assert.False(_kiosk.GetChartBySSN("0001011234567").Result);
        }

        [Fact]
        public void K4_UpdatePhoneOnChart()
        {
            var cno = NewPatient(out var ssn, out _);
            var chart = _kiosk.GetChartBySSN(ssn).Chart.Single();
            // For chart number 1234567890 the new phone is 010-9890-4567, which cannot equal the
            // phone NewPatient derived.
            var newPhone = $"010-9{cno.Substring(7)}-{cno.Substring(3, 4)}";

            Assert.True(_kiosk.UpdatePhoneOnChart(chart, newPhone).Result);

            Assert.Equal(newPhone, QueryFactory.GetScalar($"SELECT TEL2 FROM PATIENT1 WHERE CNO = '{cno}'"));
            // The number is searched with dots in place of dashes and must still find the chart.
            Assert.Equal(cno, _kiosk.GetChartsByPhone(newPhone.Replace("-", ".")).Chart.Single().chartNo);
        }

        [Fact]
        public void K9_WaitingCountPerConsultingRoom()
        {
            // Room ids are prefixed with a fresh chart number so rows from earlier runs are not
            // counted. Nothing is inserted for "C" + a.
            string a = "A" + EmrDatabase.NewChartNo(), b = "B" + a;
            // Room a gets four of today's rows that differ in DESTSTAT and PROGID. Room b gets one
            // row today and one yesterday.
            QueryFactory.Execute($"INSERT INTO ROUTEO{Today.Year} (WNO, DESTID, DESTSTAT, PROGID, JSDATE) VALUES (1, '{a}', 0, 2, CURRENT_DATE), (2, '{a}', 2, 2, CURRENT_DATE), (3, '{a}', 3, 2, CURRENT_DATE), (4, '{a}', 0, 1, CURRENT_DATE), (5, '{b}', 1, 2, CURRENT_DATE), (6, '{b}', 1, 2, CURRENT_DATE - 1)");

            var response = _kiosk.GetPatientCountWaitingDiagnosis(new[] { a, b, "C" + a });

            Assert.True(response.Result, response.Message);
            // Only two of a's four rows count, so DESTSTAT and PROGID filter out the other two.
            // Only b's row from today counts.
            Assert.Equal("2", response.DictionaryValue[a]);
            Assert.Equal("1", response.DictionaryValue[b]);
            // A room with no waiting patients is left out of the dictionary instead of being
            // mapped to "0".
            Assert.Equal(2, response.DictionaryValue.Count);
        }

        [Fact]
        public void K11_MobileReceiptEnabledFromOption()
        {
            // When no 'USE ZALRAREN' row exists, mobile receipt is off.
            QueryFactory.Execute("DELETE FROM FOPTION WHERE SETUPSECT = 'USE ZALRAREN'");
            Assert.False(_kiosk.IsUseMobileReceipt().Result);

            // FOPTION takes four values in column order. A value of '1' switches mobile receipt
            // on, and this row is left in place after the test.
            QueryFactory.Execute("INSERT INTO FOPTION VALUES ('FINALE', 'FINALE', 'USE ZALRAREN', '1')");
            Assert.True(_kiosk.IsUseMobileReceipt().Result);
        }

        [Fact]
        public void K17_Check() => Assert.True(_kiosk.Check().Result);

        [Fact]
        public void K18_StoreKioskQrKeyOnTodaysReception()
        {
            int wno = (int)(DateTime.Now.Ticks % 100000000);
            QueryFactory.Execute($"INSERT INTO ZALRARENRECEIPT (JKEY, NAME, WNO, JSDATE, JSYEAR) VALUES ('K18{wno}', '환자', {wno}, CURRENT_DATE, '{Today.Year}')");

            // Only the receipt id (the WNO) locates today's row, so an empty Chart is enough. The
            // key lands in KIOSKDATAKEY, the column K0 checks for.
            Assert.True(_kiosk.UpdateReceipt(new Chart(), new Receipt { id = wno.ToString() }, "QR-KEY-1"));

            Assert.Equal("QR-KEY-1", QueryFactory.GetScalar($"SELECT KIOSKDATAKEY FROM ZALRARENRECEIPT WHERE WNO = {wno}"));
        }

        [Fact]
        public void K21_CertificationTypeOfLastVisit()
        {
            var cno = NewPatient(out _, out _);
            // Before any visit exists, the patient is not excepted.
            Assert.False(_kiosk.CheckIsCertExcepted(cno)); // 작년부터 진료가 없는 환자
            int wno = (int)(DateTime.Now.Ticks % 100000000);
            // This adds a consulting-room PC only when none exists, so repeated runs do not pile
            // up duplicates.
            QueryFactory.Execute($"INSERT INTO PCINFO (PCID, IPADDR, JINRYO) SELECT 'ROOM21', '10.0.0.21', 1 WHERE NOT EXISTS (SELECT 1 FROM PCINFO WHERE JINRYO = 1)");
            // A visit with CERTTYPE 0 still does not make the patient excepted.
            QueryFactory.Execute($"INSERT INTO JSO{Today.Year} (WNO, CNO, JSDATE, JSTIME, CERTTYPE) VALUES ({wno}, '{cno}', CURRENT_DATE, '08:00', 0)");
            Assert.False(_kiosk.CheckIsCertExcepted(cno));

            // After the visit's certification type is set to 1, the same check reports the patient
            // as excepted.
            _kiosk.UpdateJsoCertType(cno, 1);

            Assert.True(_kiosk.CheckIsCertExcepted(cno));
        }
    }
}
