/*
 * Calls KioskAdmin's operations M1–M12 against the single database state that KioskAdminDb
 * prepares for the whole class. The tests share that state, so each one that writes uses its own
 * device IDs (DEV5–DEV8) or reception numbers and chart numbers (1001, 11xx, 12xx) to stay
 * independent of the others and of their order. Root picks one room's questionnaire from a
 * response and turns it into a JToken, so the questions are checked by their JSON field names.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using PelneZa.Service.Base;
using TorreLio.Model;
using Xunit;

namespace CysaLio.Tests
{
    /// <summary>
    /// 키오스크가 "Manager" 로 부르는 KioskAdmin 의 작업 M1-M12 (PostgreSQL)
    /// </summary>
    public class KioskAdminTests : IClassFixture<KioskAdminDb>
    {
        private readonly KioskAdminDb _db;

        public KioskAdminTests(KioskAdminDb db) => _db = db;

        /// <summary>
        /// Throws if the room is missing or has other than one questionnaire.
        /// </summary>
        private static JToken Root(IResponse response, string pcid) =>
            JToken.FromObject(response.Jinryosils.Single(j => j.PCID == pcid).Questionnaire.Single().QuestionBundle);

        [Fact]
        public void M1_BaseSettingCreatesTablesOnceAndRecordsQueryFiles()
        {
            // The fixture's first run and this second run both return true.
            Assert.True(_db.FirstRun);
            Assert.True(KioskAdmin.KioskAdminBaseSetting());

            var modules = KioskAdminDb.Get<IModuleSettingService>();
            Assert.Equal("1-ChangeSchema.sql", modules.GetLastModuleSetting("KIDMIN", "KIOSKADMIN", "Executed Change Schema Query Version").Value);
            // Exactly one stored row names 1-FillTable.sql, so the second run did not record the
            // fill again.
            Assert.Single(modules.GetAll(), m => m.Value == "1-FillTable.sql");
        }

        [Fact]
        public void M2_PassWordCheckComparesWithStoredHash()
        {
            // Of the two passwords tried, only "33333" passes.
            Assert.True(KioskAdmin.PassWordCheck("33333"));
            Assert.False(KioskAdmin.PassWordCheck("12345"));
        }

        [Fact]
        public void M3_GetDeviceReadsStoredDeviceSetting()
        {
            var response = KioskAdmin.GetDevice();

            Assert.True(response.Result);
            // IsType requires the Device to be exactly DeviceSetting; IsServiceUse was stored by
            // the fixture.
            Assert.True(Assert.IsType<DeviceSetting>(response.Device).IsServiceUse);
        }

        [Fact]
        public void M4_GetHomeListListsProfilesByKioskIdDescending()
        {
            var response = KioskAdmin.GetHomeList();

            Assert.True(response.Result);
            // The profiles come in descending KioskID order; profile "1", now at index 1, carries
            // the fixture's four rooms.
            Assert.Equal(new[] { "2", "1" }, response.HomeList.Select(h => h.KioskID));
            Assert.Equal(4, response.HomeList[1].Jinryosils.Count);
        }

        [Fact]
        public void M5_SetHomeSettingInfoAssignsDeviceToExistingProfile()
        {
            // A device can be moved from profile 1 to profile 2. Unknown profile 9 is refused and
            // leaves "2" stored.
            Assert.True(KioskAdmin.SetHomeSettingInfo("DEV5", "1"));
            Assert.True(KioskAdmin.SetHomeSettingInfo("DEV5", "2"));
            Assert.False(KioskAdmin.SetHomeSettingInfo("DEV5", "9"));

            Assert.Equal("2", KioskAdminDb.Get<IHomeSettingInfoService>().GetHomeSettingInfo("DEV5").KioskID);
        }

        [Fact]
        public void M6_GetHomeSettingInfoFindsProfileByDevice()
        {
            KioskAdmin.SetHomeSettingInfo("DEV6", "1");
            KioskAdmin.SetHomeSettingInfo("DEV7", "1");

            // The answer is the exact JSON of the assignment; a device with no profile gives an
            // empty string.
            Assert.Equal("{\"DeviceID\":\"DEV6\",\"KioskID\":\"1\"}", KioskAdmin.GetHomeSettingInfo("DEV6"));
            Assert.Equal("", KioskAdmin.GetHomeSettingInfo("DEV8"));
        }

        [Fact]
        public void M7_GetMainReturnsProfileWithSettings()
        {
            var response = KioskAdmin.GetMain("1");

            Assert.True(response.Result);
            Assert.Equal("1층", response.Home.KioskName);
            // Here the Device is KioskAdmin.Device, a different type from M3's DeviceSetting.
            Assert.True(Assert.IsType<KioskAdmin.Device>(response.Device).IsVoiceUse);
            Assert.True(response.Reception.IsQuestionnaireUse);
            Assert.False(response.Payment.IsInsuranceDocumentUse); // 문서 종류가 없으면 끈다
            // An unknown kiosk ID gives Result false.
            Assert.False(KioskAdmin.GetMain("9").Result);
        }

        [Fact]
        public void M8_GetJinryosilsFiltersRoomsAndGivesTheirQuestionnaire()
        {
            var response = KioskAdmin.GetJinryosils("1");
            // Only KA rooms are kept, so other PCINFO rows in the shared database do not change
            // the count.
            var rooms = response.Jinryosils.Where(j => j.PCID.StartsWith("KA")).ToDictionary(j => j.PCID);

            Assert.True(response.Result);
            // 사용 안 함(KA2), 키오스크 미사용(KA6), 접수 화면에 없는 PC(KA7)는 빠지고 목록에 없는 진료실은 남는다
            Assert.Equal(new[] { "KA1", "KA3", "KA4", "KA5" }, rooms.Keys.OrderBy(k => k));
            // Only the used category remains; Assert.Equal compares in order, so the list must
            // come back as 기침, 콧물.
            Assert.Equal(new[] { "기침", "콧물" }, rooms["KA1"].Categorys.Single().CategoryList);
            Assert.Equal("", rooms["KA1"].NoticeContent);
            Assert.True(rooms["KA3"].IsPauseUse);
            Assert.Equal("회의", rooms["KA3"].PauseReason);
            // KA4's pause day is in the past, so its pause is expected off and its reason cleared.
            Assert.False(rooms["KA4"].IsPauseUse);
            Assert.Equal("", rooms["KA4"].PauseReason);
            // KA5 has no stored room info, and PCINFO subject '18' is expected back as this name.
            Assert.Equal("진단검사의학과", rooms["KA5"].Subject);

            var root = Root(response, "KA1"); // 지워진 문진(99)은 건너뛴다
            Assert.Equal("열이 있나요?", (string)root["Question"]);
            // Both child questions, 2 and 3, sit under the root.
            Assert.Equal(2, root["Childs"].Count());
        }

        [Fact]
        public void M9_GetQuestionnairesFillsSampleAnswers()
        {
            var response = KioskAdmin.GetQuestionnaires("1");

            Assert.True(response.Result);
            // 미리보기는 메인화면 목록에서 키오스크 사용인 진료실만
            Assert.Equal(new[] { "KA1", "KA2", "KA3" }, response.Jinryosils.Select(j => j.PCID).OrderBy(k => k));
            var root = Root(response, "KA1");
            // A sample answer is filled in for each question: the root gets one of its choices and
            // question 2 gets "1일". The free-text question stays empty.
            Assert.Contains((string)root["Result"].Single(), new[] { "예", "아니오" });
            Assert.Equal("1일", (string)root["Childs"].Single(c => (string)c["Question"] == "며칠째인가요?")["Result"].Single());
            Assert.Empty(root["Childs"].Single(c => (string)c["Question"] == "기타 증상")["Result"]);
            Assert.Contains("발열 문진", KioskAdmin.GetQuestionnaire());
        }

        [Fact]
        public void M10_SetQuestionnaireSavesAnswersOrFails()
        {
            Assert.True(KioskAdmin.SetQuestionnaire("1001", "KA00000010", KioskAdminDb.Answers(), "기침"));
            // An empty reception number is expected to throw; the symptom argument can be left
            // out.
            Assert.ThrowsAny<Exception>(() => KioskAdmin.SetQuestionnaire("", "KA00000010", KioskAdminDb.Answers()));
        }

        [Fact]
        public void M11_ViewerDatesListEarlierReceptions()
        {
            KioskAdmin.SetQuestionnaire("1101", "KA00000011", KioskAdminDb.Answers());
            KioskAdmin.SetQuestionnaire("1102", "KA00000011", KioskAdminDb.Answers());

            // For reception 1102 only the earlier reception 1101 of the same chart is listed,
            // dated today.
            var date = Assert.Single(KioskAdmin.GetQuestionnaireViewerDates("1102", "KA00000011"));
            Assert.Equal(("1101", DateTime.Today), (date.WNO, date.JSDATE));
        }

        [Fact]
        public void M12_ViewerDataGroupsAnswersUnderRootQuestion()
        {
            KioskAdmin.SetQuestionnaire("1201", "KA00000012", KioskAdminDb.Answers(), "두통");

            // The date is passed as a yyyy-MM-dd string.
            var data = KioskAdmin.GetQuestionnaireViewerData("1201", "KA00000012", DateTime.Today.ToString("yyyy-MM-dd"));

            Assert.Equal("두통", data.Symptom);
            var root = JToken.FromObject(Assert.Single(data.QuestionAnswerList));
            Assert.Equal("열이 있나요?", (string)root["Question"]);
            Assert.Equal("예", (string)root["Answers"].Single());
            // The child answers are grouped under "child" of the root, with the root's own answers
            // in "Answers".
            Assert.Equal("2일", (string)root["child"].Single()["Answers"].Single());

            // 여러 답을 고르면 고른 답마다의 하위 질문 답이 모두 저장된다
            KioskAdmin.SetQuestionnaire("1202", "KA00000012", "[{\"QuestionBundle\":{\"PKID\":\"1\",\"Question\":\"어디가 아픈가요?\",\"QuestionIndex\":1,\"Result\":[\"머리\",\"배\"],\"Childs\":[" +
                "{\"Question\":\"머리는 언제부터?\",\"ParentChoice\":\"머리\",\"QuestionType\":3,\"QuestionIndex\":2,\"ParentQuestionIndex\":1,\"Result\":[\"어제\"]}," +
                "{\"Question\":\"배는 언제부터?\",\"ParentChoice\":\"배\",\"QuestionType\":3,\"QuestionIndex\":3,\"ParentQuestionIndex\":1,\"Result\":[\"오늘\"]}]}}]");
            root = JToken.FromObject(Assert.Single(KioskAdmin.GetQuestionnaireViewerData("1202", "KA00000012", DateTime.Today.ToString("yyyy-MM-dd")).QuestionAnswerList));
            // With two choices picked, each choice's child answer is kept, in the order the
            // children were sent.
            Assert.Equal(new[] { "어제", "오늘" }, root["child"].Select(c => (string)c["Answers"].Single()));
        }
    }
}
