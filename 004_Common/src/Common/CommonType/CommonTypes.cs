/*
 * Declares shared enumerations for clinical departments, record edit state, patient and visit
 * classification, payment terminal kinds, and the result and status codes used in reception,
 * payment and scheduling. Many enums give several names to one value, so an alias and its original
 * compare equal, a switch cannot have case labels for both, and Enum.ToString may print either
 * name. Several enums leave gaps or have no name for zero, so a default value or an unlisted
 * integer cast in holds a value with no name. Every value is written out, so reordering members
 * leaves the numbers unchanged.
 */
namespace LanmeVia.CommonType
{
    public enum Subjects
    {
        /// <summary>
        /// Numbers run 1–26, 49–59 and 80–88; an integer in a gap, such as 30, casts to Subjects
        /// without error but matches no name.
        /// </summary>
        Default = 0
        , InternalMedicine = 1
        , Neurology = 2
        , Psychiatry = 3
        , GeneralSurgery = 4
        , Orthopaedics = 5
        , NeuroSurgery = 6
        , ChestSurgery = 7
        , PlasticSurgery = 8
        , Anesthetics = 9
        , ObstetricsGynecology = 10
        , Pediatrics = 11
        , Eye = 12
        , EarNoseThroat = 13
        , Skin = 14
        , Urology = 15
        , Radiology = 16
        , Cancer = 17
        , Pathology = 18
        , ClinicalPathology = 19
        , Tuberculosis = 20
        , RehabitationalMedicine = 21
        , NuclearMedicine = 22
        , FamilyMedicine = 23
        , EmergencyRoom = 24
        , OccupationalHealth = 25
        , PreventiveMedicine = 26

        , Dentistry = 49
        , OralMaxillofacialSurgery = 50
        , Prosthodontics = 51
        , Orthodontics = 52
        , PedodonticsDentistry = 53
        , Periodontal = 54
        , ConservativeDentistry = 55
        , OralDiagnosis = 56
        , OralMaxillofacialRadiology = 57
        , OralPathology = 58
        , PreventiveDentistry = 59

        , OrientalInternalMedicine = 80
        , OrientalGynecology = 81
        , OrientalPediatrics = 82
        , OrientalEyeEarNoseThroatSkin = 83
        , OrientalNeuropsychiatric = 84
        , AcupunctureMoxibustion = 85
        , OrientalRehabilitation = 86
        , SasangConstitution = 87
        , OrientalEmergency = 88
    }

    public enum ItemStatus
    {
        /// <summary>
        /// The upper- and mixed-case aliases below reuse these four values, so ItemStatus.INSERT ==
        /// ItemStatus.New; Enum.Parse accepts either spelling, but one switch cannot list both.
        /// </summary>
        Unchanged = 0
        , New = 1
        , Modified = 2
        , Deleted = 3
        , INSERT = New, Modify = Modified, UPDATE = Modified, Delete = Deleted, Valid = Unchanged, NOCHANGE = Unchanged
    }

    public enum EncounterTypes
    {
        None = 0

        , First = 1
        , Second = 2
        , Guardian = 3
    }

    public enum DayNightHolidayTypes
    {
        None = 0

        , Day = 1
        , Night = 2
        , Holiday = 3
    }

    /// <summary>
    /// 본인부담금(자격) : 유형 콤보박스 형태
    /// </summary>
    public enum PatientSharingTypes
    {
        None = 0
        , Special = 1
        , FixedRate = 2
        , FixedAmount = 3
        , FixedAmountForTheAged = 4
    }

    /// <summary>
    /// 상이등급
    /// </summary>
    public enum VeteranGrades
    {
        None = 0
        , NationalMerit = 1
        , Defoliant = 2
        , NonDefoliant = 3
        , MinorInjuries = 4
        , SeventhGrade = 5
    }

