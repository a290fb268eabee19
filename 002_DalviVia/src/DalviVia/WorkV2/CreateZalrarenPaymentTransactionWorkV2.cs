/*
 * Creates a payment transaction through the API, then records it locally as a CardPayment in the
 * approval-requested state and returns the API transaction id and the local record id. If the API
 * reports the transaction as not created, no local record is written and only the fail reason goes
 * back. Exceptions yield an error message, and Finish always sends the response and closes the
 * socket.
 */
using DalviVia.Consts;
using DalviVia.Dao.Model;
using DalviVia.Service;
using DalviVia.Utils;
using DalviVia.WebService;
using DalviVia.WebService.Request;
using DalviVia.WebService.Response;
using DalviVia.WorkV2.Request;
using System;

namespace DalviVia.WorkV2
{
    /// <summary>
    /// 결제정보를 생성합니다. (거래 생성 후 카드결제내역 저장)
    /// </summary>
    public class CreateZalrarenPaymentTransactionWorkV2 : BaseWorkV2<CreateZalrarenPaymentTransactionRequest, CreateZalrarenPaymentTransactionResponse>
    {
        public override void Execute()
        {
            try
            {
                var paymentPlan = (ZalrarenPayment.PaymentPlan)_request.PaymentPlan;
                // 부가세포함금액의 부가세 (1/11)
                var tax = _request.TaxableAmountWithTax / 11;
                // Example: TaxfreeAmount 5000 and TaxableAmountWithTax 11000 give tax 1000,
                // ChargeAmount 16000 and SupplyAmount 15000. TransactionRequestId is a new GUID in
                // N form (32 hex digits, no hyphens) on each call, so every Execute sends a
                // distinct id.
                var apiRequest = new CreatePaymentTransactionApiRequest
                {
                    AccessToken = YsrAuthDataLoader.YsrAuthDataLoader.LoadAccessToken(),
                    ZalrarenReceptionId = _request.ZalrarenReceptionId,
                    TransactionRequestId = Guid.NewGuid().ToString("N"),
                    PayType = ZalrarenPaymentUtil.ConvertToZalrarenApiPayType(paymentPlan),
                    PayMethod = ZalrarenPaymentUtil.ConverToZalrarenApiPayMethod(paymentPlan),
                    ChargeAmount = _request.TaxfreeAmount + _request.TaxableAmountWithTax,
                    SupplyAmount = _request.TaxfreeAmount + _request.TaxableAmountWithTax - tax,
                    AmountTaxFree = _request.TaxfreeAmount,
                    AmountTaxable = _request.TaxableAmountWithTax,
                    Tax = tax,
                    InstallmentPlan = _request.InstallmentMonth,
                };
                var apiResponse = new ZalrarenPaymentApiService().CreatePaymentTransaction(apiRequest).ToObject<CreatePaymentTransactionApiResponse>();
                // The return still runs the finally block, so Finish sends a response whose Result
                // stays at its default with only Message set.
                if (!apiResponse.TransactionCreated)
                {
                    _response.Message = apiResponse.FailReason;
                    return;
                }

                // Ties the local row to the API by the generated request id and the returned
                // DDTransactionId; AttachedYear falls back to the current year when JsDate is
                // null.
                var cardPayment = new CardPayment
                {
                    RequestId = apiRequest.TransactionRequestId,
                    PaymentId = apiResponse.DDTransactionId,
                    TotalAmount = apiRequest.ChargeAmount,
                    SupplyAmount = apiRequest.SupplyAmount,
                    Tax = tax,
                    TaxfreeAmount = _request.TaxfreeAmount,
                    TaxableAmount = _request.TaxableAmountWithTax,
                    InstallmentMonth = _request.InstallmentMonth,
                    Status = (int)ZalrarenPaymentApiConsts.TransactionState.ApprovalRequested,
                    CNO = _request.ChartNo,
                    AdmOpd = _request.InoutType,
                    AttachedYear = (_request.JsDate ?? DateTime.Today).Year,
                    Wno = _request.ReceiptNo,
                    BNO = _request.BillNo,
                    VanMode = ZalrarenPaymentUtil.ConverToVanMode(paymentPlan),
                    HospitalNo = _request.HospitalNo,
                };
                _response.Result = new CardPaymentService().SaveCardPayment(cardPayment);
                _response.DDTransactionId = apiResponse.DDTransactionId;
                // Read after SaveCardPayment, so it carries whatever Id the save left on the
                // object.
                _response.CardPaymentId = cardPayment.Id;
            }
            catch (Exception ex)
            {
                _response.Message = GetErrorMessage(ex);
            }
            finally
            {
                Finish();
            }
        }
    }
}
