/*
 * Fetches a reception's payment plan and translates it back into a local PaymentPlan number, along
 * with the card company name and the prescription agreement flag. The lookup walks the enum values
 * in declaration order, so when several plans match, the first declared one wins. If none matches,
 * FirstOrDefault yields the enum's zero value and ZalrarenPaymentPlan becomes 0.
 */
using DalviVia.Consts;
using DalviVia.Utils;
using DalviVia.WebService;
using DalviVia.WebService.Request;
using DalviVia.WebService.Response;
using DalviVia.WorkV2.Request;
using DalviVia.WorkV2.Response;
using System;
using System.Linq;

namespace DalviVia.WorkV2
{
    /// <summary>
    /// 또박또박 결제 플랜을 조회합니다.
    /// </summary>
    public class GetZalrarenPaymentPlanWorkV2 : BaseWorkV2<GetZalrarenPaymentPlanRequest, GetZalrarenPaymentPlanResponse>
    {
        public override void Execute()
        {
            try
            {
                var apiResponse = new ZalrarenReceiptApiService().GetPaymentPlan(new GetPaymentPlanApiRequest
                {
                    AccessToken = YsrAuthDataLoader.YsrAuthDataLoader.LoadAccessToken(),
                    ZalrarenReceptionid = _request.ZalrarenReceptionId,
                }).ToObject<GetPaymentPlanApiResponse>();

                // payType (TOSS 이면 payMethod 까지) 로 결제 플랜을 찾는다
                _response.ZalrarenPaymentPlan = (int)Enum.GetValues(typeof(ZalrarenPayment.PaymentPlan)).Cast<ZalrarenPayment.PaymentPlan>()
                    .FirstOrDefault(plan => ZalrarenPaymentUtil.ConvertToZalrarenApiPayType(plan) == apiResponse.PayType
                        && (apiResponse.PayType != ZalrarenPaymentApiConsts.PayTypeStr[ZalrarenPaymentApiConsts.PayType.Toss]
                            || ZalrarenPaymentUtil.ConverToZalrarenApiPayMethod(plan) == apiResponse.PayMethod));
                _response.CardCompnayName = apiResponse.CardCompanyName;
                _response.RequestPrescriptionForPatient = apiResponse.IsAgreePresrption;
                // Set last, so Result is true only when the call and every mapping step above
                // finished without throwing.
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