    /// <summary>
    /// 보훈종류
    /// </summary>
    public enum VeteranClaimTypes
    {
        /// <summary>
        /// Insurance is 0, so an unset field or default(VeteranClaimTypes) reads as Insurance.
        /// </summary>
        Insurance = 0
        , PartiallyVeteranBenefit = 1
        , VeteranBenefit = 2
    }

    /// <summary>
    /// 일수,월수,회수
    /// </summary>
    public enum PeriodTypes
    {
        None = 0

        , Day = 1
        , Month = 2
        , Year = 3
    }

    /// <summary>
    /// 절사여부
    /// </summary>
    public enum RoundingTypes
    {
        None = 0

        , Floor = 1         //절사
        , RoundOff = 2      //반올림
        , Ceiling = 3       //절상
    }

    /// <summary>
    /// Inpatient is 0, so an unset field reads as Inpatient; OutPatient, OutPatients and External
    /// are only other names for 1.
    /// </summary>
    public enum PatientClasses
    {
        Inpatient = 0
        , Outpatient = 1
        , OutPatient = Outpatient, OutPatients = Outpatient, External = Outpatient
    }

    public enum DischargeTypes
    {
        /// <summary>
        /// The result-code names at the end reuse 0–7: 재원 equals Continue (1) and 전원 equals Death
        /// (4), so equality cannot tell the two sets apart; 5–7 exist only as result-code names and
        /// 9 only as Discharge.
        /// </summary>
        None = 0
        , Continue = 1      // 유지
        , Transfer = 2      // 전실
        , SendBack = 3      // 이송 귀가
        , Death = 4         // 사망
        , Discharge = 9     // 퇴실
        // 진료결과 (JRRESULT)
        , 귀가 = 0, 재원 = 1, 귀원 = 2, 즉입원 = 3, 전원 = 4, 통원 = 5, 대기 = 6, 강제종료 = 7
    }

    /// <summary>
    /// 예약(선택검사) 출처 유형
    /// </summary>
    public enum RsvSourceTypes
    {
        /// <summary>
        /// MobileReservation is 0, so an unset source reads as a mobile reservation.
        /// </summary>
        MobileReservation = 0

        , ChartReservation = 1

        , Self = 2
    }

    public enum UsageInformationTypes
    {
        None = 0,
        Execution = 1,
        Login = 2,
        /// <summary>
        /// Initial and GetHospital are second names for 1 and 2, so Initial == Execution.
        /// </summary>
        Initial = Execution,
        GetHospital = Login
    }

    public enum CertificationMode
    {
        cfmImportCert = 0
        , cfmExportCert = 1
        , cfmStandAlone = 2
        , cfmUpdate = 3
        , cfmUpdateInKiosk = 4
    }

    public enum DbProviderTypes
    {
        None = 0
        , Sybase = 1
        , PostgreSql = 2
    }

    public enum VanTypes
    {
        /// <summary>
        /// Named values run 0–14 plus 9998 and 9999; KisCat, Kicc, Unable and ZalraRenLast all
        /// equal None (0), so a test for None also matches them, and ZalraRen and zalrarenTaxVan
        /// equal ZalrarenMobilePayment.
        /// </summary>
        None = 0
        , Kt = 1
        , KsNet = 2
        , Nice = 3
        , SmartroLan = 4
        , SmartroTmn = 5
        , Kftc = 6
        , Kis = 7
        , JtNet = 8
        , SmartroKtc = 9
        , NiceKtc = 10
        , KsNetKtc = 11
        , JtNetKtc = 12
        , KisKtc = 13
        , KcpKtc = 14
        , ZalrarenMobilePayment = 9998
        , Kiosk = 9999
        // 키오스크 카드 결제 (CardPayment.VanMode 0 = KICC): Kiosk._vanType 으로 쓰고 KisCat, ZalraRenLast 로 읽는다
        , KisCat = None, Kicc = None, ksnet = KsNet, Unable = None
        , ZalraRen = ZalrarenMobilePayment, ZalraRenLast = None, zalrarenTaxVan = ZalrarenMobilePayment
    }

