/*
 * Maps payment, transaction, receipt, relationship and server-type enums to uppercase string codes
 * or integer codes, and holds the reception API base URLs for each server type. Every table is a
 * Dictionary keyed by an enum, so a key with no entry makes the indexer throw KeyNotFoundException
 * rather than return a default. Several tables give two keys the same string, so mapping a string
 * back to an enum can't always recover the key. ApiUrl reads ZalrarenReceptionApiUrls and
 * ZalrarenReceptionApiV1Urls when it resolves its URLs.
 */
using System.Collections.Generic;

namespace DalviVia.Consts
{
    /// <summary>
    /// MobilePayVanMode gives each MobilePayType an integer. None maps to 0 and the other three
    /// types map to distinct numbers from 9996 to 9998, so a mode value leads back to exactly one
    /// type.
    /// </summary>
    public static class MobilePay
    {
        public enum MobilePayType
        {
            None = 0,
            Zalraren,
            ZalrarenTossCard,
            ZalrarenTossMoney
        };

        public static readonly Dictionary<MobilePayType, int> MobilePayVanMode = new Dictionary<MobilePayType, int>() { 
            { MobilePayType.None        , 0     },  // 일반결제 
            { MobilePayType.Zalraren     , 9998  },  // 디또닥 계약 체결
            { MobilePayType.ZalrarenTossCard   , 9996  },  // 토스 카드  
            { MobilePayType.ZalrarenTossMoney   , 9997  }  // 토스 머니
        };
    }

    /// <summary>
    /// PayTypeStr and PayMethodTossStr give a string code for each member, with None mapped to an
    /// empty string, so None and an empty code correspond.
    /// </summary>
    public static class ZalrarenPaymentApiConsts
    {
        /// <summary>
        /// PayType keeps card and money under a single Toss member and leaves that split to
        /// PayMethodToss. EnumPaymentPlan instead has separate TossCard and TossMoney members,
        /// which both map to "TOSS" in TypeValue.PaymentPlanNames.
        /// </summary>
        public enum PayType
        {
            None = 0,
            Zalraren,
            OnSite,
            Transfer,
            Toss
        }

        public enum PayMethodToss
        {
            None = 0,
            TossCard,
            TossMoney
        }

        /// <summary>
        /// Members run from 0 to 10 in the same order as EnumTransactionStatus, and
        /// TransactionStateValue gives each the same code as TypeValue.TransactionStatusNames. For
        /// example, (TransactionState)5 is ApprovalCompleted and (EnumTransactionStatus)5 is
        /// tsApprovalCompleted, both "COMPLETE", so casting one enum to the other by number keeps
        /// the code.
        /// </summary>
        public enum TransactionState
        {
            None = 0,
            ApprovalRequested,
            ApprovalRejected,
            ApprovalConfirmed,
            ApprovalFailed,
            ApprovalCompleted,
            CancelRequested,
            CancelRejected,
            CancelConfirmed,
            CancelFailed,
            CancelCompleted
        }

        /// <summary>
        /// 결제수단
        /// </summary>
        public static readonly Dictionary<PayType, string> PayTypeStr = new Dictionary<PayType, string>() {
            {PayType.None    , ""},
            {PayType.Zalraren , "ZALRAREN"},
            {PayType.OnSite  , "ONSITE"},
            {PayType.Transfer, "TRANSFER"},
            {PayType.Toss    , "TOSS"}
        };

        /// <summary>
        /// 토스 결제수단
        /// </summary>
        public static readonly Dictionary<PayMethodToss, string> PayMethodTossStr = new Dictionary<PayMethodToss, string>() {
            {PayMethodToss.None      , ""},
            {PayMethodToss.TossCard  , "CARD"},
            {PayMethodToss.TossMoney , "TOSS_MONEY"},
        };

        /// <summary>
        /// 결제상태
        /// </summary>
        public static Dictionary<TransactionState, string> TransactionStateValue = new Dictionary<TransactionState, string>() {
            { TransactionState.None              , ""},
            { TransactionState.ApprovalRequested , "REQUEST"},              // 결제요청
            { TransactionState.ApprovalRejected  , "REJECT"},               // 결제요청거절 (중간)
            { TransactionState.ApprovalConfirmed , "CONFIRM"},              // 결제요청승인 (중간)
            { TransactionState.ApprovalFailed    , "FAILURE"},              // 결제요청실패 (마지막)
            { TransactionState.ApprovalCompleted , "COMPLETE"},             // 결제완료 (마지막)
            { TransactionState.CancelRequested   , "CANCEL_REQUEST"},       // 결제취소요청
            { TransactionState.CancelRejected    , "CANCEL_REJECT"},        // 결제취소요청거절 (중간)
            { TransactionState.CancelConfirmed   , "CANCEL_CONFIRM"},       // 결제취소승인 (중간)
            { TransactionState.CancelFailed      , "CANCEL_FAILURE"},       // 결제취소요청실패 (마지막)
            { TransactionState.CancelCompleted   , "CANCEL"}                // 결제취소 (마지막)
        };
    }

