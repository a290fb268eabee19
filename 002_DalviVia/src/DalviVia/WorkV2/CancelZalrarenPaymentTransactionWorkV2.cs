using DalviVia.WebService;
using DalviVia.WebService.Request;
using DalviVia.WebService.Response;
using DalviVia.WorkV2.Request;
using DalviVia.WorkV2.Response;
using Newtonsoft.Json;
using System;

namespace DalviVia.WorkV2
{
    /// <summary>
    /// 결제정보 결제취소를 요청합니다.
    /// </summary>
    public class CancelZalrarenPaymentTransactionWorkV2 : BaseWorkV2
    {
        private CancelZalrarenPaymentTransactionRequest _request;
        private readonly CancelZalrarenPaymentTransactionResponse _response = new CancelZalrarenPaymentTransactionResponse();

        public CancelZalrarenPaymentTransactionWorkV2()
            : base()
        {
            _needResponse = true;
        }

        public override void ParseRequestData(string requestData)
        {
            _request = JsonConvert.DeserializeObject<CancelZalrarenPaymentTransactionRequest>(requestData);
        }

        public override bool SendResponse()
        {
            return SendResponse(_response);
        }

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
