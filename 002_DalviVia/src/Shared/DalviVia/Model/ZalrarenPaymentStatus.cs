using DalviVia.Consts;

namespace DalviVia.Model
{
    // 카드 단말기가 관리하는 거래정보로서 16개의 필드로 구성된다.
    class ZalrarenPaymentStatus
    {
        public /* Test 설정 (0/1)  (설정값은 테스트 결제 실행 요청(testCode)) */ int testValue { get; set; }
        public /* 거래상태 */ string state { get; set; }
        public /* 거래상태 변경 여부 - true 거래상태 변경(0100 -> 0400, 0000 -> 0200), false 거래상태 미변경(0000 -> 0100) */ bool changed { get; set; }
        public /* 원거래 승인번호 */ string approvalNumber { get; set; }
        public /* 원거래 승인일자 */ string approvalDate { get; set; }
        public /* 결제 금액 */ int chargeAmount { get; set; }
        public /* 결제 공급가액 */ int supplyAmount { get; set; }
        public /* 결제 부가세 */ int tax { get; set; }
        public /* 할부 개월 0인 경우 일시불, 미설정일 경우 사용자 단말에서 결제 시 할부 개월 입력 요청 */ int installmentPlan { get; set; }
        public /* 카드 정보 매입사 */ string cardCompanyName { get; set; }
        public /* 카드 정보 카드번호 */ string cardNumber { get; set; }
        public /* (거래상태 = 취소) 취소 시 원(취소) 승인번호 */ string refundApprovalNumber { get; set; }
        public /* (거래상태 = 취소) 취소 시 원(취소) 승인일자 */ string refundApprovalDate { get; set; }
        public /* (거래상태 = 실패) 거래 실패 메시지 */ string message { get; set; }
        public /* (거래상태 = 실패) 실패 사유 */ string responseCode { get; set; }
        public /* (거래상태 = 실패) 거래 실패여부, retryable = true (고객 과실)이면 재시도, false (시스템 오류)면 오류화면 출력 */ bool retryable { get; set; }
    }
}
