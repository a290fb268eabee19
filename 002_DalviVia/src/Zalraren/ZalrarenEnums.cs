namespace DalviVia.Consts
{
    public static class ZalrarenPayment
    {
        public enum PaymentPlan
        {
            None = 0,
            Zalraren,
            OnSite,
            Transfer,
            TossCard,
            TossMoney
        }
    }

    public enum ZalrarenReservationStatus
    {        
        Rejected = -4,                      // 접수거절
        CancelofPatient = -3,               // 환자 취소 (내진료보러가기 화면에서 직접 취소시)
        CancelOfNonVisit = -2,              // 병원에서 접수 후 24시간경과 (미방문 취소)
        CancelOfHospital = -1,              // 병원에서 취소
        None = 0,
        NewReservation = 1,         // 접수요청
        ConfirmReservation = 2,     // 접수완료
        VisitHospital = 3,          // 방문접수 (실시간접수) -> 내 진료기록보기에서는 계산상의 문제로 이상하게 표시됨.
        ProvisionReceipt = 4,       // 임시 접수 (Handheld장비에서 접수시 결제프로그램이 없어서)
        TreatCompleted = 5,         // 진료완료
        Defer = 6,                  // 보류
        TempReceipt = 7,            // 방문후 잠시 접수
    }

    public enum EnumCareServiceType
    {
        InPatient = 0,     // 입원
        OutPatient = 1      // 외래
    }

    public enum EnumCheckupQuestionnaireStatus
    {
        None = 0,               // 건진 문진 없음
        SendComplete = 1,       // 문진 보냄
        FillOutComplete = 2,    // 문진 완료됨
        ReadyToSend = 3         // 보낼 준비
    }

    public enum EnumCheckupReusltNotifiationType
    {
        Post = 0,               // 우편
        Email = 1,              // 이메일
        EmailAndZalraren = 2     // 이메일&디또닥        
    }

    public enum EnumZalrarenServerType
    {
        dstTest = 0,     // 테스트
        dstProduction = 1,     // 프로덕션
        dstStage = 2     // 스테이지
    }

    public enum EnumDocumentIssueType
    {
        Paper = 0,                  // 일반 지류
        ZalrarenMobilePaper = 1      // 디또닥 모바일 지류
    }

    /// <summary>
    /// 결제 수단
    /// </summary>
    public enum EnumPaymentPlan
    {
        None = 0,
        Zalraren,
        OnSite,
        Transfer,
        TossCard,
        TossMoney
    }

    /// <summary>
    /// 결제 수단 변경. 사유
    /// </summary>
    public enum EnumPaymentPlanChangeReason
    {
        ppcrPaymentTransactionFailed = 0,
        ppcrPaymentAmountZero,
        ppcrUserSelectOnSite,
        ppcrPaymentNotSupport,        
        ppcrPaymentRefund               // 무통장입금 환불에서 대체결제수단 변경 될 경우.
    }   

    /// <summary>
    /// 환자와의 관계
    /// </summary>
    public enum EnumRelationshipWithPatient
    {
        Myself = 0,       // 본인
        Parents = 1,      // 부모
        Etc = 2           // 기타        
    }


    /// <summary>
    /// 결제상태
    /// </summary>
    public enum EnumTransactionStatus
    {
        tsNone = 0,
        tsApprovalRequested = 1,        // 결제요청
        tsApprovalRejected = 2,         // 결제요청거절 (중간)
        tsApprovalConfirmed = 3,        // 결제요청승인 (중간) 
        tsApprovalFailed = 4,           // 결제요청실패 (마지막)
        tsApprovalCompleted = 5,        // 결제완료 (마지막)
        tsCancelRequested = 6,          // 결제취소요청 
        tsCancelRejected = 7,           // 결제취소요청거절 (중간)
        tsCancelConfirmed = 8,          // 결제취소승인 (중간)
        tsCancelFailed = 9,             // 결제취소요청실패 (마지막)
        tsCancelCompleted = 10          // 결제취소 (마지막)
    };

    public enum EnumTransmitToZalrarenDataType
    {
        None = 0,
        PrescriptionForPatient,
        PrescriptionForPharmacy,
        MedicalReceipt
    }

    public enum EnumTrasmitToZalrarenStatus
    {
        Try = 0,    //  전송시도
        Success,    //  전송 성공   
        Fail        //  전송 실패
    }
}
