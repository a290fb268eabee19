namespace FenbeTix.Model.Payment
{
    /// <summary>
    /// 메인 창에서 결과를 받아서 저장할 App 데이터
    /// </summary>
    public class SmartroApprovalResponse
    {
        /// <summary>
        /// 결과코드
        /// 0 : 정상승인
        /// 1 : 현금거래취소(상태만 설정됨)
        /// 2 : 신용승인
        /// 3 : 신용취소
        /// 4 : 현금영수증 승인
        /// 5 : 현금영수증 취소
        /// 6 : 프린트처리
        /// 7 : 서명패드승인
        /// 8 : 서명패드 승인취소
        /// 9 : 입력키체크
        /// 10 : 다날 Prefinish. 현금 무통장입금
        /// 11 : 다날 Postfinish. 현금 무통장입금
        /// 12 : 입력데이터 초기화 (이후에 동작하는 명령전문부터 초기화단계 생략함, RequestAfData Clear)
        /// 13 : ReqData 데이터 초기화(전문요청 데이터)
        /// 14 : ReqResData 데이터 초기화(전문요청 결과)
        /// 15 : RadiusPbe 전문 전송
        /// 20 : 네이버페이 간편결제
        /// 21 : 네이버 변경
        /// 22 : 네이버페이 통합예약
        /// 25 : 예약 생성
        /// 30 : VCat 초기화
        /// 34 : 응답RC코드
        /// 39 : KIS_VER
        /// 40 : DID(Device ID)
        /// 50 : 인증서 Export
        /// 51 : Finish 없이 Prefinish 승인
        /// 55 : 결제하기버튼(SendToVCat 사용자)
        /// 56 : 강제요류
        /// 57 : 내부함수
        /// 58 : 할부정보
        /// 60 : 결제용Frame을 display
        /// 61 : 가승인 요청
        /// 62 : 가승인 취소요청
        /// 63 : 결제용Frame을 hidden
        /// 64 : 내부함수
        /// 65 : 디자인 결제 Frame을 Hidden
        /// 66 : 상태정보 새로고침
        /// 67 : 키입력 상태초기화
        /// 198 : Persistent 명령 전문 전송(결제,취소,조회 거래)
        /// 199 : Persistent 상태/조회 전문(특별한 경우가 아니면 사용 X)
        /// </summary>
        public int SmartroApprovalResultCode { get; set; }

        /// <summary>
        /// (F)실패, (X)불일치, (O)정상
        /// </summary>
        public string Status { get; set; }
        
        /// <summary>
        /// 스마트로에서 응답된 전문 원본
        /// </summary>
        public string SmartroResponse { get; set; }
        
        /// <summary>
        /// 스마트로앱 자체에서 관리되는 승인날짜
        /// </summary>
        public string ApprovalDate { get; set; }

        /// <summary>
        /// 승인 or 취소한 카드명
        /// </summary>
        public string CardName { get; set; }

        /// <summary>
        /// 승인번호
        /// </summary>
        public string ApprovalNum { get; set; }

        /// <summary>
        /// 마스킹된 카드번호
        /// </summary>
        public string MaskedCardNum { get; set; }

        /// <summary>
        /// No code here sets or reads this value.
        /// </summary>
        public string VanTR { get; set; }
        
        /// <summary>
        /// 카드가 삽입되었는지
        /// </summary>
        public bool InsertCard { get; set; }
    }
}
