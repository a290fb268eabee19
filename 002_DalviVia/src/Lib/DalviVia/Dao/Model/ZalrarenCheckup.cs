using DalviVia.Service.Model;
using System;

namespace DalviVia.Dao.Model
{
    public class ZalrarenCheckup
    {
        /// <summary>
        /// ID를 가져옵니다.
        /// </summary>
        public long? id { get; set; }

        /// <summary>
        /// 따복따복 검사의 종류를 가져옵니다.
        /// </summary>
        public int serviceType { get; set; }

        /// <summary>
        /// 출처(유입경로)를 가져옵니다.
        /// </summary>
        public int source { get; set; }

        /// <summary>
        /// 수진 고유번호를 가져옵니다.
        /// </summary>
        public string receptionId { get; set; }

        /// <summary>
        /// 진료번호(환자번호)를 가져옵니다.
        /// </summary>
        public string cno { get; set; }

        /// <summary>
        /// 자격상태를 확인했는 지 가져옵니다.
        /// </summary>
        public bool isQualificationChecked { get; set; }

        /// <summary>
        /// 자격상태 확인 일시를 가져옵니다.
        /// </summary>
        public DateTime? qualificationCheckedAt { get; set; }

        /// <summary>
        /// 검진 연도를 가져옵니다.
        /// </summary>
        public int? checkupYear { get; set; }

        /// <summary>
        /// 수검자의 검진 비용을 지불하는 방법을 가져옵니다.
        /// </summary>
        public int? checkupPaymentType { get; set; }

        /// <summary>
        /// 일반설문지 작성 상태를 가져옵니다.
        /// </summary>
        public int commonQuestionnaireStatus { get; set; }

        /// <summary>
        /// 치매선별조사지 작성 상태를 가져옵니다.
        /// </summary>
        public int commonDementiaScreeningQuestionnaireStatus { get; set; }

        /// <summary>
        /// 정신건강조사지 작성 상태를 가져옵니다.
        /// </summary>
        public int commonMentalHealthQuestionnaireStatus { get; set; }

        /// <summary>
        /// 65세 이상 노인검사 작성 상태를 가져옵니다.
        /// </summary>
        public int commonElderlyQuestionnaireStatus { get; set; }

        /// <summary>
        /// 암검진 작성 상태를 가져옵니다.
        /// </summary>
        public int cancerQuestionnaireStatus { get; set; }

        /// <summary>
        /// 생활습관병 작성 상태를 가져옵니다.
        /// </summary>
        public int lifeStyleQuestionnaireStatus { get; set; }

        /// <summary>
        /// 흡연 작성 상태를 가져옵니다.
        /// </summary>
        public int smokingHabitQuestionnaireStatus { get; set; }

        /// <summary>
        /// 음주 작성 상태를 가져옵니다.
        /// </summary>
        public int drinkingHabitQuestionnaireStatus { get; set; }

        /// <summary>
        /// 신체활동 작성 상태를 가져옵니다.
        /// </summary>
        public int exerciseHabitQuestionnaireStatus { get; set; }

        /// <summary>
        /// 식생활 작성 상태를 가져옵니다.
        /// </summary>
        public int nutritionHabitQuestionnaireStatus { get; set; }

        /// <summary>
        /// 비만 작성 상태를 가져옵니다.
        /// </summary>
        public int obesityHabitQuestionnaireStatus { get; set; }

        /// <summary>
        /// 접수 정보 전송을 했는 지 가져옵니다.
        /// </summary>
        public bool isSent { get; set; }

        /// <summary>
        /// 접수 정보 전송 일시를 가져옵니다.
        /// </summary>
        public DateTime? sentAt { get; set; }

        /// <summary>
        /// 따복따복 검사 완료 여부를 가져옵니다.
        /// </summary>
        public bool isCompleted { get; set; }

        /// <summary>
        /// 따복따복 검사 완료 일시를 가져옵니다.
        /// </summary>
        public DateTime? completedAt { get; set; }

        /// <summary>
        /// 수검자의 결과지 수령 방법을 가져옵니다.
        /// </summary>
        public int formOfResultNotification { get; set; }

