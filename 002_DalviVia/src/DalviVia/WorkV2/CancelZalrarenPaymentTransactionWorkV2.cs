/*
 * Cancels a payment transaction by sending the parsed DDTransactionId with a freshly loaded access
 * token, then copies the reply's cancelled flag and fail reason into the response. Any exception,
 * including one from a missing _request, puts an error message into Message instead. Finish in the
 * finally block sends the response and closes the client socket on every path.
 */
using DalviVia.WebService;
using DalviVia.WebService.Request;
using DalviVia.WebService.Response;
using DalviVia.WorkV2.Request;
using DalviVia.WorkV2.Response;
using System;

namespace DalviVia.WorkV2
{
    /// <summary>
    /// 결제정보 결제취소를 요청합니다.
    /// </summary>
    public class CancelZalrarenPaymentTransactionWorkV2 : BaseWorkV2<CancelZalrarenPaymentTransactionRequest, CancelZalrarenPaymentTransactionResponse>
    {
        public override void Execute()
        {
            try
            {
                var apiResponse = new ZalrarenPaymentApiService().CancelPaymentTransaction(new CancelZalrarenPaymentTransactionApiRequest
                {
                    AccessToken = YsrAuthDataLoader.YsrAuthDataLoader.LoadAccessToken(),
                    DDTransactionId = _request.DDTransactionId,
                }).ToObject<CancelZalrarenPaymentTransactionApiResponse>();

                _response.Result = apiResponse.TransactionCancelled;
                _response.Message = apiResponse.FailReason;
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
