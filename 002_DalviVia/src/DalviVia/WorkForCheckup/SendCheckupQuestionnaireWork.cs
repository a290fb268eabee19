/*
 * Forwards a checkup questionnaire submission from a socket client to ZalrarenCheckupWebService
 * and reports the outcome. The constructor parses the request JSON. Work wraps the parsed request
 * in a VO, loads an access token, submits it, and builds a reply holding the result flag and
 * reception id, adding the error body when the submission throws. That reply is written to the
 * client's socket. The API response body is only logged; none of it is passed on to the client.
 */
using System;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using YsrAuthDataLoader;

using DalviVia.Model;
using DalviVia.Model.Checkup;
using DalviVia.Service;
using DalviVia.WebService;

namespace DalviVia.WorkForCheckup
{
    class SendCheckupQuestionnaireWork
    {
        #region 클래스 변수

        private AsyncObject _asycObj;
        private string _command;

        /// <summary>
        /// Set once from the constructor's JSON and read by Work for the VO and the echoed id.
        /// </summary>
        private SendCheckupQuestionnaireRequest request;

        private bool _result;

        #endregion

        #region 생성자

        public SendCheckupQuestionnaireWork(AsyncObject asyncObj, string requestJson)
        {
            _asycObj = asyncObj;
            _command = "SendCheckupQuestionnaire";
            _result = false;
            request = ParseRequestJson(requestJson);
        }

        #endregion

        #region 메쏘드

        public Boolean Work()
        {
            LogService.Instance.WriteLog("Begin " + this.GetType().FullName + "." + MethodBase.GetCurrentMethod().Name);
            try
            {
                // The VO and token are created before the inner try, so failures here skip the
                // error reply and propagate out of Work after the End log.
                RequestSendCheckupQuestionnaireVO requestVO = new RequestSendCheckupQuestionnaireVO(request);
                string accessToken = YsrAuthDataLoader.YsrAuthDataLoader.LoadAccessToken();
                JObject jsonObject = null;
                ZalrarenCheckupWebService zalrarenCheckupWebService = new ZalrarenCheckupWebService();
                try
                {
                    LogService.Instance.WriteLog("ReceptionId : " + request.receptionId);
                    jsonObject = zalrarenCheckupWebService.SendCheckupQuestionnaire(accessToken, requestVO);
                    LogService.Instance.WriteLog("Zalraren API Response : Success" + Environment.NewLine + jsonObject.ToString());
                    _result = true;
                    // Both replies carry the id under the key recepitionId, spelled as it is here,
                    // so clients must read that exact key.
                    jsonObject = JObject.FromObject(new
                    {
                        result = _result,
                        recepitionId = request.receptionId
                    });
                }
                catch (Exception ex)
                {
                    _result = false;

                    ZalrarenApiErrorResponse errorResponse;
                    try
                    {
                        // The exception message is tried as a Zalraren error document; a null
                        // result or a missing error member is forced into the fallback, which
                        // stores the raw message.
                        errorResponse = JsonConvert.DeserializeObject<ZalrarenApiErrorResponse>(ex.Message);
                        if (errorResponse == null || errorResponse.error == null)
                            throw new InvalidOperationException();
                    }
                    catch
                    {
                        errorResponse = new ZalrarenApiErrorResponse();
                        errorResponse.error = new ZalrarenApiErrorResponseBody();
                        errorResponse.error.message = ex.Message;
                    }

                    LogService.Instance.WriteLog("Zalraren API Response : Error" + Environment.NewLine + JsonConvert.SerializeObject(errorResponse));
                    jsonObject = JObject.FromObject(new
                    {
                        result = _result,
                        recepitionId = request.receptionId,
                        error = JObject.FromObject(errorResponse.error)
                    });
                }

                LogService.Instance.WriteLog("Response Data : " + Environment.NewLine + jsonObject.ToString());
                try
                {
                    byte[] buffer;
                    buffer = Encoding.Default.GetBytes(jsonObject.ToString());
                    _asycObj.WorkingSocket.Send(buffer);
                    LogService.Instance.WriteLog("Send Response Data to Client : Success");
                    // The return value tracks only socket delivery, so a rejected submission whose
                    // error reply was sent still returns true.
                    return true;
                }
                catch (Exception ex)
                {
                    LogService.Instance.WriteLog("Send Response Data to Client : Fail" + Environment.NewLine + ex.Message);
                    return false;
                }
            }
            finally
            {
                LogService.Instance.WriteLog("End " + this.GetType().FullName + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        private SendCheckupQuestionnaireRequest ParseRequestJson(string requestJson)
        {
            // A receptionId absent from the JSON leaves request.receptionId null, and Work echoes
            // that null back in the reply.
            SendCheckupQuestionnaireRequest request = JsonConvert.DeserializeObject<SendCheckupQuestionnaireRequest>(requestJson);
            return request;
        }

        #endregion
    }
}
