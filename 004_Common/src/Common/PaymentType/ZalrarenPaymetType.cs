namespace LanmeVia.ZalrarenPaymentType
{
    /// <summary>
    /// 결제수단
    /// </summary>
    public enum EnumPaymentPlan
    {
        /// <summary>
        /// 미결정
        /// </summary>
        None,

        /// <summary>
        /// Zalraren 결제 서비스
        /// </summary>
        Zalraren,

        /// <summary>
        /// 병원에서 결제
        /// </summary>
        OnSite,

        /// <summary>
        /// 보호자 -> 환자 계좌송금
        /// </summary>
        Transfer,

        Uninsurance = None,
        MinistryOfHealthAndWelfare = Zalraren,
        OnSiteSettlement = OnSite
    }

    public enum EnumPaymentPlanChangeReason
    {
        /// <summary>
        /// 결제 거래 실패
        /// </summary>
        ppcrPaymentTransactionFailed,

        /// <summary>
        /// 거래를 종결하기에 결제금액이 0원인 경우
        /// </summary>
        ppcrPaymentAmountZero,

        /// <summary>
        /// 사용자 결제수단 선택이 병원에서 [병원결제]인 경우
        /// </summary>
        ppcrUserSelectOnSite,

        /// <summary>
        /// Zalraren 소액결제 서버에서 해당 결제 수단을 지원하지 않는 경우
        /// </summary>
        ppcrPaymentNotSupport,

        /// <summary>
        /// Zalraren 적립금 잔액이 결제 금액보다 크거나 같은 경우
        /// </summary>
        ppcrPaymentRefund,

        OnSiteResponse = ppcrUserSelectOnSite
    }

    /// <summary>
    /// 환자와의 관계
    /// </summary>
    public enum EnumRelationshipWithPatient
    {
        Myself = 0,
        Parents = 1,
        Etc = 2
    }

    /// <summary>
    /// Zalraren 결제 시스템의 거래 흐름 상태
    /// </summary>
    public enum EnumTransactionStatus
    {
        /// <summary>
        /// 아직 
        /// </summary>
        tsNone,

        /// <summary>
        /// 승인 요청됨
        /// </summary>
        tsApprovalRequested,
        tsApprovalRejected,
        tsApprovalConfirmed,
        tsApprovalFailed,

        /// <summary>
        /// 승인 완료됨
        /// </summary>
        tsApprovalCompleted,
        tsCancelRequested,
        tsCancelRejected,
        tsCancelConfirmed,
        tsCancelFailed,

        /// <summary>
        /// 승인 취소됨
        /// </summary>
        tsCancelCompleted,

        // CardPayment.Status 의 다른 이름들 (같은 값)
        None = tsNone, Request = tsApprovalRequested, AuthorizedFailure = tsApprovalRejected, CancelFailure = tsApprovalConfirmed,
        AccessError = tsApprovalFailed, LowVersion = tsCancelCompleted, Authorized = tsCancelRequested, Cancel = tsCancelRejected,
        Desired = tsCancelConfirmed, CancelTimeout = tsCancelFailed, Success = tsApprovalCompleted,

        IN_PROGRESS = tsNone, ISSUE_SUCCEED = tsApprovalRequested, ISSUE_FAIL = tsApprovalRejected, ISSUE_SUCCEED_NON_PROCESS = tsApprovalConfirmed,
        CLOSED = tsApprovalFailed, CLOSED_CANCEL = tsCancelCompleted, CANCEL_SUCCEED = tsCancelRequested, CANCEL_FAIL = tsCancelRejected,
        CANCEL_SUCCEED_NOT_ADAPTION = tsCancelConfirmed, CANCEL_SUCCEED_NON_PROCESS = tsCancelFailed, CANCEL_SUCCEED_NON_PROCESS_TRNS = tsApprovalCompleted,

        APPROVAL = tsApprovalCompleted, ApprovalComplete = tsApprovalCompleted,
        CANCEL = tsCancelCompleted, CancelComplete = tsCancelCompleted, Cancelled = tsCancelCompleted
    }

    /// <summary>
    /// Zalraren 서버 연동시 데이터 종류
    /// </summary>
    public enum EnumTransmitToZalrarenDataType
    {
        None,

        /// <summary>
        /// 환자안내서
        /// </summary>
        PrescriptionForPatient,

        /// <summary>
        /// 의약품처방전
        /// </summary>
        PrescriptionForPharmacy,

        /// <summary>
        /// 진료계산서
        /// </summary>
        MedicalReceipt
    }

    /// <summary>
    /// Zalraren 서버 연동시 송신 결과 상태
    /// </summary>
    public enum EnumTrasmitToZalrarenStatus
    {
        Try,
        Success,
        Fail
    }

    /// <summary>
    /// Zalraren 서버 환경 
    /// </summary>
    public enum EnumZalrarenServerType
    {
        dstTest,
        dstProduction,
        dstStage
    }

    public enum EnumZalrarenPaymentAmountNotificationStatus
    {
        None,

        /// <summary>
        /// 결제 대기
        /// </summary>
        PaymentWaiting,

        /// <summary>
        /// 결제 완료
        /// </summary>
        PaymentCompleted
    }

    /// <summary>
    /// 증명 서류 발행 수단
    /// </summary>
    public enum EnumDocumentIssueType
    {
        /// <summary>
        /// 프린트 발행
        /// </summary>
        Paper,

        /// <summary>
        /// Zalraren 모바일증명서 발행
        /// </summary>
        ZalrarenMobilePaper
    }

    /// <summary>
    /// 내진 진료 유형
    /// </summary>
    public enum EnumCareServiceType
    {
        InPatient,
        OutPatient
    }

    /// <summary>
    /// 건강검진 문진 입력 상태
    /// </summary>
    public enum EnumCheckupQuestionnaireStatus
    {
        None,

        /// <summary>
        /// 발송 완료
        /// </summary>
        SendComplete,

        /// <summary>
        /// 작성 완료
        /// </summary>
        FillOutComplete,

        /// <summary>
        /// 발송 예약
        /// </summary>
        ReadyToSend
    }

    /// <summary>
    /// 건강검진 결과지 통보 방법
    /// </summary>
    public enum EnumCheckupReusltNotifiationType
    {
        /// <summary>
        /// 서면
        /// </summary>
        Post,

        /// <summary>
        /// 이메일
        /// </summary>
        Email,

        /// <summary>
        /// 이메일 + Zalraren
        /// </summary>
        EmailAndZalraren
    }
}
