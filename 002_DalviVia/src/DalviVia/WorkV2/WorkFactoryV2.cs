/*
 * Turns a JSON request string into a work object chosen by its "command" value. CreateWork parses
 * the JSON, logs the command and picks one of five BaseWorkV2 subclasses by exact string match. It
 * then hands the whole original string to that work's ParseRequestData. An unknown command or any
 * exception yields null, which callers must handle.
 */
using DalviVia.Service;
using DalviVia.WorkV2.Request;
using Newtonsoft.Json.Linq;
using System;

namespace DalviVia.WorkV2
{
    public class WorkFactoryV2
    {
        /// <summary>
        /// 기본 생성자
        /// </summary>
        public WorkFactoryV2()
        {
        }

        /// <summary>
        /// 인스턴스를 만듭니다.
        /// </summary>
        /// <param name="requestData">JSON형식의 데이터</param>
        /// <returns>작업 개체</returns>
        public BaseWorkV2 CreateWork(string requestData)
        {
            try
            {
                // If the key is absent, GetValue returns null and command.ToString() below throws;
                // the catch turns that into a null return. Malformed JSON throws from Parse and
                // ends the same way.
                var command = JObject.Parse(requestData).GetValue("command");
                LogService.Instance.WriteLog(string.Format("Received Command : {0}", command));

                if (string.IsNullOrEmpty(command.ToString())) throw new Exception("Command is null.");

                BaseWorkV2 work;

                // Matching is case-sensitive. For example, "getZalrarenPaymentPlan" falls to
                // default and returns null without writing the invalid-command log.
                switch (command.ToString())
                {
                    // 반납확인 또는 반납취소
                    case "ChangeZalrarenReceiptStatus":
                        work = new ChangeZalrarenReceiptStatusWorkV2();
                        break;
                    // 또박또박 결제 플랜 조회
                    case "GetZalrarenPaymentPlan":
                        work = new GetZalrarenPaymentPlanWorkV2();
                        break;
                    // 결제정보 생성
                    case "CreateZalrarenPaymentTransaction":
                        work = new CreateZalrarenPaymentTransactionWorkV2();
                        break;
                    // 결제정보 상태를 조회
                    case "GetZalrarenPaymentTransactionState":
                        work = new GetZalrarenPaymentTransactionStateWorkV2();
                        break;
                    // 결제정보 결제취소를 요청
                    case "CancelZalrarenPaymentTransaction":
                        work = new CancelZalrarenPaymentTransactionWorkV2();
                        break;
                    default:
                        work = null;
                        break;
                }

                if (work != null)
                {
                    work.ParseRequestData(requestData);
                }

                return work;
            }
            catch (Exception ex)
            {
                LogService.Instance.WriteLog("Invalid Command : " + ex.Message);
                return null;
            }
        }
    }
}
