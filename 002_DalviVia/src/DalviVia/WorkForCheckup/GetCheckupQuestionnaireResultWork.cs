/*
 * Fetches the questionnaire and checkup result sets for one reception and relays them to the
 * socket client as JSON. Work first asks ZalrarenReservationWork to sync the reception id and only
 * logs the outcome. It then builds a request VO from the parsed request, calls
 * ZalrarenCheckupWebService with an access token, and copies five string-to-string dictionaries
 * from the response into fields. Each dictionary is then written as a JSON string field of the
 * reply. A failure anywhere in that sequence produces an error reply with the same keys and
 * empty-object strings, sent through the same socket write.
 */
using System;
using System.Collections.Generic;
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
    class GetCheckupQuestionnaireResultWork
    {
        #region 클래스 변수

        /// <summary>
        /// Holds the socket the reply is written to; it is only read in Work.
        /// </summary>
        private AsyncObject _asycObj;
        private string _command;
        private GetCheckupQuestionnaireResultRequest _request;

        private bool _result;
        /// <summary>
        /// The five result maps stay null until a successful response fills them, and they are read
        /// only while building the success reply.
        /// </summary>
        private IDictionary<string, string> _commonQuestionnaireResultData;
        private IDictionary<string, string> _commonCheckupResultData;
        private IDictionary<string, string> _lifeStyleCheckupResultData;
        private IDictionary<string, string> _cancerQuestionnaireResultData;
        private IDictionary<string, string> _cancerCheckupResultData;

        /// <summary>
        /// Created once per work object and used only for the id sync at the start of Work.
        /// </summary>
        private readonly ZalrarenReservationWork _zalrarenReservationWork;

        #endregion

        #region 생성자

        public GetCheckupQuestionnaireResultWork(AsyncObject asyncObj, string requestJson)
        {
            _asycObj = asyncObj;
            _command = "GetCheckupQuestionnaireResult";

            _commonQuestionnaireResultData = null;
            _commonCheckupResultData = null;
            _lifeStyleCheckupResultData = null;
            _cancerQuestionnaireResultData = null;
            _cancerCheckupResultData = null;

            _zalrarenReservationWork = new ZalrarenReservationWork();

            // The request is parsed at construction, so malformed JSON surfaces from the
            // constructor and Work is never reached.
            _request = ParseReuqestJson(requestJson);
        }

        #endregion

        #region 메쏘드

        public Boolean Work()
        {
            LogService.Instance.WriteLog("Begin " + this.GetType().FullName + "." + MethodBase.GetCurrentMethod().Name);
            // _request is dereferenced here outside any catch, so a null request throws out of
            // Work before the inner error handling starts.
            LogService.Instance.WriteLog("ReceptionId : " + _request.receptionId);
            try
            {
                JObject jsonObject = null;
                ZalrarenCheckupWebService zalrarenCheckupWebService = new ZalrarenCheckupWebService();
                try
                {
                    // A failed sync is only logged and the result fetch still goes ahead; an
                    // exception from the sync, however, falls into the error reply below.
                    if (_zalrarenReservationWork.SyncZalrarenId(_request.receptionId))
                    {
                        LogService.Instance.WriteLog("ReceptionId Sync : Success");
                    }
                    else
                    {
                        LogService.Instance.WriteLog("ReceptionId Sync : Fail");
                    }

                    RequestGetCheckupQuestionnaireResultVO requestVO = new RequestGetCheckupQuestionnaireResultVO(_request);
                    // Unlike the fill-out status work, the token is loaded inside the inner try,
                    // so a token failure becomes an error reply rather than escaping Work.
                    string accessToken = YsrAuthDataLoader.YsrAuthDataLoader.LoadAccessToken();
                    jsonObject = zalrarenCheckupWebService.GetCheckupQuestionnaireResult(accessToken, requestVO);

                    LogService.Instance.WriteLog("Zalraren API Response : Success" + Environment.NewLine + jsonObject.ToString());
                    ResponseGetCheckupQuestionnaireResult response = JsonConvert.DeserializeObject<ResponseGetCheckupQuestionnaireResult>(jsonObject.ToString());
                    _commonQuestionnaireResultData = response.commonQuestionnaireResult;
                    _commonCheckupResultData = response.commonCheckupResult;
                    _lifeStyleCheckupResultData = response.lifeStyleCheckupResult;
                    _cancerQuestionnaireResultData = response.cancerQuestionnaireResult;
                    _cancerCheckupResultData = response.cancerCheckupResult;
                    _result = true;

                    // Each map is serialized to a string, so the client receives the five result
                    // sets as JSON text to parse again, not as nested objects; a null map becomes
                    // the string "null".
                    jsonObject = JObject.FromObject(new
                    {
                        result = _result,
                        receptionId = requestVO.receptionId,
                        commonQuestionnaireResultData = JsonConvert.SerializeObject(_commonQuestionnaireResultData),
                        commonCheckupResultData = JsonConvert.SerializeObject(_commonCheckupResultData),
                        lifeStyleCheckupResultData = JsonConvert.SerializeObject(_lifeStyleCheckupResultData),
                        cancerQuestionnaireResultData = JsonConvert.SerializeObject(_cancerQuestionnaireResultData),
                        cancerCheckupResultData = JsonConvert.SerializeObject(_cancerCheckupResultData)
                    });
                }
                catch (Exception ex)
                {
                    _result = false;
                    ZalrarenApiErrorResponse errorResponse;
                    try
                    {
                        // When the exception message is not a Zalraren error document, or the
                        // document has no error member, the fallback below wraps the raw message
                        // instead.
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
                    // The error reply keeps every success key, using "{}" for each result set, so
                    // a client can read the same fields whichever path ran; the id comes from
                    // _request because requestVO may not exist yet.
                    jsonObject = JObject.FromObject(new
                    {
                        result = _result,
                        receptionId = _request.receptionId,
                        commonQuestionnaireResultData = "{}",
                        commonCheckupResultData = "{}",
                        lifeStyleCheckupResultData = "{}",
                        cancerQuestionnaireResultData = "{}",
                        cancerCheckupResultData = "{}",
                        error = JObject.FromObject(errorResponse.error)
                    });
                }

                LogService.Instance.WriteLog("Response Data : " + Environment.NewLine + jsonObject.ToString());
                try
                {
                    byte[] buffer;
                    // Encoded with the platform default code page before sending, matching the
                    // other checkup works.
                    buffer = Encoding.Default.GetBytes(jsonObject.ToString());
                    _asycObj.WorkingSocket.Send(buffer);
                    LogService.Instance.WriteLog("Send Response Data to Client : Success");
                    // True means only that the reply was sent; an API failure that produced an
                    // error reply still returns true.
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

        private GetCheckupQuestionnaireResultRequest ParseReuqestJson(string requestJson)
        {
            // Returns whatever the deserializer produces, including null for a request body that
            // is null-literal JSON.
            GetCheckupQuestionnaireResultRequest request = JsonConvert.DeserializeObject<GetCheckupQuestionnaireResultRequest>(requestJson);
            return request;
        }

        #endregion
    }
}
