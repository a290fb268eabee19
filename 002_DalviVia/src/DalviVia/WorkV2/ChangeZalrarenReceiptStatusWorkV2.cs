/*
 * Changes a reception's status through ZalrarenReceiptApiService, mapping the numeric NewStatus to
 * its status string, and sets Result true only when the call returns without throwing. A NewStatus
 * with no entry in StatusStr throws KeyNotFoundException, which ends up in Message. The client can
 * opt out of any reply: NeedResponse decides whether Finish sends the response before closing the
 * socket.
 */
using DalviVia.Consts;
using DalviVia.WebService;
using DalviVia.WebService.Request;
using DalviVia.WorkV2.Request;
using DalviVia.WorkV2.Response;
using System;

namespace DalviVia.WorkV2
{
    /// <summary>
    /// 접수 처리 상태를 변경합니다.
    /// </summary>
    public class ChangeZalrarenReceiptStatusWorkV2 : BaseWorkV2<ChangeZalrarenReceiptStatusRequest, ChangeZalrarenReceiptStatusResponse>
    {
        public override void ParseRequestData(string requestData)
        {
            base.ParseRequestData(requestData);
            // Must come after base parsing, which fills _request; it replaces the true set by the
            // base constructor.
            _needResponse = _request.NeedResponse;
        }

        public override void Execute()
        {
            try
            {
                new ZalrarenReceiptApiService().ChangeReceiptStatus(new ChangeReceiptStatusRequest
                {
                    AccessToken = YsrAuthDataLoader.YsrAuthDataLoader.LoadAccessToken(),
                    ZalrarenReceptionId = _request.ZalrarenReceptionId,
                    StatusStr = ZalrarenReceipt.StatusStr[(ZalrarenReceipt.Status)_request.NewStatus],
                    CancelMessage = _request.CancelReanson,
                });
                _response.Result = true;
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
