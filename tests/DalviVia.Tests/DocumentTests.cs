using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using static ZalrarenServer.Server;

namespace DalviVia.Tests
{
    /// <summary>
    /// DalviVia 포트로 보낸 서류 명령 (D2, D3, D9): 렌더러 stand-in 이 EMR 행으로 만든 서류, 대체 서버에 남은 서류·메타데이터, EMR DB 의 행.
    /// </summary>
    public class DocumentTests : IClassFixture<DalviViaFixture>
    {
        private readonly DalviViaFixture dv;
        /// <summary>
        /// A random 6-digit number is used as the visit number and, as text, as the chart number,
        /// so each test's rows stay separate.
        /// </summary>
        private readonly int wno = new Random().Next(100000, 999999);
        private string Cno => wno.ToString();
        private string Rid => "R" + wno;

        /// <summary>오늘 외래 진료 (계산서 25000, 공단 17500) 와 그 앱 접수 (약국 처방전 요청); 접수는 서류를 모두 받는다.</summary>
        public DocumentTests(DalviViaFixture fixture)
        {
            dv = fixture;
            // The visit table is split per year as JSO plus the year, so the current year picks
            // the table.
            var year = DateTime.Today.Year;
            // Bill 25000 with an insurer share of 17500 leaves 7500 for the patient, the
            // patientAmount expected in the metadata.
            DalviViaFixture.Sql($@"INSERT INTO PATIENT (CNO, PATIENT) VALUES ('{Cno}', '홍길동');
                INSERT INTO BILLO (CNO, ATTACHEDYEAR, WNO, ACTIVE, JINRYOBI, CHUNGGUPRI) VALUES ('{Cno}', {year}, {wno}, 1, 25000, 17500);
                INSERT INTO JSO{year} (WNO, CNO) VALUES ({wno}, '{Cno}');
                INSERT INTO ZALRARENRECEIPT (JKEY, CNO, WNO, REQPRESCRIPTIONFORPHARMACY) VALUES ('{Rid}', '{Cno}', {wno}, 2)");
            // Enables all four paper kinds for the reception, so what is uploaded depends only on
            // each command's own selection.
            dv.Platform.Merge(Papers + Rid, JObject.FromObject(new { useFee = true, useFeeDetail = true, usePrescriptionPatient = true, usePrescriptionDrugStore = true }));
        }

        private object Receipt => new { command = "SendMedicalReceipt", hospitalId = "H1", zalrarenReceptionId = Rid, chartNo = Cno, jsDate = DateTime.Today.ToString("yyyy-MM-dd"), wno, jinryosilPcId = "PC1", doctorId = "D01" };

        /// <summary>
        /// The claim adds applicant details and per-paper selections on top of the receipt's
        /// fields.
        /// </summary>
        private object Claim => new { command = "SendDocumentsForInsuranceClaim", hospitalId = "H1", zalrarenReceptionId = Rid, chartNo = Cno, jsDate = DateTime.Today.ToString("yyyy-MM-dd"), wno, jinryosilPcId = "PC1", doctorId = "D01",
            patientChargeWithoutTaxableItem = 7500, sendMedicalReceipt = true, sendDetailedMedicalExpense = true, applicantName = "홍길동", relationship = "MYSELF", sendPrescriptionForPatient = true };

        private JObject Kept => dv.Platform.Get(Papers + Rid);

        /// <summary>
        /// Yields an empty array before any paper has been kept, so callers can count without null
        /// checks.
        /// </summary>
        private JProperty[] PapersKept => (Kept["papers"] as JObject)?.Properties().ToArray() ?? new JProperty[0];

        private long Count(string sql) => (long)DalviViaFixture.Sql(sql);

        private long Histories => Count($"SELECT count(*) FROM DocumentIssuanceHistory WHERE Cno = '{Cno}'");

        /// <summary>
        /// A transmit-log row with State 1 is what marks a receipt upload as finished.
        /// </summary>
        private long ReceiptsSent => Count($"SELECT count(*) FROM DataTransmitToZalrarenLog WHERE CNO = '{Cno}' AND State = 1");

        /// <summary>답 없는 명령 (연결을 먼저 닫는다) 이 끝나기를 기다린다</summary>
        private static void Until(Func<bool> done)
        {
            // Checks up to 60 times, 500 ms apart, about 30 s in all. The final assert turns a
            // timeout into a test failure.
            for (var i = 0; i < 60 && !done(); i++)
                Thread.Sleep(500);
            Assert.True(done());
        }

        [Fact]
        public void D2_SendMedicalReceipt_CreatesMetadataAndUploadsTheReceiptOfTheBill()
        {
            dv.Send(Receipt);
            Until(() => ReceiptsSent == 1);

            var m = Kept["metadata"];
            // 7500 is 25000 minus 17500. Only the fee paper is counted, because a receipt sends
            // nothing else.
            Assert.Equal("7500 False 1 0 0", $"{m["patientAmount"]} {m["hasDieaseCode"]} {m["paperCount"]["fee"]} {m["paperCount"]["feeDetail"]} {m["paperCount"]["prescription"]}");
            // Single also asserts that exactly one paper was uploaded.
            var fee = PapersKept.Single().Value;
            Assert.Equal("fee 홍길동 25000 7500", $"{fee["type"]} {fee["data"]["patient"]["name"]} {fee["data"]["charge"]["totalFee"]} {fee["data"]["charge"]["patient"]}");
            // fileKey links the paper to its entry under files, whose content holds the rendered
            // image as base64.
            Assert.StartsWith("iVBOR", (string)Kept["files"][(string)fee["fileKey"]]["content"]);   // PNG
        }

        [Fact]
        public void D2_Rule_MetadataAlreadyThere_IsPatchedAndTheReceiptUploaded()
        {
            // Metadata seeded beforehand, with its own id and counts, checks that the command
            // patches it instead of creating new metadata.
            dv.Platform.Merge(Papers + Rid, JObject.FromObject(new { metadata = new { _id = "M1", patientAmount = 9000, paperCount = new { fee = 0, feeDetail = 2, prescription = 1 } } }));

            dv.Send(Receipt);
            Until(() => ReceiptsSent == 1);

            var m = Kept["metadata"];
            // The id and patientAmount stay as seeded, fee becomes 1, and the other counts are
            // left untouched.
            Assert.Equal("M1 9000 1 2 1", $"{m["_id"]} {m["patientAmount"]} {m["paperCount"]["fee"]} {m["paperCount"]["feeDetail"]} {m["paperCount"]["prescription"]}");
            Assert.Equal("fee", (string)PapersKept.Single().Value["type"]);
        }

        [Fact]
        public void D3_SendDocumentsForInsuranceClaim_UploadsTheBundleAndKeepsIssuanceHistory()
        {
            dv.Send(Claim);
            // Four history rows: one per uploaded paper except the QR code paper, which has none
            // (see the join below).
            Until(() => Histories == 4);

            var m = Kept["metadata"];
            Assert.Equal("7500 1 1 1", $"{m["patientAmount"]} {m["paperCount"]["fee"]} {m["paperCount"]["feeDetail"]} {m["paperCount"]["prescription"]}");
            // Five papers are kept, including the QR code paper; both sides are sorted so order of
            // upload does not matter.
            Assert.Equal(new[] { "fee", "fee-detail", "prescription", "prescription/drug-store", "prescription/qr-code" }, PapersKept.Select(p => (string)p.Value["type"]).OrderBy(t => t));
            // Each non-QR paper's platform id must appear in ZalrarenDocumentInfo, linked to a
            // history row for this chart number.
            Assert.Equal(string.Join(",", PapersKept.Where(p => (string)p.Value["type"] != "prescription/qr-code").Select(p => p.Name).OrderBy(id => id, StringComparer.Ordinal)), DalviViaFixture.Sql(
                $"SELECT string_agg(ZalrarenDocumentId, ',' ORDER BY ZalrarenDocumentId) FROM ZalrarenDocumentInfo i JOIN DocumentIssuanceHistory h ON h.Id = i.DocumentIssuanceHistoryId WHERE h.Cno = '{Cno}'"));
            // Open reads the uploaded file behind the paper, so the rendered content can be
            // checked.
            var detail = JObject.Parse(dv.Platform.Open(PapersKept.Single(p => (string)p.Value["type"] == "fee-detail").Value));
            // The relationship value MYSELF is rendered as the Korean word for self, and the total
            // equals the 25000 bill.
            Assert.Equal("홍길동 본인 25000", $"{detail["issue"]["applicantName"]} {detail["issue"]["relationship"]} {detail["summary"]["total"]["total"]}");
        }

        [Fact]
        public void D3_Rule_OnlyChangedDocumentsAreUploadedAgain()
        {
            dv.Send(Claim);
            Until(() => Histories == 4);

            dv.Send(Claim);
            // A repeat claim with nothing changed leaves no count to wait for, hence the fixed
            // sleep.
            Thread.Sleep(3000);
            Assert.Equal("4 5", $"{Histories} {PapersKept.Length}");   // 그대로인 서류는 다시 올리지 않는다

            // Raising the bill changes the fee paper and the fee-detail paper only.
            DalviViaFixture.Sql($"UPDATE BILLO SET JINRYOBI = 30000 WHERE CNO = '{Cno}'");
            dv.Send(Claim);
            // Two new history rows are expected, one for each changed paper.
            Until(() => Histories == 6);
            // Skip(5) relies on papers being kept in upload order, after the first five.
            Assert.Equal(new[] { "fee", "fee-detail" }, PapersKept.Skip(5).Select(p => (string)p.Value["type"]));   // 계산서가 바뀐 서류만
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]   // 비식별 결과에 암검진 부분이 없어도 보낸다
        public void D9_SendCheckupResult_UploadsTheResultEmailsItAndMarksTheCheckup(bool withCancerSections)
        {
            // The checkup row is seeded as sent and completed, with an email address to deliver
            // to.
            DalviViaFixture.Sql($"INSERT INTO ZALRARENCHECKUP (RECEPTIONID, CNO, ISSENT, ISCOMPLETED, EMAIL) VALUES ('{Rid}', '{Cno}', 1, 1, 'a@example.kr'); INSERT INTO ZALRARENRSV (RKEY, CNO) VALUES ('{Rid}', '{Cno}')");
            dv.Platform.Merge(V1 + "/reservations/" + Rid, JObject.FromObject(new { _id = Rid, cno = Cno, userId = "U" + wno }));
            // A per-reception folder, because the command removes the files it sends.
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "checkup-" + Rid)).FullName;
            // The full result carries all five sections; in the false case the unidentifiable copy
            // lacks the two cancer sections.
            var result = JsonConvert.SerializeObject(new { commonQuestionnaireResult = new { q1 = "예" }, commonCheckupResult = new { bp = "120/80" }, lifeStyleCheckupResult = new { }, cancerQuestionnaireResult = new { }, cancerCheckupResult = new { } });
            File.WriteAllText(Path.Combine(dir, "result.pdf"), "%PDF-1.4 결과");
            File.WriteAllText(Path.Combine(dir, "data.json"), result);
            File.WriteAllText(Path.Combine(dir, "anon.json"), withCancerSections ? result : JsonConvert.SerializeObject(new { commonQuestionnaireResult = new { q1 = "예" }, commonCheckupResult = new { bp = "120/80" } }));