    public static class ZalrarenReceipt
    {
        /// <summary>
        /// These numbers match ZalrarenReservationStatus member by member from -4 to 7, with Temp
        /// in the place of ProvisionReceipt, so a cast by number between the two enums lines up.
        /// </summary>
        public enum Status
        {            
            Rejected = -4,                      // 접수거절
            CancelOfPatient = -3,               // 환자 취소 (내진료보러가기 화면에서 직접 취소시)
            CancelOfNonVisit = -2,              // 병원에서 접수 후 24시간경과 (미방문 취소)
            CancelOfHospital = -1,              // 병원에서 취소                        
            None = 0,
            NewReceipt = 1,             // 접수요청
            ConfirmReceipt = 2,         // 접수완료
            VisitHospital = 3,          // 방문접수 (실시간접수)
            Temp = 4,
            TreatCompleted = 5,         // 진료완료
            Defer = 6,                  // 보류
            TempReceipt = 7,            // 방문후 잠시 접수
        }    
      
        /// <summary>
        /// This mapping is not one-to-one: None and Temp both map to an empty string, and
        /// VisitHospital and TempReceipt both map to "VISIT". Reading a status back from its code
        /// therefore can't tell those pairs apart.
        /// </summary>
        public static readonly Dictionary<ZalrarenReceipt.Status, string> StatusStr = new Dictionary<ZalrarenReceipt.Status, string>() {
            {Status.Rejected           , "REJECT"},
            {Status.CancelOfPatient    , "RETRACT_RECEIPT"},
            {Status.CancelOfNonVisit   , "CANCEL_RECEIPT"},
            {Status.CancelOfHospital   , "CANCEL"},
            {Status.None               , ""},
            {Status.NewReceipt         , "NEW_RECEIPT"},
            {Status.ConfirmReceipt     , "CONFIRM"},
            {Status.VisitHospital      , "VISIT"},
            {Status.Temp               , ""},
            {Status.TreatCompleted     , "COMPLETE"},
            {Status.Defer              , "PENDING"},
            {Status.TempReceipt        , "VISIT"}
        };
    }

    public static class TypeValue
    {
        /// <summary>
        /// TossCard and TossMoney share the code "TOSS", so this code alone doesn't carry the
        /// card-versus-money split. None maps to an empty string.
        /// </summary>
        public static Dictionary<EnumPaymentPlan, string> PaymentPlanNames = new Dictionary<EnumPaymentPlan, string>() {
            { EnumPaymentPlan.None              , ""},
            { EnumPaymentPlan.Zalraren           , "ZALRAREN"},
            { EnumPaymentPlan.OnSite            , "ONSITE"},
            { EnumPaymentPlan.Transfer          , "TRANSFER"},
            { EnumPaymentPlan.TossCard          , "TOSS"},
            { EnumPaymentPlan.TossMoney         , "TOSS"},
        };

        /// <summary>
        /// Covers all five EnumPaymentPlanChangeReason members, and that enum has no None member,
        /// so a lookup with any declared reason succeeds.
        /// </summary>
        public static Dictionary<EnumPaymentPlanChangeReason, string> PaymentPlanChangeReasonNames = new Dictionary<EnumPaymentPlanChangeReason, string>() {
            { EnumPaymentPlanChangeReason.ppcrPaymentTransactionFailed  , "PAYMENT_TRANSACTION_FAILED"},    // 결제 승인 트랜잭션 실패
            { EnumPaymentPlanChangeReason.ppcrPaymentAmountZero         , "PAYMENT_AMOUNT_ZERO" },          // 결제 금액이 0원 일때.
            { EnumPaymentPlanChangeReason.ppcrUserSelectOnSite          , "USER_SELECT_ONSITE" },           // 사용자가 onsite 결제를 직접 선택
            { EnumPaymentPlanChangeReason.ppcrPaymentNotSupport         , "PAYMENT_NOT_SUPPORT" },          // 결제수단이 지원되지 않음
            { EnumPaymentPlanChangeReason.ppcrPaymentRefund             , "PAYMENT_REFUND" }                // (무통장입금) 환불
        };

