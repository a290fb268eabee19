/*
 * Drives the DalviVia port end to end through the shared fixture, one test per numbered command
 * plus two cross-cutting rules. Each test sends a JSON command, then checks three things: the
 * reply, the state left on the fake platform server (read through the imported path prefixes), and
 * the EMR database rows (read with raw SQL). Tests share the fixture, so they stay apart only by
 * using fresh random ids. Several tests first seed platform state or table rows that the command
 * will read back.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;
using static ZalrarenServer.Server;

namespace DalviVia.Tests
{
    /// <summary>
    /// DalviVia 포트로 보낸 명령 (D1, D4–D8, D10–D14): 답, 대체 서버에 남은 것, EMR DB 의 행.
    /// </summary>
    public class CommandTests : IClassFixture<DalviViaFixture>
    {
        /// <summary>
        /// One fixture instance is shared by every test in the class, so platform and database
        /// state left by one test stays visible to the others.
        /// </summary>
        private readonly DalviViaFixture dv;

        public CommandTests(DalviViaFixture fixture) => dv = fixture;

        /// <summary>
        /// A "N"-format GUID has 32 hex characters; keeping the first 20 gives a fresh id per call,
        /// so tests sharing the fixture never touch each other's receptions or transactions.
        /// </summary>
        private static string NewId() => Guid.NewGuid().ToString("N").Substring(0, 20);

        /// <summary>
        /// Inserts a minimal card payment row keyed by the given payment id and returns its
        /// generated Id through the RETURNING clause; the payment-state tests use that Id to find
        /// the row the command updates.
        /// </summary>
        private long NewCardPayment(string paymentId) => (long)DalviViaFixture.Sql(
            "INSERT INTO CARDPAYMENT (PaymentId, TotalAmount, SupplyAmount, Tax, TaxfreeAmount, TaxableAmount, InstallmentMonth, CNO, AdmOpd, AttachedYear) " +
            $"VALUES ('{paymentId}', 5000, 5000, 0, 5000, 0, 0, '0000001', 1, 2026) RETURNING Id");

        [Fact]
        public void D1_ChangeZalrarenPaymentPlan_PutsPayTypeAndReason()
        {
            var id = NewId();
            var reply = dv.Send(new { command = "ChangeZalrarenPaymentPlan", hospitalId = "H1", zalrarenReceptionId = id, zalrarenPaymentPlan = 4, zalrarenPaymentPlanChangeReason = 1 });

            Assert.True((bool)reply["isSuccess"]);
            // The command itself returns only a flag, so the mapped values are checked on what the
            // platform server stored under the reception's pay-type path.
            var kept = dv.Platform.Get(V2 + "/receptions/" + id + "/pay-type");
            Assert.Equal("TOSS", (string)kept["payType"]);
            Assert.Equal("PAYMENT_AMOUNT_ZERO", (string)kept["changeReason"]);
        }

        [Fact]
        public void D4_CreateZalrarenCheckupReservation_AnswersTheNewReservation()
        {
            var reply = dv.Send(new { command = "CreateZalrarenCheckupReservation", name = "홍길동", phone = "01012345678", birthDate = "1980-01-01", gender = "M", nationaInfo = 1, consultingRoom = "건강검진", requestDate = "2026.04.27", requestTime = "10:00", requestStatus = "confirm" });

            Assert.True((bool)reply["success"]);
            // The reservation is created without a user, so userId comes back empty; the returned
            // _id is then used to look the reservation up on the platform.
            Assert.Equal("", (string)reply["userId"]);
            Assert.Equal("홍길동", (string)dv.Platform.Get(V1 + "/reservations/" + reply["_id"])["name"]);
        }

        [Fact]
        public void D5_SendCheckupQuestionnaire_AsksForTheChosenQuestionnaires()
        {
            var id = NewId();
            var reply = dv.Send(new { command = "SendCheckupQuestionnaire", receptionId = id, checkupYear = 2026, checkupPaymentType = 1, commonQuestionnaire = true, lifeStyleQuestionnaire = true });

            Assert.True((bool)reply["result"]);
            Assert.Equal(id, (string)reply["recepitionId"]);
            var kept = dv.Platform.Get(Exam + "/check-answer-exists/" + id);
            // Only the two questionnaire flags set to true in the request appear in the stored
            // type list, in this order.
            Assert.Equal(new[] { "일반", "생활습관" }, kept["type"].ToObject<string[]>());
            Assert.Equal("2026", (string)kept["request"]["version"]);
        }

        /// <summary>문진을 보내고 (D5) 환자가 앱에서 답했다 (주소, 이메일, 작성한 생활습관 문진, 답).</summary>
        private string Answered(string email)
        {
            var id = NewId();
            dv.Send(new { command = "SendCheckupQuestionnaire", receptionId = id, checkupYear = 2026, lifeStyleQuestionnaire = true });
            dv.Platform.Merge(Exam + "/check-answer-exists/" + id, JObject.FromObject(new { hasAnswer = true, email, address = new { zipCode = "06236", @base = "서울 강남구", detail = "3층" }, lifestyle = new[] { "생활-흡연", "생활-비만" } }));
            dv.Platform.Merge(Exam + "/answers/" + id, JObject.FromObject(new { NORMAL = new { q1 = "예" }, LIFESTYLE_RESULT = new { smoking = "주의" } }));
            return id;
        }

        [Fact]
        public void D6_GetCheckupQuestionnaireFillOutStatus_ReadsTheAnswers()
        {
            var id = Answered("a@example.kr");
            var reply = dv.Send(new { command = "GetCheckupQuestionnaireFillOutStatus", receptionId = id });

            Assert.True((bool)reply["isCompleted"]);
            Assert.Equal("06236", (string)reply["zipCode"]);
            Assert.Equal("a@example.kr", (string)reply["email"]);
            // The lifestyle list seeded by Answered holds a smoking entry and an obesity entry but
            // no drinking entry, which is why smoking reads true and drinking false.
            Assert.True((bool)reply["smokingHabitQuestionnaireFilledOut"]);
            Assert.False((bool)reply["drinkingHabitQuestionnaireFilledOut"]);
        }

        [Fact]
        public void D7_GetCheckupQuestionnaireFillOutStatusInBatches_OneItemPerKnownReception()
        {
            var answered = Answered("b@example.kr");
            var asked = NewId();
            dv.Send(new { command = "SendCheckupQuestionnaire", receptionId = asked, commonQuestionnaire = true });

            var reply = dv.Send(new { command = "GetCheckupQuestionnaireFillOutStatusInBatches", receptionIds = new[] { answered, asked, NewId() } });

            Assert.True((bool)reply["success"]);
            // Of the three ids sent, the fresh third one is unknown to the platform and yields no
            // item, so only two results come back: answered, then asked.
            Assert.Equal(new[] { true, false }, reply["data"].Select(item => (bool)item["isCompleted"]));
            Assert.True((bool)reply["data"][0]["obesityHabitQuestionnaireFilledOut"]);

            // 수신 버퍼 (10 KB) 보다 긴 요청도 끝까지 읽는다
            var ids = new[] { answered, asked }.Concat(Enumerable.Range(0, 500).Select(i => NewId()));
            // 502 ids of 20 characters, each quoted and comma-separated, make roughly 11.5 KB of
            // ids alone, which is more than the 10 KB buffer; still exactly two items come back
            // because the 500 extra ids are unknown.
            Assert.Equal(2, dv.Send(new { command = "GetCheckupQuestionnaireFillOutStatusInBatches", receptionIds = ids })["data"].Count());
        }

        [Fact]
        public void D8_GetCheckupQuestionnaireResult_SyncsZalrarenIdsAndAnswersResults()
        {
            var id = Answered("c@example.kr");
            // A random nine-digit chart number keeps the ZALRARENKEYTOCNO row this test checks
            // apart from rows left by earlier runs.
            var cno = new Random().Next(100000000, 999999999).ToString();
            DalviViaFixture.Sql($"INSERT INTO ZALRARENRSV (RKEY, CNO) VALUES ('{id}', '{cno}')");
            dv.Platform.Merge(V1 + "/reservations/" + id, JObject.FromObject(new { _id = id, cno, userId = "U" + cno, familyMemberId = "F" + cno }));

            // Although only the common result is requested, the lifestyle result data is asserted
            // as returned too.
            var reply = dv.Send(new { command = "GetCheckupQuestionnaireResult", receptionId = id, commonQuestionnaireResult = true });

            Assert.True((bool)reply["result"]);
            Assert.Equal("{\"q1\":\"예\"}", (string)reply["commonQuestionnaireResultData"]);
            Assert.Equal("{\"smoking\":\"주의\"}", (string)reply["lifeStyleCheckupResultData"]);
            // The reservation row inserted above had no user or child keys; the command fills them
            // from the platform reservation's userId and familyMemberId.
            Assert.Equal("U" + cno + "/F" + cno, DalviViaFixture.Sql($"SELECT USERKEY || '/' || CHILDKEY FROM ZALRARENRSV WHERE RKEY = '{id}'"));
            Assert.Equal("F" + cno, DalviViaFixture.Sql($"SELECT CHILDKEY FROM ZALRARENKEYTOCNO WHERE CNO = '{cno}' AND USERKEY = 'U{cno}'"));
        }

        [Fact]
        public void D10_GetZalrarenPaymentTransactionState_FinalStateEndsPollingAndUpdatesCardPayment()
        {
            var tx = NewId();
            var cardPaymentId = NewCardPayment(tx);
            dv.Platform.Merge(V2 + "/payments/" + tx + "/state", JObject.FromObject(new { state = "COMPLETE", changed = false, approvalNumber = "30012345", approvalDate = "2026-04-27T10:05:00", cardCompanyName = "신한카드", cardNum4Print = "4321" }));
            var clock = Stopwatch.StartNew();

            var reply = dv.Send(new { command = "GetZalrarenPaymentTransactionState", HospitalNo = "H1", DDTransactionId = tx });

            // The state is already final, so the command must stop polling early; six seconds is
            // the bound that proves it did not run every poll.
            Assert.True(clock.Elapsed < TimeSpan.FromSeconds(6));
            // Equality on the whole JObject means any extra or missing reply field fails the test;
            // COMPLETE maps to state 5.
            Assert.Equal(JObject.FromObject(new { result = true, state = 5, cardPaymentId, message = (string)null }), reply);
            // The concatenation fails to match if ApprovalDatetime stayed null, since the WHERE
            // clause then returns no row.
            Assert.Equal("5 30012345 신한카드 4321", DalviViaFixture.Sql(
                $"SELECT Status || ' ' || ApprovalNo || ' ' || CardCompanyName || ' ' || CardNumber FROM CARDPAYMENT WHERE Id = {cardPaymentId} AND ApprovalDatetime IS NOT NULL"));
        }

        [Fact]
        public void D10_Rule_StateNotFinalAfterEightPolls_AnswersTheLastState()
        {
            var tx = NewId();
            NewCardPayment(tx);
            dv.Platform.Merge(V2 + "/payments/" + tx + "/state", JObject.FromObject(new { state = "REQUEST", changed = true }));
            var clock = Stopwatch.StartNew();

            var reply = dv.Send(new { command = "GetZalrarenPaymentTransactionState", DDTransactionId = tx });

            // The state never leaves REQUEST, so the command runs all eight polls; at least seven
            // seconds shows it waited between them.
            Assert.True(clock.Elapsed >= TimeSpan.FromSeconds(7));
            Assert.Equal(1, (int)reply["state"]);
            Assert.True((bool)reply["result"]);  // 8번 조회 후에도 result = true (gaps §6.3, 그대로 둠)
            // The non-final state 1 is also written to the card payment row.
            Assert.Equal("1", DalviViaFixture.Sql($"SELECT Status::text FROM CARDPAYMENT WHERE PaymentId = '{tx}'"));
        }

        [Fact]
        public void D11_CreateZalrarenPaymentTransaction_CreatesTransactionAndCardPayment()
        {
            var reply = dv.Send(new { command = "CreateZalrarenPaymentTransaction", HospitalNo = "H1", ZalrarenReceptionId = NewId(), ChartNo = "0000123", JsDate = "2026-04-27", ReceiptNo = 7, BillNo = 70, PaymentPlan = 1, TaxfreeAmount = 10000, TaxableAmountWithTax = 1100, InstallmentMonth = 2 });

            Assert.True((bool)reply["result"]);
            var tx = (string)reply["ddTransactionId"];
            var kept = dv.Platform.Get(V2 + "/payments/" + tx + "/state");
            // Worked amounts: tax-free 10000 plus taxable-with-tax 1100 gives the charge of 11100;
            // the taxable part splits into 1000 supply and 100 tax, so supply is 10000 + 1000 =
            // 11000.
            Assert.Equal("REQUEST ZALRAREN 11100 11000 100", $"{kept["state"]} {kept["payType"]} {kept["chargeAmount"]} {kept["supplyAmount"]} {kept["tax"]}");
            // The card payment row is tied back to the platform transaction through RequestId, and
            // the expected values also include the fixed 9998 VanMode and the reply's
            // cardPaymentId.
            Assert.Equal($"{reply["cardPaymentId"]} 11100 1 9998 0000123 2026 7 70 2 {kept["transactionId"]}", DalviViaFixture.Sql(
                $"SELECT Id || ' ' || TotalAmount || ' ' || Status || ' ' || VanMode || ' ' || CNO || ' ' || AttachedYear || ' ' || Wno || ' ' || BNO || ' ' || InstallmentMonth || ' ' || RequestId FROM CARDPAYMENT WHERE PaymentId = '{tx}'"));
        }

        [Fact]
        public void D12_CancelZalrarenPaymentTransaction_RequestsTheCancel()
        {
            var tx = NewId();
            // The payment is seeded as COMPLETE so the test can see the state switch to the cancel
            // request.
            dv.Platform.Merge(V2 + "/payments/" + tx + "/state", JObject.FromObject(new { state = "COMPLETE" }));

            var reply = dv.Send(new { command = "CancelZalrarenPaymentTransaction", HospitalNo = "H1", DDTransactionId = tx });

            Assert.True((bool)reply["result"]);
            Assert.Equal("CANCEL_REQUEST", (string)dv.Platform.Get(V2 + "/payments/" + tx + "/state")["state"]);
        }

        [Fact]
        public void D13_GetZalrarenPaymentPlan_AnswersPlanFromPayTypeAndMethod()
        {
            var id = NewId();
            dv.Platform.Merge(V2 + "/receptions/" + id + "/pay-type", JObject.FromObject(new { visitType = "VISIT", payType = "TOSS", payMethod = "TOSS_MONEY", cardCompanyName = "토스", isAgreePrescription = true }));

            var reply = dv.Send(new { command = "GetZalrarenPaymentPlan", HospitalNo = "H1", ZalrarenReceptionId = id });

            // Pay type TOSS with method TOSS_MONEY maps to plan 5, and isAgreePrescription comes
            // back as requestPrescritionForPatient.
            Assert.Equal(JObject.FromObject(new { result = true, message = (string)null, zalrarenPaymentPlan = 5, cardCompanyName = "토스", requestPrescritionForPatient = true }), reply);
        }

        [Fact]
        public void D14_ChangeZalrarenReceiptStatus_PutsTheState()
        {
            var id = NewId();
            // NewStatus -1 maps to the CANCEL state, and CancelReanson is stored as cancelMessage.
            var reply = dv.Send(new { command = "ChangeZalrarenReceiptStatus", HospitalNo = "H1", ZalrarenReceptionId = id, NewStatus = -1, CancelReanson = "병원 사정" });

            Assert.True((bool)reply["result"]);
            Assert.Equal("CANCEL 병원 사정", $"{dv.Platform.Get(V1 + "/receipts/" + id)["state"]} {dv.Platform.Get(V1 + "/receipts/" + id)["cancelMessage"]}");
            // With NeedResponse false, Send returns null because no reply is written, yet the next
            // line shows the state, 5 becoming COMPLETE, was still stored.
            Assert.Null(dv.Send(new { command = "ChangeZalrarenReceiptStatus", ZalrarenReceptionId = id, NewStatus = 5, NeedResponse = false }));
            Assert.Equal("COMPLETE", (string)dv.Platform.Get(V1 + "/receipts/" + id)["state"]);
        }

        [Fact]
        public void Rule_PlatformErrorsComeBackInTheReply()
        {
            var unknown = NewId();

            var plan = dv.Send(new { command = "GetZalrarenPaymentPlan", ZalrarenReceptionId = unknown });
            var status = dv.Send(new { command = "GetCheckupQuestionnaireFillOutStatus", receptionId = unknown });
            var state = dv.Send(new { command = "GetZalrarenPaymentTransactionState", DDTransactionId = unknown });

            // Each command reports a missing platform record in its own reply shape: the plan
            // reply carries the path message with defaulted fields, the questionnaire reply nests
            // a 404 error object, and the payment-state reply uses a fixed message.
            Assert.Equal(JObject.FromObject(new { result = false, message = V2 + "/receptions/" + unknown + "/pay-type 없음", zalrarenPaymentPlan = 0, cardCompanyName = (string)null, requestPrescritionForPatient = false }), plan);
            Assert.Equal(JObject.FromObject(new { result = false, error = new { status = 404, name = "NotFound", message = Exam + "/check-answer-exists/" + unknown + " 없음" } }), status);
            Assert.Equal("결제내역이 존재하지 않습니다.", (string)state["message"]);
        }

        [Fact]
        public void Rule_BadOrUnknownCommandIsClosedWithoutReply()
        {
            Assert.Null(dv.Send(new { command = "NoSuchCommand" }));
            Assert.Null(dv.Send("{ not json"));
            // A valid command sent after the unknown one and the malformed one still succeeds,
            // showing the listener keeps serving after closing bad connections.
            Assert.True((bool)dv.Send(new { command = "ChangeZalrarenPaymentPlan", hospitalId = "H1", zalrarenReceptionId = NewId(), zalrarenPaymentPlan = 2, zalrarenPaymentPlanChangeReason = 2 })["isSuccess"]);
        }
    }
}