            var reply = dv.Send(new { command = "SendCheckupResult", receptionId = Rid, email = "a@example.kr", checkupResultFilePath = Path.Combine(dir, "result.pdf"),
                checkupResultDataFilePath = Path.Combine(dir, "data.json"), checkupResultUnidentifiableDataFilePath = Path.Combine(dir, "anon.json"), age = 47, gender = "m", checkupYear = 2026 });

            Assert.Equal(JObject.FromObject(new { result = true, receptionId = Rid }), reply);
            var exam = JObject.Parse(dv.Platform.Open(PapersKept.Single().Value));   // 데이터 파일의 내용 (경로가 아니라)
            // The common questionnaire becomes NORMAL and the common checkup becomes
            // NORMAL_AND_ADDITIONAL_RESULT in the uploaded exam data.
            Assert.Equal("예 120/80", $"{exam["NORMAL"]["q1"]} {exam["NORMAL_AND_ADDITIONAL_RESULT"]["bp"]}");
            // The email request carries the PDF bytes as base64, so decoding gives back the
            // written text.
            Assert.Equal("%PDF-1.4 결과", Encoding.UTF8.GetString(Convert.FromBase64String((string)dv.Platform.Get(Exam + "/send-email/" + Rid)["content"])));
            // Unidentified results are kept under per-upload keys, so any entry may match. Age
            // passes through and gender is upper-cased.
            Assert.Contains(dv.Platform.Store.Where(s => s.Key.StartsWith(Exam + "/unidentified-results/")), s => $"{s.Value["age"]} {s.Value["gender"]} {s.Value["NORMAL"]["q1"]}" == "47 M 예");
            // The checkup row is marked as result sent with notification form 2, and all three
            // sent timestamps are set.
            Assert.Equal("1 2", DalviViaFixture.Sql($"SELECT IsResultSent || ' ' || FormOfResultNotification FROM ZalrarenCheckup WHERE ReceptionId = '{Rid}' AND SentResultToZalrarenAt IS NOT NULL AND SentResultByEmailAt IS NOT NULL AND SentUnidentifiableResultToZalrarenAt IS NOT NULL"));
            Assert.Empty(Directory.GetFiles(dir));   // 옮겨 보내고 지운다
            // Only the files are removed by the command, so the empty folder is deleted here.
            Directory.Delete(dir);
        }
    }
}