        /// <summary>
        /// 결제상태
        /// </summary>
        public static Dictionary<EnumTransactionStatus, string> TransactionStatusNames = new Dictionary<EnumTransactionStatus, string>() {
            { EnumTransactionStatus.tsNone                 , ""},
            { EnumTransactionStatus.tsApprovalRequested    , "REQUEST"},          // 결제요청
            { EnumTransactionStatus.tsApprovalRejected     , "REJECT"},           // 결제요청거절 (중간)
            { EnumTransactionStatus.tsApprovalConfirmed    , "CONFIRM"},          // 결제요청승인 (중간) 
            { EnumTransactionStatus.tsApprovalFailed       , "FAILURE"},          // 결제요청실패 (마지막)
            { EnumTransactionStatus.tsApprovalCompleted    , "COMPLETE"},         // 결제완료 (마지막)
            { EnumTransactionStatus.tsCancelRequested      , "CANCEL_REQUEST"},   // 결제취소요청
            { EnumTransactionStatus.tsCancelRejected       , "CANCEL_REJECT"},    // 결제취소요청거절 (중간)
            { EnumTransactionStatus.tsCancelConfirmed      , "CANCEL_CONFIRM"},   // 결제취소승인 (중간)
            { EnumTransactionStatus.tsCancelFailed         , "CANCEL_FAILURE"},   // 결제취소요청실패 (마지막)
            { EnumTransactionStatus.tsCancelCompleted      , "CANCEL" }           // 결제취소 (마지막)
        };      

        /// <summary>
        /// Keyed by all three EnumZalrarenServerType members. ApiUrl takes the entry for its
        /// IsRealServer number, so 1 selects the dstProduction v1 base, and a non-empty ServerUrl
        /// setting replaces whatever is picked here.
        /// </summary>
        public static Dictionary<EnumZalrarenServerType, string> ZalrarenReceptionApiV1Urls = new Dictionary<EnumZalrarenServerType, string>() {            
            { EnumZalrarenServerType.dstTest        ,   "https://test.reception.clinic-app.example/api/v1" },        // 테스트
            { EnumZalrarenServerType.dstProduction  ,   "https://reception.clinic-app.example/api/v1"     },  // 프로덕션
            { EnumZalrarenServerType.dstStage       ,   "https://stage.reception.clinic-app.example/api/v1" }         // 스테이지
        };

        /// <summary>
        /// This is the v2 counterpart of the table above, with the same three keys. ApiUrl stores
        /// the chosen entry in zalrarenReceptionApiUrl.
        /// </summary>
        public static Dictionary<EnumZalrarenServerType, string> ZalrarenReceptionApiUrls = new Dictionary<EnumZalrarenServerType, string>() {            
            { EnumZalrarenServerType.dstTest        ,   "https://test.reception.clinic-app.example/api/v2" },        // 테스트
            { EnumZalrarenServerType.dstProduction  ,   "https://reception.clinic-app.example/api/v2" },  // 프로덕션
            { EnumZalrarenServerType.dstStage       ,   "https://stage.reception.clinic-app.example/api/v2" }        // 스테이지
        };

        /// <summary>
        /// Covers all three EnumRelationshipWithPatient members. The Parents member maps to
        /// "CHILD", so the code and the member name differ.
        /// </summary>
        public static Dictionary<EnumRelationshipWithPatient, string> ZalrarenTypeValueOfRelationshipWithPatient = new Dictionary<EnumRelationshipWithPatient, string>() {
            { EnumRelationshipWithPatient.Myself                          , "MYSELF" },     
            { EnumRelationshipWithPatient.Parents                         , "CHILD" },  
            { EnumRelationshipWithPatient.Etc                             , "THIRD_PARTY" }      
        };

        /// <summary>
        /// Gives Korean display labels for the same three members. Etc yields an empty string here,
        /// so a caller that shows this label for Etc gets nothing unless it substitutes the entered
        /// text.
        /// </summary>
        public static Dictionary<EnumRelationshipWithPatient, string> RelationshipWithPatient = new Dictionary<EnumRelationshipWithPatient, string>() {
            { EnumRelationshipWithPatient.Myself                          , "본인" },     
            { EnumRelationshipWithPatient.Parents                         , "부모" },  
            { EnumRelationshipWithPatient.Etc                             , "" }          //  input control 에서 문자열 입력받음.
        };
    }
}
