/*
 * Covers patient registration and check-in at the kiosk: new charts, walk-in receipts, arrivals
 * for mobile receipts and reservations, in-clinic reservations, and QR identity checks. The static
 * helpers build the rows a test needs (PCs, temporary patients, today's visits, schedule entries),
 * and PaymentTests reuses them through using static. After each Kiosk call the tests read back
 * JSO, ROUTEO, SCHED and the ZALRAREN tables to see which chart number the rows now carry and what
 * status they reached.
 */
using System;
using System.Linq;
using CydeDex.Factory;
using CydeDex.Tests;
using LanmeVia.CommonType;
using LanmeVia.Constant;
using NorveTix.DataBase;
using QuadeRo.EMRModel;
using Xunit;

// 테스트 클래스들이 같은 EMR DB 를 고치므로 (K1 은 PCINFO 를 지운다) 차례로 돈다
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenroNor.Tests
{
    /// <summary>신환 등록, 접수, 모바일 접수·예약 도착, 원내 예약 접수, QR 본인확인 (K3, K5–K8, K19, K20): EMR 행은 의사랑 DLL 이 쓴다</summary>
    public class ReceptionTests : IClassFixture<KioskFixture>
    {
        private readonly Kiosk _kiosk;
        /// <summary>
        /// The current year picks the JSO and ROUTEO tables for this year.
        /// </summary>
        private static readonly int Y = DateTime.Today.Year;

        public ReceptionTests(KioskFixture fixture) => _kiosk = fixture.Kiosk;

        internal static string Q(string sql) => Convert.ToString(QueryFactory.GetScalar(sql));
        /// <summary>
        /// The prefix is followed by the first 8 hex digits of a new GUID in upper case, for
        /// example J3F9A0C12.
        /// </summary>
        internal static string Id(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();
        /// <summary>
        /// The 2 after the dash marks the SSN as female, and the tail comes from a fresh chart
        /// number.
        /// </summary>
        internal static string NewSsn() => "900505-2" + EmrDatabase.NewChartNo().Substring(4);
        internal static string Enc(string ssn) => AlromexCommonMethods.UbEncrypt(ssn);

        /// <summary>이 병원 (없으면 만든다) 의 PC (jinryo 1: 진료실)</summary>
        internal static string Room(int jinryo = 1, string subject = "01", string ynum = null)
        {
            var id = Id("R");
            // A default hospital is created only when HOSINFO is empty. The PC gets a unique id,
            // and its YOYANGNUM is the given code or, if none is given, the smallest existing
            // code.
            QueryFactory.Execute($"INSERT INTO HOSINFO (YOYANGNUM, HNAME) SELECT '12345678', '알롬의원' WHERE NOT EXISTS (SELECT 1 FROM HOSINFO); INSERT INTO PCINFO (PCID, IPADDR, JINRYO, SUBJECT, MANAGE2, YOYANGNUM) SELECT '{id}', '10.0.0.99', {jinryo}, '{subject}', 'nurse', coalesce({(ynum == null ? "NULL" : $"'{ynum}'")}, min(YOYANGNUM)) FROM HOSINFO");
            return id;
        }

        /// <summary>앱·전화로 먼저 온 환자: 임시 차트번호, 주민번호 없음</summary>
        private static string TempPatient()
        {
            // "T_" replaces the first two characters of a fresh chart number, so the length stays
            // the same. PREGI is empty and INTCNO is 0.
            var cno = "T_" + EmrDatabase.NewChartNo().Substring(2);
            QueryFactory.Execute($"INSERT INTO PATIENT (CNO, PATIENT, GENDER, BIRTHDAY, PREGI, INTCNO) VALUES ('{cno}', '앱환자', 'F', '1990-05-05', '', 0); INSERT INTO PATIENT1 (CNO, TEL2) VALUES ('{cno}', '010-5555-6666')");
            return cno;
        }

        /// <summary>EMR 에 이미 있는 오늘 접수 (모바일 접수가 만든 것)</summary>
        internal static string Visit(string cno, string room) =>
            Q($"WITH w AS (INSERT INTO JSO{Y} (WNO, CNO, JSDATE, JINRYOSIL) SELECT coalesce(max(WNO), 0) + 1, '{cno}', CURRENT_DATE, '{room}' FROM JSO{Y} RETURNING WNO) " +
              $"INSERT INTO ROUTEO{Y} (WNO, CNO, DESTID, DESTSTAT, PROGID, JSDATE) SELECT WNO, '{cno}', '{room}', 0, 2, CURRENT_DATE FROM w RETURNING WNO");

        /// <summary>
        /// An unchecked schedule entry for today in the given room. It returns its SNO.
        /// </summary>
        private static string Reservation(string cno, string room, string time) =>
            Q($"INSERT INTO SCHED (SDATE, STIME, CNO, PATIENT, SCHECK, JINRYOSIL, SMEMO) VALUES (CURRENT_DATE, '{time}', '{cno}', '예약환자', 0, '{room}', '두통') RETURNING SNO");

        [Fact]
        public void K3_CreateChartRegistersNewPatient()
        {
            Room();
            // From SSN 750315-2… the test expects birthday 1975-03-15 and gender F.
            var ssn = "750315-2" + EmrDatabase.NewChartNo().Substring(4);

            // The phone is given as bare digits and is stored as 010-9876-5432. The postcode is
            // stored in POSTNUM.
            var response = _kiosk.CreateChart(new Chart { ssn = ssn.Replace("-", ""), name = "신환", phone = "01098765432", address = new Address("서울시 중구", "04524") });

            Assert.True(response.Result, response.Message);
            var cno = response.Chart.Single().chartNo;
            Assert.Equal("신환 1975-03-15 F 010-9876-5432 04524", Q($"SELECT PATIENT || ' ' || BIRTHDAY || ' ' || GENDER || ' ' || TEL2 || ' ' || POSTNUM FROM PATIENT JOIN PATIENT1 USING (CNO) WHERE CNO = '{cno}'"));
            Assert.Equal(cno, _kiosk.GetChartBySSN(ssn).Chart.Single().chartNo);

            // The month 13 in this SSN makes the insurance check fail.
            var invalid = _kiosk.CreateChart(new Chart { ssn = "7513152000000", name = "신환", phone = "" });
            Assert.False(invalid.Result);
            Assert.Equal(Constants.Messages.ReceiptMessages.CannotVerifyInsuranceQualifications, invalid.Message);
        }

        [Fact]
        public void K5_WalkInReception()
        {
            var cno = KioskTests.NewPatient(out var ssn, out _);
            // Two consulting rooms with different subjects, plus a desk PC with JINRYO 0.
            string room = Room(), otherSubject = Room(1, "02"), desk = Room(0, "00");
            var chart = _kiosk.GetChartBySSN(ssn).Chart.Single();
            IResponse Receive(string key) => _kiosk.CreateVisitedReceipt(new Receipt { key = key, userId = "U" + cno, userName = chart.name, birthDate = "1980-01-02", symptomText = "기침", createdAt = DateTime.Now }, chart, new ReceiptOption());

            var response = Receive(room);

            Assert.True(response.Result, response.Message);
            var wno = response.Receipt.id;
            // This patient is the only one waiting in the new room.
            Assert.Equal(1, response.Receipt.treatWaiting);
            // The visit and route rows carry the chart, the room at DESTSTAT 0 and the symptom
            // text in PHENOM.
            Assert.Equal($"{cno} {room} 0 기침", Q($"SELECT j.CNO || ' ' || DESTID || ' ' || DESTSTAT || ' ' || PHENOM FROM JSO{Y} j JOIN ROUTEO{Y} r USING (WNO) WHERE WNO = {wno}"));
            // A receipt row is also written, keyed by 24 lowercase hex characters, with STATUS 5
            // and RECEIPTTYPE 1. The doubled braces escape the regex quantifier inside the
            // interpolated string.
            Assert.Equal($"{cno} 5 1", Q($"SELECT CNO || ' ' || STATUS || ' ' || RECEIPTTYPE FROM ZALRARENRECEIPT WHERE WNO = {wno} AND JKEY ~ '^[0-9a-f]{{24}}$'"));
            // 같은 진료과 접수가 열려 있음; DLL: 다른 진료실에서 진료 대기 중(2), 진료실이 아닌 PC(3); 없는 PC
            Assert.Equal("이미 존재하는 접수 내역입니다.", Receive(room).Message);
            Assert.StartsWith("이미 진료 대기 중", Receive(otherSubject).Message);
            Assert.Contains($"{desk} 진료실 확인", Receive(desk).Message);
            Assert.Contains("NOPC PC정보 확인", Receive("NOPC").Message);
        }

        [Fact]
        public void K6_MobileReceptionArrivalGivesNewPatientAChart()
        {
            // A new app patient with a temporary chart, an open visit and a STATUS 2 receipt
            // flagged ISNEWPATIENT 1.
            string room = Room(), temp = TempPatient(), jkey = Id("J"), ssn = NewSsn(), wno = Visit(temp, room);
            QueryFactory.Execute($"INSERT INTO ZALRARENRECEIPT (JKEY, NAME, CNO, WNO, JSDATE, JSTIME, JSYEAR, JINRYOSIL, STATUS, RECEIPTTYPE, ISNEWPATIENT) VALUES ('{jkey}', '앱환자', '{temp}', {wno}, CURRENT_DATE, '09:00', '{Y}', '{room}', 2, 0, 1)");

            // Arrival passes the SSN digits, and with them a real chart is created for the
            // temporary patient.
            var response = _kiosk.UpdateReceiptStatus(jkey, ssn.Replace("-", ""), "VISIT", new ReceiptOption());

            Assert.True(response.Result, response.Message);
            var cno = Q($"SELECT CNO FROM ZALRARENRECEIPT WHERE JKEY = '{jkey}'");
            // The new chart number equals the largest INTCNO, so it is taken from that counter.
            Assert.Equal(Q("SELECT max(INTCNO) FROM PATIENT"), cno);
            // The patient and route rows hold the encrypted SSN. The visit and route move to the
            // new chart, and the receipt ends at STATUS 3 with ISNEWPATIENT set to 2.
            Assert.Equal($"{Enc(ssn)} {cno} {cno} {Enc(ssn)} 3 0 2", Q($"SELECT p.PREGI || ' ' || j.CNO || ' ' || r.CNO || ' ' || r.PREGI || ' ' || STATUS || ' ' || RECEIPTTYPE || ' ' || ISNEWPATIENT " +
                $"FROM ZALRARENRECEIPT z JOIN PATIENT p USING (CNO) JOIN JSO{Y} j ON j.WNO = z.WNO JOIN ROUTEO{Y} r ON r.WNO = z.WNO WHERE JKEY = '{jkey}'"));

            // 없는 접수; 주민번호 없는 재진 환자는 자격조회 실패 (DLL 0)
            Assert.Contains("접수정보가 존재하지 않습니다", _kiosk.UpdateReceiptStatus(Id("J"), "", "VISIT", new ReceiptOption()).Message);
            string noSsn = TempPatient(), jkey2 = Id("J");
            QueryFactory.Execute($"INSERT INTO ZALRARENRECEIPT (JKEY, NAME, CNO, WNO, JSDATE, JSYEAR, JINRYOSIL, STATUS, RECEIPTTYPE, ISNEWPATIENT) VALUES ('{jkey2}', '앱환자', '{noSsn}', {Visit(noSsn, room)}, CURRENT_DATE, '{Y}', '{room}', 2, 0, 0)");
            Assert.Equal(TypeValue.AlromexUpdatePatientInsuranceQualificationResultTypeNames[AlromexUpdatePatientInsuranceQualificationResultType.Fail],
                _kiosk.UpdateReceiptStatus(jkey2, "", "VISIT", new ReceiptOption()).Message);
        }

        [Fact]
        public void K7_MobileReservationArrival()
        {
            // A mobile reservation for a temporary patient, linked to an unchecked schedule entry
            // at 10:30.
            string room = Room(), temp = TempPatient(), rkey = Id("RS"), ssn = NewSsn(), sno = Reservation(temp, room, "10:30");
            QueryFactory.Execute($"INSERT INTO ZALRARENRSV (RKEY, NAME, CNO, SNO, SDATE, STIME, STATUS, SOURCE, ISNEWPATIENT, JINRYOSIL, USERKEY) VALUES ('{rkey}', '앱환자', '{temp}', {sno}, CURRENT_DATE, '10:30', 2, 0, 1, '{room}', 'U{sno}')");

            var response = _kiosk.UpdateReservationStatus(rkey, ssn.Replace("-", ""), "VISIT", new ReceiptOption());

            Assert.True(response.Result, response.Message);
            var cno = Q($"SELECT CNO FROM ZALRARENRSV WHERE RKEY = '{rkey}'");
            Assert.NotEqual(temp, cno);
            // After arrival the visit time is the reserved 10:30, and JSYEAR is filled in. The
            // reservation reaches STATUS 3, and the schedule entry moves to the new chart with
            // SCHECK 1.
            Assert.Equal($"{Enc(ssn)} {cno} 10:30:00 {Y} 3 {cno} 1", Q($"SELECT p.PREGI || ' ' || j.CNO || ' ' || j.JSTIME || ' ' || z.JSYEAR || ' ' || z.STATUS || ' ' || s.CNO || ' ' || s.SCHECK " +
                $"FROM ZALRARENRSV z JOIN PATIENT p USING (CNO) JOIN JSO{Y} j ON j.WNO = z.WNO JOIN SCHED s ON s.SNO = z.SNO WHERE RKEY = '{rkey}'"));

            // 예약한 진료실이 없음
            string rkey2 = Id("RS"), other = KioskTests.NewPatient(out _, out _);
            // "NOPC" has no PCINFO row, so arrival sends the patient to the desk.
            QueryFactory.Execute($"INSERT INTO ZALRARENRSV (RKEY, NAME, CNO, SNO, SDATE, STIME, STATUS, SOURCE, ISNEWPATIENT, JINRYOSIL) VALUES ('{rkey2}', '환자', '{other}', {Reservation(other, "NOPC", "11:00")}, CURRENT_DATE, '11:00', 2, 0, 0, 'NOPC')");
            Assert.Equal("데스크로 방문해 주세요.", _kiosk.UpdateReservationStatus(rkey2, "", "VISIT", new ReceiptOption()).Message);
        }

        [Fact]
        public void K8_InClinicReservationCheckIn()
        {
            string room = Room(), temp = TempPatient(), ssn = NewSsn(), sno = Reservation(temp, room, "11:00");
            QueryFactory.Execute($"INSERT INTO TEMPCNO (CNO) VALUES ('{temp}')");
            Chart Chart(string cno) => new Chart { chartNo = cno, ssn = ssn, address = new Address("서울시 중구", "04524") };

            // Only the chart number, SSN and address identify the patient. The reservation is
            // found from today's schedule.
            var receipt = _kiosk.UpdateOfflineReservationStatus(Chart(temp), new ReceiptOption());

            var cno = Q($"SELECT CNO FROM SCHED WHERE SNO = {sno}");
            Assert.NotEqual(temp, cno);
            // The schedule is checked off, the visit and route move to the new chart with the
            // encrypted SSN, and a ZALRARENRSV row with STATUS 5 and SOURCE 2 is linked to the
            // returned visit.
            Assert.Equal($"1 {cno} {cno} {Enc(ssn)} {cno} 5 2", Q($"SELECT s.SCHECK || ' ' || j.CNO || ' ' || r.CNO || ' ' || r.PREGI || ' ' || z.CNO || ' ' || z.STATUS || ' ' || z.SOURCE " +
                $"FROM SCHED s JOIN ZALRARENRSV z ON z.SNO = s.SNO JOIN JSO{Y} j ON j.WNO = z.WNO JOIN ROUTEO{Y} r ON r.WNO = z.WNO WHERE s.SNO = {sno} AND z.WNO = {receipt.id}"));
            Assert.Equal("", Q($"SELECT CNO FROM TEMPCNO WHERE CNO = '{temp}'"));

            // 오늘 받을 예약이 더 없음
            Assert.Contains("예약정보가 존재하지 않습니다", Assert.Throws<Exception>(() => _kiosk.UpdateOfflineReservationStatus(Chart(cno), new ReceiptOption())).Message);
        }

        [Fact]
        public void K19_CheckPatientQr()
        {
            Room();

            // The QR payload is 13 SSN digits, a |, and a name. The result returns the name, the
            // SSN with a dash and C_OK, while a payload without the | gives E_QR.
            var qr = _kiosk.CheckPatientQR("8001021234567|홍길동").CheckPatientQRResult;

            Assert.Equal("홍길동 800102-1234567 C_OK", $"{qr.name} {qr.preg} {qr.resultcode}");
            Assert.Equal("E_QR", _kiosk.CheckPatientQR("8001021234567").CheckPatientQRResult.resultcode);
        }

        [Fact]
        public void K20_RecordQrSuccess()
        {
            Room();
            var cno = KioskTests.NewPatient(out var ssn, out _);

            // A failed QR check leaves the patient needing certification.
            _kiosk.UpdatePatientQRCheckResult(cno, false);
            Assert.True(_kiosk.GetChartBySSN(ssn).Chart.Single().needCertification);
            _kiosk.UpdatePatientQRCheckResult(cno, true);

            // A successful check clears the need and records a certification that expires six
            // months from today.
            Assert.False(_kiosk.GetChartBySSN(ssn).Chart.Single().needCertification);
            Assert.Equal(DateTime.Today.AddMonths(6), Convert.ToDateTime(QueryFactory.GetScalar($"SELECT EXPIRY_DATE FROM CERTIFICATION_HISTORY WHERE CNO = '{cno}'")));
        }
    }
}