    public enum AlromexCancelPaymentResultTypes
    {
        /// <summary>
        /// Success is 0, but SuccessExistApprovedBohoKeepChunggu (8) also has a success name, so a
        /// test for == Success alone misses it; Failure equals FailUnknown (1), and 99 stands apart
        /// from 0–18.
        /// </summary>
        Success = 0
        , FailUnknown = 1
        , FailIncorrectNumberOfParameters = 2
        , FailJsNotExists = 3
        , FailJsInProcess = 4
        , FailExistUncollectedBillAfterReceipt = 5
        , FailExistUncollectedBillAfterUncollectedBill = 6
        , FailErrorDuringHistoryUpdate = 7
        , SuccessExistApprovedBohoKeepChunggu = 8
        , Failure = FailUnknown
        , FailureToResetOrCancel = 9
        , CanNotCancelSuccessPayment = 10
        , CanNotCancelMemoList = 11
        , CanNotCancelHospitalMaterialPurchaseHistory = 12
        , CanNotCancelSpecimenOrderingHistory = 13
        , CanNotCancelLongTermCareInsuranceHistory = 14
        , CanNotCancelImplantHistory = 15
        , CanNotCancelChargingReceiptHistory = 16
        , CanNotCancelClosing = 17
        , PaymentCanceledAlready = 18
        , SystemError = 99
    }

    /// <summary>
    /// Zalraren 연관 유형
    /// </summary>
    public enum AlromexZalrarenReceiptTypes
    {
        /// <summary>
        /// Zalraren 유
        /// </summary>
        mobile = 0,

        /// <summary>
        /// Zalraren 무
        /// </summary>
        manless = 1,

        /// <summary>
        /// Zalraren 무 + 실제 결과전송 안됨
        /// </summary>
        realManless = 2,

        /// <summary>
        /// Zalraren 무 + 임시 결과전송 
        /// </summary>
        tempMobile = 3,

        /// <summary>
        /// Temp and TempVisitComplete both equal tempMobile (3), Receipt equals mobile and Normal
        /// equals manless; no alias maps to realManless (2).
        /// </summary>
        Receipt = mobile,
        Normal = manless,
        Temp = tempMobile,
        TempVisitComplete = tempMobile
    }

    public enum AlromexMobileMsgClientCallKinds
    {
        /// <summary>
        /// Arriving is another name for 0, which is also the default.
        /// </summary>
        SendOpdWaitListRefresh = 0
        , SendJinryoWaitListRefresh = 1
        , SendOpdJinryoWaitListRefresh = 2
        , Arriving = SendOpdWaitListRefresh
    }

    public enum AlromexReceiptResultTypes
    {
        /// <summary>
        /// NotHaveRightPc and NoRecipient share 1 with NotExistPcId, and no name has 6, so a 6 cast
        /// in has no name.
        /// </summary>
        Success = 0
        , NotExistPcId = 1
        , FailAuth = 2
        , FailAuthChoiceYoyangNotMatch = 3
        , NotHaveRightPc = NotExistPcId
        , AlreadyHasTreatWaiting = 4
        , DoNotHaveRoute = 5
        , NoRecipient = NotExistPcId
        , NullBirthday = 7
        , NoTreatmentRoom = 8
    }

    public enum AlromexReceiptStatusTypes
    {
        /// <summary>
        /// Each cancellation or rejection name is negative and each progress name positive, so the
        /// sign alone separates them from None (0); Done, Arriving, Temporary and TempArriving
        /// alias 5, 3, 7 and 7.
        /// </summary>
        Rejected = -4
        , CancelOfPatient = -3
        , CancelOfNonVisit = -2
        , CancelOfHospital = -1
        , None = 0
        , WaitReceipt = 1
        , ConfirmReceipt = 2
        , VisitHospital = 3
        , ProvisionReceipt = 4
        , TreatCompleted = 5
        , Defer = 6
        , TempReceipt = 7
        , Done = TreatCompleted
        , Arriving = VisitHospital
        , Temporary = TempReceipt
        , TempArriving = TempReceipt
    }

