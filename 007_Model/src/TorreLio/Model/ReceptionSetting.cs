using AlromexKiosk_Manager_Common.CommonType;

namespace TorreLio.Model
{
    public class ReceptionSetting
    {
        public bool IsNewReceptionUse { get; set; } = true; // 신환접수 사용
        public IsNewReceptionAddressTypes IsNewReceptionAddressType { get; set; } = IsNewReceptionAddressTypes.Detail; // 신환 주소 타입
        public bool IsPatientMemoUse { get; set; } = true; // 환자메모 사용
        public bool IsSubjectUse { get; set; } // 증상선택 사용
        public bool IsQuestionnaireUse { get; set; } = false; // 문진표 사용
        public bool IsTempReceptionUse { get; set; } = false; // 임시접수
        /// <summary>
        /// This has no initializer, so it starts at the enum's zero value. IsSubjectUse likewise
        /// starts false.
        /// </summary>
        public IsReceptionMethodTypes IsReceptionMethodType { get; set; } // 접수방법
        public bool IsSkipDirectSymptomInputUse { get; set; } = false; // 증상선택 사용
    }
}