        /// <summary>
        /// 우편번호를 가져옵니다.
        /// </summary>
        public string zipCode { get; set; }

        /// <summary>
        /// 기본 주소를 가져옵니다.
        /// </summary>
        public string addressBase { get; set; }

        /// <summary>
        /// 상세 주소를 가져옵니다.
        /// </summary>
        public string addressDetail { get; set; }

        /// <summary>
        /// 검사 결과서 이메일 주소를 가져옵니다.
        /// </summary>
        public string email { get; set; }

        /// <summary>
        /// 검사 결과 전송을 했는 지 가져옵니다.
        /// </summary>
        public bool isResultSent { get; set; }

        /// <summary>
        /// 검사 결과 전송 일시를 가져옵니다.
        /// </summary>
        public DateTime? sentResultAt { get; set; }

        /// <summary>
        /// 식별되지 않는 수검인에 대한 검사 결과 전송 일시를 가져옵니다.
        /// </summary>
        public DateTime? sentUnidentifiableResultToZalrarenAt { get; set; }

        /// <summary>
        /// 따복따복에 검사 결과를 전송한 일시를 가져옵니다.
        /// </summary>
        public DateTime? sentResultToZalrarenAt { get; set; }

        /// <summary>
        /// 수검인이 선택한 이메일로 검사 결과를 전송한 일시를 가져옵니다.
        /// </summary>
        public DateTime? sentResultByEmailAt { get; set; }

        /// <summary>
        /// 생성 일시를 가져옵니다.
        /// </summary>
        public DateTime? createdAt { get; set; }

        /// <summary>
        /// 수정 일시를 가져옵니다.
        /// </summary>
        public DateTime? updatedAt { get; set; }

        /// <summary>
        /// 엔터티를 매핑합니다.
        /// </summary>
        /// <param name="src">ZalrarenCheckup</param>
        public void Map(Service.Model.ZalrarenCheckup src)
        {
            id = src.id;
            serviceType = src.serviceType;
            source = src.source;
            receptionId = src.receptionId;
            cno = src.cno;
            isQualificationChecked = src.isQualificationChecked;
            qualificationCheckedAt = src.qualificationCheckedAt;
            checkupYear = src.checkupYear;
            checkupPaymentType = src.checkupPaymentType;
            commonQuestionnaireStatus = (int)src.commonQuestionnaireStatus;
            commonDementiaScreeningQuestionnaireStatus = (int)src.commonDementiaScreeningQuestionnaireStatus;
            commonMentalHealthQuestionnaireStatus = (int)src.commonMentalHealthQuestionnaireStatus;
            commonElderlyQuestionnaireStatus = (int)src.commonElderlyQuestionnaireStatus;
            cancerQuestionnaireStatus = (int)src.cancerQuestionnaireStatus;
            lifeStyleQuestionnaireStatus = (int)src.lifeStyleQuestionnaireStatus;
            smokingHabitQuestionnaireStatus = (int)src.smokingHabitQuestionnaireStatus;
            drinkingHabitQuestionnaireStatus = (int)src.drinkingHabitQuestionnaireStatus;
            exerciseHabitQuestionnaireStatus = (int)src.exerciseHabitQuestionnaireStatus;
            nutritionHabitQuestionnaireStatus = (int)src.nutritionHabitQuestionnaireStatus;
            obesityHabitQuestionnaireStatus = (int)src.obesityHabitQuestionnaireStatus;
            isSent = src.isSent;
            sentAt = src.sentAt;
            isCompleted = src.isCompleted;
            completedAt = src.completedAt;
            formOfResultNotification = (int)src.formOfResultNotification;
            zipCode = src.zipCode;
            addressBase = src.addressBase;
            addressDetail = src.addressDetail;
            email = src.email;
            isResultSent = src.isResultSent;
            sentResultAt = src.sentResultAt;
            sentUnidentifiableResultToZalrarenAt = src.sentUnidentifiableResultToZalrarenAt;
            sentResultToZalrarenAt = src.sentResultToZalrarenAt;
            sentResultByEmailAt = src.sentResultByEmailAt;
        }
    }
}
