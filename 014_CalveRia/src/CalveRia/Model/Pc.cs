namespace CalveRia.Model
{
    using LanmeVia.CommonType;

    public class Pc
    {
        /// <summary>
        /// PC ID
        /// </summary>
        public string PcID { get; set; }

        /// <summary>
        /// 메인보드 시리얼넘버
        /// </summary>
        public string MachineID { get; set; }

        /// <summary>
        /// SequenceNumber
        /// </summary>
        public int SequenceNumber { get; set; }

        /// <summary>
        /// IP
        /// </summary>
        public string Ip { get; set; }

        /// <summary>
        /// 담당자
        /// </summary>
        public string MainManagerUserID { get; set; }

        /// <summary>
        /// 부담당자
        /// </summary>
        public string SubManagerUserID { get; set; }

        /// <summary>
        /// 담당자 이름
        /// </summary>
        public string MainManagerUserName { get; set; }

        /// <summary>
        /// 부담당자 이름
        /// </summary>
        public string SubManagerUserName { get; set; }

        /// <summary>
        /// 진료실유형 (1)진료실 / (0) 비진료실
        /// </summary>
        public bool IsConsultationRoom { get; set; }

        /// <summary>
        /// 진료과
        /// </summary>
        public Subjects Subject { get; set; }

        /// <summary>
        /// 병원 ID
        /// </summary>
        public string HospitalID { get; set; }

        /// <summary>
        /// 병원 이름
        /// </summary>
        public string HospitalName { get; set; }

        /// <summary>
        /// 접수 자료 출력 여부
        /// </summary>
        public bool IsShowReceiptList { get; set; }

        /// <summary>
        /// 기초자료(base library)
        /// </summary>
        public bool IsBaseLibrary { get; set; }

        /// <summary>
        /// 진료(외래) 차트
        /// </summary>
        public bool IsChartOutpatient { get; set; }

        /// <summary>
        /// 진료(외래) 접수
        /// </summary>
        public bool IsReceiptOutpatient { get; set; }

        /// <summary>
        /// 진료(입원) 차트
        /// </summary>
        public bool IsChartInpatient { get; set; }

        /// <summary>
        /// 진료(입원) 원무
        /// </summary>
        public bool IsReceiptInpatient { get; set; }

        /// <summary>
        /// 진료(공통) 보험
        /// </summary>
        public bool IsInsurance { get; set; }

        /// <summary>
        /// 진료(공통) 물리치료
        /// </summary>
        public bool IsPhysicalTherapy { get; set; }

        /// <summary>
        /// 진료(공통) 방사선
        /// </summary>
        public bool IsRadiation { get; set; }

        /// <summary>
        /// 진료(공통) 임상병리
        /// </summary>
        public bool IsLaboratory { get; set; }

        /// <summary>
        /// 진료(공통) 약제
        /// </summary>
        public bool IsPharmacy { get; set; }

        /// <summary>
        /// 진료(공통) 그래픽
        /// </summary>
        public bool IsGraphics { get; set; }

        /// <summary>
        /// 관리 툴 (DB modifier tool)
        /// </summary>
        public bool IsDbModifyTool { get; set; }

        /// <summary>
        /// 진료(공통) EKG
        /// </summary>
        public bool IsEkg { get; set; }
    }
}