    public enum AlromexReceiveFeeCheckTypes
    {
        /// <summary>
        /// The aliases reuse 1, 3, 6 and 7, for example PaymentComplete equals AlreacyCompleted,
        /// while the combined-state codes run on from 8 to 15 without gaps.
        /// </summary>
        None = 0
        , AlreacyCompleted = 1
        , NoneInteger = 2
        , AuthFail = 3
        , SaveReceiveFeeFail = 4
        , LoadAllDataRenewalFail = 5
        , JinryoNotCompleted = 6
        , JinryoNotCompletedReceiveFeeNotRequired = 7
        , PaymentComplete = AlreacyCompleted
        , ExamineeCheckFail = AuthFail
        , PaymentNotReady = JinryoNotCompleted
        , PaymentNotRequired = JinryoNotCompletedReceiveFeeNotRequired
        , ReceivablesOnly = 8        //수납대상
        , CorpReceivablesOnly = 9    //공단+수납대상
        , BilledCorpCanceled = 10    //청구됨+공단취소
        , BilledReceived = 11        //청구됨+수납됨
        , ReceivedOnly = 12          //수납됨
        , BilledReceivedByDDoc = 13  //청구됨+수납됨(디닥완료)
        , UnPaidOnly = 14            //미결제대상
        , BilledNoReceivablesOnly = 15  //미결제+청구0원
    }

    public enum AlromexSchedStatusTypes
    {
        /// <summary>
        /// Reservation and Done both equal Completed (1), not Reserved, while NotAccepted equals
        /// Reserved (0), the default.
        /// </summary>
        Reserved = 0
        , Completed = 1
        , Cancelled = 2
        , Modified = 3
        , Absenced = 4
        , Reservation = Completed
        , NotAccepted = Reserved
        , Done = Completed
    }

    public enum AlromexTbJinryo
    {
        tjIlban = 0
        , tjSinjang = 1
        , tjGong = 2
        , tjBulim = 3
        , tjHangrye = 4
        , tjSung = 5
        , tjJangae2 = 6
        , tjJangae1 = 7
        , tjEmergJiwon = 8
        , tjHomeless = 9
        , tjAfterEffects = 10
    }

    public enum AlromexUDepts
    {
        dIlban = 0
        , dArea = 1
        , dPublic = 2
        , dBoho1 = 3
        , dBoho2 = 4
        , dJabo = 5
        , dSanjae = 6
        , dJaehae = 7
    }

    public enum AlromexUpdatePatientInsuranceQualificationResultType
    {
        /// <summary>
        /// Fail is 0, so an unassigned result reads as Fail; Cancelled alone is negative.
        /// </summary>
        Cancelled = -1
        , Fail = 0
        , Success = 1
        , ChoiceYoyangNotMatch = 2
        , PcNotFound = 3
    }

    /// <summary>
    /// ROUTE 업무 구분 (PROGID)
    /// </summary>
    public enum AlromexProgIdTypes
    {
        /// <summary>
        /// Reception (2) is the only name, so default(AlromexProgIdTypes), which is 0, matches
        /// none.
        /// </summary>
        Reception = 2
    }

    /// <summary>
    /// ROUTE 진행 상태 (DESTSTAT)
    /// </summary>
    public enum AlromexDeststatTypes
    {
        InLine = 0
        , InConsultationRoom = 1
        , Receipt = 2
    }

    /// <summary>
    /// 본인확인 방법 (CERTIFICATION_HISTORY.VAN_MODE)
    /// </summary>
    public enum CertifiedType : byte
    {
        /// <summary>
        /// The byte base keeps values within 0–255; Emr (1) is the only name, so the default 0 has
        /// no name.
        /// </summary>
        Emr = 1
    }
}
