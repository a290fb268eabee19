/*
 * Asks the web service to change the payment plan of one reception and records the outcome on the
 * instance. The constructor stores the hospital number, reception id, target plan and change
 * reason. Work() then loads an access token, turns both enums into names through the TypeValue
 * lookups and sends the request. Callers read workResult and errorMessage after Work() returns.
 */
using DalviVia.Consts;
using DalviVia.WebService;
using System;
using YsrAuthDataLoader;

namespace DalviVia.Work
{
    /// <summary>
    /// 결제 플랜 변경 요청을 수행한다. (즉시 처리)
    /// </summary>
    internal class ChangeZalrarenPaymentPlanWork
    {
        public string command { get; set; }

        // 병원번호
        public string hospitalNo { get; set; }

        // 또박또박 접수ID
        public string zalrarenReceptionId { get; set; }

        // 변경할 결제 플랜
        public EnumPaymentPlan targetZalrarenPaymentPlan { get; set; }

        // 결제 플랜 변경사유
        public EnumPaymentPlanChangeReason targetPaymentPlanChangeReason { get; set; }

        // WorkResult = false 이면 errorMessage 에 Error Message 반환. 처리 성공인 경우 "" 반환.
        public string errorMessage { get; set; }

        // WorkResult = true 이면 정상 처리됨.
        public bool workResult { get; set; }

        public ChangeZalrarenPaymentPlanWork(string hospitalNo, string zalrarenReceptionId, EnumPaymentPlan targetPaymentPlan, EnumPaymentPlanChangeReason targetPaymentPlanChangeReason)
        {
            this.hospitalNo = hospitalNo;
            this.zalrarenReceptionId = zalrarenReceptionId;
            this.targetZalrarenPaymentPlan = targetPaymentPlan;
            this.targetPaymentPlanChangeReason = targetPaymentPlanChangeReason;
            errorMessage = string.Empty;
            workResult = false;
        }

        public bool Work()
        {
            // The token is loaded before the try, so an exception here reaches the caller instead
            // of being stored in errorMessage.
            string accessToken = YsrAuthDataLoader.YsrAuthDataLoader.LoadAccessToken();
            try
            {
                // Each enum is turned into a name by dictionary indexing, so a value missing from
                // PaymentPlanNames or PaymentPlanChangeReasonNames throws and lands in the catch
                // below.
                WebServiceController.ChangeZalrarenPaymentPlan(accessToken, zalrarenReceptionId, TypeValue.PaymentPlanNames[targetZalrarenPaymentPlan], TypeValue.PaymentPlanChangeReasonNames[targetPaymentPlanChangeReason]);

                workResult = true;
                errorMessage = "";

                return workResult;
            }
            catch (Exception ex)
            {
                // Any exception, including a failed name lookup, is reported as false with its
                // message and is not rethrown.
                workResult = false;
                errorMessage = ex.Message;

                return workResult;
            }
        } 
    }
}
