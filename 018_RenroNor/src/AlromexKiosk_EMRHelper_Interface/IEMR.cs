/*
 * The contract for the EMR link module the kiosk calls. It covers hospital info, patient lookup by
 * phone, SSN or QR code, chart creation and phone updates, receipts and reservations, waiting
 * counts per room, documents and printing, and payment and refund data. Most members return
 * IResponse; UpdateReceipt and CheckIsCertExcepted return bool, UpdateOfflineReservationStatus
 * returns a Receipt, and two members return nothing.
 */
namespace AlromexKiosk_EMRHelper_Interface
{
    using System;
    using System.Drawing.Printing;

    using QuadeRo.EMRModel;

    /// <summary>
    ///     키오스크가 "YSR" 로 부르는 EMR 연계 모듈의 인터페이스
    /// </summary>
    public interface IEMR
    {
        IResponse GetHospital();
        IResponse UpdateReceiptStatus(string _id, string ssn, string state, ReceiptOption option);
        IResponse CreateChart(Chart chart);
        IResponse CreateVisitedReceipt(Receipt receipt, Chart chart, ReceiptOption option);
        IResponse GetPatientCountWaitingDiagnosis(string[] consultingRooms);
        IResponse ChangeZalrarenPaymentPlanFromMobileToOnSite(Chart chart);
        IResponse GetChartsByPhone(string userPhone);
        IResponse GetChartBySSN(string ssn);
        IResponse UpdatePhoneOnChart(Chart chart, string userPhone);
        IResponse IsUseMobileReceipt();
        IResponse GetDocument(Chart chart, Receipt receipt, DocumentType documentType, string prescriptionPrintingPaper);
        IResponse Print(Chart chart, Receipt receipt, DocumentType documentType, string printName, PaperSourceKind printerTray, string paperType);
        IResponse GetPaymentInformation(Chart chart);
        IResponse SetPaymentResult(Fee[] fee, int kioskVanType);
        IResponse GetRefundPaymentInformation(Chart chart, DateTime startDate, DateTime endDate);
        /// <summary>
        /// Like GetRefundPaymentInformation, but it also takes the kiosk VAN type.
        /// </summary>
        IResponse GetRefundPaymentInformation2(Chart chart, DateTime startDate, DateTime endDate, int kioskVanType);
        IResponse SetRefundPaymentResult(Fee[] fee);
        IResponse Check();
        IResponse UpdateReservationStatus(string _id, string ssn, string state, ReceiptOption option);
        /// <summary>
        /// options is params, so callers may pass any number of extra strings.
        /// </summary>
        bool UpdateReceipt(Chart chart, Receipt receipt, string kioskDataID, params string[] options);
        Receipt UpdateOfflineReservationStatus(Chart chart, ReceiptOption option);
        IResponse CheckPatientQR(string qrcode);
        void UpdatePatientQRCheckResult(string cno, bool isSuccess);
        bool CheckIsCertExcepted(string cno);
        void UpdateJsoCertType(string cno, int certType);
    }
}
