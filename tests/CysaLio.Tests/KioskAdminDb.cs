/*
 * Class fixture that xUnit builds once for KioskAdminTests and disposes after the class. The
 * constructor resets the state in a fixed order: it drops the admin tables and reseeds PCINFO rows
 * KA1–KA7, runs KioskAdminBaseSetting on the empty schema, and only then stores settings, home
 * profiles, room info and questionnaire 1 through the services resolved by Get. Most expectations
 * in the tests trace back to values chosen here. Answers supplies the JSON that the kiosk would
 * send for that questionnaire.
 */
using System;
using System.Collections.Generic;
using CydeDex.Factory;
using CydeDex.Tests;
using PelneZa.DI;
using PelneZa.Service.Base;
using TorreLio.Model;

namespace CysaLio.Tests
{
    /// <summary>
    /// 작업 폴더의 C:\YSR2000\DBServer.ini 로 .ci/run 의 PostgreSQL 에 연결하고, 관리자 테이블이 없는 DB 에서
    /// M1(KioskAdminBaseSetting)을 실행한 뒤 관리 프로그램의 저장 경로(서비스)로 진료실·메인화면·문진을 넣는다.
    /// 진료실 KA1(사용), KA2(사용 안 함), KA3(일시정지 중), KA4(일시정지 지남, 목록에 없음), KA5(설정 없음, 과목 18), KA6(키오스크 미사용)
    /// </summary>
    public class KioskAdminDb : IDisposable
    {
        /// <summary>
        /// Result of the first base-setting run, kept so M1 can check it after a second call.
        /// </summary>
        public bool FirstRun;

