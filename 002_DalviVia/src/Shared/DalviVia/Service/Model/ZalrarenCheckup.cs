/*
 * Service-layer view of one checkup application. Map copies a DAO record of the same name into it,
 * casting each stored questionnaire status and the notification type to their enums. The
 * properties then track each stage, from the qualification check and questionnaire sending through
 * completion and delivery details to result sending.
 */
using DalviVia.Consts;

namespace DalviVia.Service.Model
{
    /// <summary>
    /// Mutable and unvalidated, so each property holds whatever the last Map call or setter put
    /// there.
    /// </summary>
    public class ZalrarenCheckup
    {
        // 검진 신청 시 부여되는 고유값 읻다. 각 테이블의 PK로 사용된다.
        public long? id { get; set; }

        public int serviceType { get; set; }

        public int source { get; set; }

        /// <summary>
        /// The key that the single-checkup request types in this model use to address a checkup.
        /// </summary>
        public string receptionId { get; set; }


        // 수검인 정보 설정
        public string cno { get; set; }

        /// <summary>
        /// The flag and its timestamp are copied separately and nothing here keeps them in step, so
        /// a true flag with a null time is possible.
        /// </summary>
        public bool isQualificationChecked { get; set; }

        public System.DateTime? qualificationCheckedAt { get; set; }


        /// <summary>
        /// These are nullable, unlike the int fields on SendCheckupQuestionnaireRequest, so a
        /// caller building that request from here must handle null.
        /// </summary>
        public int? checkupYear { get; set; }

        public int? checkupPaymentType { get; set; }

        public EnumCheckupQuestionnaireStatus commonQuestionnaireStatus { get; set; }

        public EnumCheckupQuestionnaireStatus commonDementiaScreeningQuestionnaireStatus { get; set; }

        public EnumCheckupQuestionnaireStatus commonMentalHealthQuestionnaireStatus { get; set; }

        public EnumCheckupQuestionnaireStatus commonElderlyQuestionnaireStatus { get; set; }

        public EnumCheckupQuestionnaireStatus cancerQuestionnaireStatus { get; set; }

        /// <summary>
        /// Besides the overall lifestyle status there is one status per habit, matching the five
        /// flags that the fill-out status record derives from the lifestyle sub-types.
        /// </summary>
        public EnumCheckupQuestionnaireStatus lifeStyleQuestionnaireStatus { get; set; }

        public EnumCheckupQuestionnaireStatus smokingHabitQuestionnaireStatus { get; set; }

        public EnumCheckupQuestionnaireStatus drinkingHabitQuestionnaireStatus { get; set; }

        public EnumCheckupQuestionnaireStatus exerciseHabitQuestionnaireStatus { get; set; }

        public EnumCheckupQuestionnaireStatus nutritionHabitQuestionnaireStatus { get; set; }

        public EnumCheckupQuestionnaireStatus obesityHabitQuestionnaireStatus { get; set; }


        // 문진 설문지 완료 여부와 관련된 정보 설정 
        public bool isSent { get; set; }

        public System.DateTime? sentAt { get; set; }

        public bool isCompleted { get; set; }

        public System.DateTime? completedAt { get; set; }

        // 문진 결과 수신 방법 설정 정보
        public EnumCheckupReusltNotifiationType formOfResultNotification { get; set; }

        public string zipCode { get; set; }

        public string addressBase { get; set; }

        public string addressDetail { get; set; }

        public string email { get; set; }


        // 문진 확인이 완료된 사례에서 나머지 관련된 정보
        public bool isResultSent { get; set; }

        public System.DateTime? sentResultAt { get; set; }

        /// <summary>
        /// Sending to the checkup system is tracked twice, once for the de-identified result and
        /// once for the full result, each with its own time. sentResultByEmailAt tracks the email
        /// path apart from both.
        /// </summary>
        public System.DateTime? sentUnidentifiableResultToZalrarenAt { get; set; }

        public System.DateTime? sentResultToZalrarenAt { get; set; }

        public System.DateTime? sentResultByEmailAt { get; set; }



        /// <summary>
        /// Overwrites every property from src with no null check, so a null src throws
        /// NullReferenceException. Nullable values such as id, checkupYear and the timestamps are
        /// carried over as null. A property added to either class needs its own line here, or it
        /// keeps its old value.
        /// </summary>
        public void Map(DalviVia.Dao.Model.ZalrarenCheckup src)
        {
            this.id = src.id;
            this.serviceType = src.serviceType;
            this.source = src.source;
            this.receptionId = src.receptionId;
            this.cno = src.cno;
            this.isQualificationChecked = src.isQualificationChecked;
            this.qualificationCheckedAt = src.qualificationCheckedAt;
            this.checkupYear = src.checkupYear;
            this.checkupPaymentType = src.checkupPaymentType;
            // Each cast converts one stored status to EnumCheckupQuestionnaireStatus on its own,
            // and the order of these lines does not matter.
            this.commonQuestionnaireStatus = (EnumCheckupQuestionnaireStatus)src.commonQuestionnaireStatus;
            this.commonDementiaScreeningQuestionnaireStatus = (EnumCheckupQuestionnaireStatus)src.commonDementiaScreeningQuestionnaireStatus;
            this.commonMentalHealthQuestionnaireStatus = (EnumCheckupQuestionnaireStatus)src.commonMentalHealthQuestionnaireStatus;
            this.commonElderlyQuestionnaireStatus = (EnumCheckupQuestionnaireStatus)src.commonElderlyQuestionnaireStatus;
            this.cancerQuestionnaireStatus = (EnumCheckupQuestionnaireStatus)src.cancerQuestionnaireStatus;
            this.lifeStyleQuestionnaireStatus = (EnumCheckupQuestionnaireStatus)src.lifeStyleQuestionnaireStatus;
            this.smokingHabitQuestionnaireStatus = (EnumCheckupQuestionnaireStatus)src.smokingHabitQuestionnaireStatus;
            this.drinkingHabitQuestionnaireStatus = (EnumCheckupQuestionnaireStatus)src.drinkingHabitQuestionnaireStatus;
            this.exerciseHabitQuestionnaireStatus = (EnumCheckupQuestionnaireStatus)src.exerciseHabitQuestionnaireStatus;
            this.nutritionHabitQuestionnaireStatus = (EnumCheckupQuestionnaireStatus)src.nutritionHabitQuestionnaireStatus;
            this.obesityHabitQuestionnaireStatus = (EnumCheckupQuestionnaireStatus)src.obesityHabitQuestionnaireStatus;
            this.isSent = src.isSent;
            this.sentAt = src.sentAt;
            this.isCompleted = src.isCompleted;
            this.completedAt = src.completedAt;
            this.formOfResultNotification = (EnumCheckupReusltNotifiationType)src.formOfResultNotification;
            this.zipCode = src.zipCode;
            this.addressBase = src.addressBase;
            this.addressDetail = src.addressDetail;
            this.email = src.email;
            this.isResultSent = src.isResultSent;
            this.sentResultAt = src.sentResultAt;
            this.sentUnidentifiableResultToZalrarenAt = src.sentUnidentifiableResultToZalrarenAt;
            this.sentResultToZalrarenAt = src.sentResultToZalrarenAt;
            this.sentResultByEmailAt = src.sentResultByEmailAt;
        }
    }
}