        public KioskAdminDb()
        {
            EmrDatabase.Setup();
            // KA7 has JUBSUSHOW 0 and KA5 subject '18'. M8 expects KA7 to be dropped and KA5's
            // subject to come back as a department name.
            QueryFactory.Execute(@"DROP TABLE IF EXISTS ModuleSetting, Kiosk_Admin_Setting, Kiosk_Admin_HomeSetting, Kiosk_Admin_HomeSettingInfo,
  Kiosk_Admin_JinryosilInfo, Kiosk_Admin_Questionnaire, Kiosk_Admin_QuestionBundle, Kiosk_Admin_QuestionAnswer;
DELETE FROM PCINFO WHERE PCID LIKE 'KA%';
INSERT INTO PCINFO (PCID, JINRYO, JUBSUSHOW, SUBJECT) VALUES
  ('KA1', 1, 1, '01'), ('KA2', 1, 1, '02'), ('KA3', 1, 1, '05'), ('KA4', 1, 1, '10'), ('KA5', 1, 1, '18'), ('KA6', 1, 1, '01'), ('KA7', 1, 0, '01');");

            // Runs after the DROP, so it meets a database without the admin tables; every service
            // merge below comes after it.
            FirstRun = KioskAdmin.KioskAdminBaseSetting();

            // M3 expects IsServiceUse back. M7 expects IsInsuranceDocumentUse to read false even
            // though true is stored here.
            Get<ISettingService>().MergeSetting(new Setting
            {
                Device = new DeviceSetting { IsServiceUse = true },
                Reception = new ReceptionSetting { IsQuestionnaireUse = true },
                Payment = new PaymentSetting { IsInsuranceDocumentUse = true }
            });
            // Profile "1" lists KA1–KA3 as kiosk rooms and KA6 as not; KA4 and KA5 are absent. M4
            // counts these four, and M9 previews only KA1–KA3.
            var rooms = new List<Jinryosil> { Room("KA1", true), Room("KA2", true), Room("KA3", true), Room("KA6", false) };
            Get<IHomeSettingService>().MergeHomeSettingService(new HomeSetting { KioskID = "1", KioskName = "1층", Jinryosils = rooms });
            // Profile "2" has no rooms; M4 expects it listed before "1".
            Get<IHomeSettingService>().MergeHomeSettingService(new HomeSetting { KioskID = "2", KioskName = "2층" });

            var info = Get<IJinryosilInfoService>();
            // Questionnaire key "99" is never stored, and M8 expects it to be skipped. The unused
            // category "배탈" and the notice text are also expected not to appear.
            info.MergeJinryosilInfoService(new JinryosilInfo
            {
                PCID = "KA1", JinryosilName = "1진료실", Subject = "01", NoticeContent = "꺼진 공지", IsCategoryUse = true,
                Categorys = new List<Category> { new Category { isUse = true, CategoryName = "감기", CategoryList = { "콧물", "기침" } }, new Category { CategoryName = "배탈" } },
                QuestionnaireKeys = { "1", "99" }
            });
            info.MergeJinryosilInfoService(new JinryosilInfo { PCID = "KA2", IsUse = false, Subject = "02" });
            // KA3 pauses until tomorrow and KA4 until yesterday, both in yyyy/MM/dd HH:mm; M8
            // expects only KA3's pause kept.
            info.MergeJinryosilInfoService(new JinryosilInfo { PCID = "KA3", Subject = "05", IsPauseUse = true, PauseReason = "회의", PauseDay = DateTime.Now.AddDays(1).ToString("yyyy/MM/dd HH:mm") });
            info.MergeJinryosilInfoService(new JinryosilInfo { PCID = "KA4", Subject = "10", IsPauseUse = true, PauseReason = "지난 회의", PauseDay = DateTime.Now.AddDays(-1).ToString("yyyy/MM/dd HH:mm") });

            Get<IQuestionnaireService>().MergeQuestionnaireService(new Questionnaire { PKID = "1", Title = "발열 문진" });
            var bundles = Get<IQuestionBundleService>();
            // Questionnaire 1 has a yes/no root with two children: question 2 is shown after "예",
            // and question 3 is free text under question 1 with no parent choice.
            bundles.MergeQuestionBundleService(new QuestionBundle { PKID = "1", QuestionType = AlromexKiosk_Manager_Common.CommonType.QuestionType.YesOrNO, Question = "열이 있나요?", Selections = { "예", "아니오" } });
            bundles.MergeQuestionBundleService(new QuestionBundle { PKID = "1", QuestionType = AlromexKiosk_Manager_Common.CommonType.QuestionType.YesDetail, QuestionIndex = 2, ParentQuestionIndex = 1, ParentChoice = "예", Question = "며칠째인가요?", Selections = { "1일", "2일" } });
            bundles.MergeQuestionBundleService(new QuestionBundle { PKID = "1", QuestionType = AlromexKiosk_Manager_Common.CommonType.QuestionType.Directly, QuestionIndex = 3, ParentQuestionIndex = 1, Question = "기타 증상" });
        }

        private static Jinryosil Room(string pcid, bool use) => new Jinryosil { PCID = pcid, isKioskUse = use };

        /// <summary>
        /// All services come from KernelFactory, the same container that KioskAdmin's own code can
        /// resolve.
        /// </summary>
        public static T Get<T>() => KernelFactory.GetInstance<T>();

        /// <summary>키오스크가 보내는 문진 답: 열이 있나요? 예 → 며칠째인가요? 2일</summary>
        public static string Answers() =>
            "[{\"QuestionBundle\":{\"PKID\":\"1\",\"Question\":\"열이 있나요?\",\"QuestionIndex\":1,\"Result\":[\"예\"],\"Childs\":[" +
            "{\"Question\":\"며칠째인가요?\",\"ParentChoice\":\"예\",\"QuestionType\":3,\"QuestionIndex\":2,\"ParentQuestionIndex\":1,\"Result\":[\"2일\"]}]}}]";

        /// <summary>
        /// Only the KA rows of PCINFO are deleted; the admin tables stay until the next run drops
        /// them.
        /// </summary>
        public void Dispose() => QueryFactory.Execute("DELETE FROM PCINFO WHERE PCID LIKE 'KA%';");
    }
}
