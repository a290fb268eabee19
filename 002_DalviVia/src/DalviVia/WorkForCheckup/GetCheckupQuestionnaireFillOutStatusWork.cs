/*
 * Answers a client's request for the fill-out status of one checkup reception: the reception id
 * parsed in the constructor is passed, with an access token, to ZalrarenCheckupWebService, and the
 * returned JSON is reduced to a flat reply object. Work copies the response into the private
 * fields, builds the reply from them, and writes it as a single JSON buffer to the caller's
 * socket. When the lookup fails, the same socket write carries an error reply instead. The
 * constructor must run first, since it parses the request and fills _receptionId.
 */
using System;
using System.Linq;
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
    class GetCheckupQuestionnaireFillOutStatusWork
    {
        #region 클래스 변수

        /// <summary>
        /// Connection whose WorkingSocket receives the one reply written at the end of Work.
        /// </summary>
        private AsyncObject _asycObj;
        private string _command;
        /// <summary>
        /// Filled by ParseRequestJson during construction; it is sent as the lookup key and echoed
        /// in the success reply.
        /// </summary>
        private string _receptionId;
        private GetCheckupQuestionnaireFillOutStatusRequest _request;

        /// <summary>
        /// These fields hold values copied from the API response so the reply object can be
        /// assembled from them; on failure they keep their constructor defaults and are left out of
        /// the error reply.
        /// </summary>
        private bool _result;
        private bool _isCompleted;
        private string _zipCode;
        private string _baseAddress;
        private string _detailAddress;
        private string _email;
        private bool _smokingHabitQuestionnaireFilledOut;
        private bool _drinkingHabitQuestionnaireFilledOut;
        private bool _exerciseHabitQuestionnaireFilledOut;
        private bool _nutritionHabitQuestionnaireFilledOut;
        private bool _obesityHabitQuestionnaireFilledOut;

        #endregion

        #region 생성자

        public GetCheckupQuestionnaireFillOutStatusWork(AsyncObject asyncObj, string requestJson)
        {
            _asycObj = asyncObj;
            _command = "GetCheckupQuestionnaireFillOutStatus";
            _receptionId = string.Empty;

            _result = false;
            _isCompleted = false;
            _zipCode = string.Empty;
            _baseAddress = string.Empty;
            _detailAddress = string.Empty;
            _email = string.Empty;
            _smokingHabitQuestionnaireFilledOut = false;
            _drinkingHabitQuestionnaireFilledOut = false;
            _exerciseHabitQuestionnaireFilledOut = false;
            _nutritionHabitQuestionnaireFilledOut = false;
            _obesityHabitQuestionnaireFilledOut = false;

            // Parsing runs after the resets because ParseRequestJson writes _receptionId; moving
            // it earlier would let the string.Empty assignment above overwrite the parsed id.
            _request = ParseRequestJson(requestJson);
        }

        #endregion

        #region 메쏘드

        public Boolean Work()
        {
            LogService.Instance.WriteLog("Begin " + this.GetType().FullName + "." + MethodBase.GetCurrentMethod().Name);
            try
            {
                // The token is loaded outside the inner try, so an exception here skips the error
                // reply and leaves Work to the caller, with the End log still written by the
                // finally block.
                string accessToken = YsrAuthDataLoader.YsrAuthDataLoader.LoadAccessToken();
                JObject jsonObject = null;
                ZalrarenCheckupWebService zalrarenCheckupWebService = new ZalrarenCheckupWebService();
                try
                {
                    LogService.Instance.WriteLog("ReceptionId : " + _receptionId);
                    jsonObject = zalrarenCheckupWebService.GetCheckupQuestionnaireFillOutStatus(accessToken, _receptionId);
                         
                    LogService.Instance.WriteLog("Zalraren API Response : Success" + Environment.NewLine + jsonObject.ToString());
                    ResponseGetCheckupQuestionnaireFillOutStatusBulkElement response = JsonConvert.DeserializeObject<ResponseGetCheckupQuestionnaireFillOutStatusBulkElement>(jsonObject.ToString());
                    _isCompleted = response.isCompleted;
                    // The null-conditional reads give null address parts instead of throwing when
                    // the response has no address object.
                    _zipCode = response.address?.zipCode;
                    _baseAddress = response.address?.baseAddress;
                    _detailAddress = response.address?.detailAddress;
                    _email = response.email;
                     
                    bool isSelectedLifeStyleCheckup = response.QuestiionnaireTypes.Contains("생활습관"); //생활습관 체크업을 요청받았는지 여부
                    // Each habit flag is true only when the lifestyle type was chosen and its own
                    // sub-type label is listed; for example, listing only the drinking and
                    // exercise labels sets those two flags and leaves the other three false, while
                    // a missing lifestyle type leaves all five false whatever sub-types are
                    // present.
                    _smokingHabitQuestionnaireFilledOut = (isSelectedLifeStyleCheckup) ? response.lifeStyleQuestionnaireSubTypes.Contains("생활-흡연") : false;
                    _drinkingHabitQuestionnaireFilledOut = (isSelectedLifeStyleCheckup) ? response.lifeStyleQuestionnaireSubTypes.Contains("생활-음주") : false;
                    _exerciseHabitQuestionnaireFilledOut = (isSelectedLifeStyleCheckup) ? response.lifeStyleQuestionnaireSubTypes.Contains("생활-운동") : false;
                    _nutritionHabitQuestionnaireFilledOut = (isSelectedLifeStyleCheckup) ? response.lifeStyleQuestionnaireSubTypes.Contains("생활-영양") : false;
                    _obesityHabitQuestionnaireFilledOut = (isSelectedLifeStyleCheckup) ? response.lifeStyleQuestionnaireSubTypes.Contains("생활-비만") : false;
                    _result = true;

                    // jsonObject is reused for the reply so that the single send step below serves
                    // both the success and the error path.
                    jsonObject = JObject.FromObject(new
                    {
                        result = _result,
                        receptionId = _receptionId,
                        isCompleted = _isCompleted,
                        zipCode = _zipCode,
                        baseAddress = _baseAddress,
                        detailAddress = _detailAddress,
                        email = _email,
                        smokingHabitQuestionnaireFilledOut = _smokingHabitQuestionnaireFilledOut,
                        drinkingHabitQuestionnaireFilledOut = _drinkingHabitQuestionnaireFilledOut,
                        exerciseHabitQuestionnaireFilledOut = _exerciseHabitQuestionnaireFilledOut,
                        nutritionHabitQuestionnaireFilledOut = _nutritionHabitQuestionnaireFilledOut,
                        obesityHabitQuestionnaireFilledOut = _obesityHabitQuestionnaireFilledOut
                    });
                }
                catch (Exception ex)
                {
                    _result = false;

                    ZalrarenApiErrorResponse errorResponse;
                    try
                    {
                        // The service may throw with a JSON error body as the exception message;
                        // when parsing that yields null or no error member, the throw moves
                        // control into the fallback below.
                        errorResponse = JsonConvert.DeserializeObject<ZalrarenApiErrorResponse>(ex.Message);
                        if (errorResponse == null || errorResponse.error == null)
                            throw new InvalidOperationException();
                    }
                    catch
                    {
                        // The fallback wraps the raw exception message, so the reply always has an
                        // error object with at least a message.
                        errorResponse = new ZalrarenApiErrorResponse();
                        errorResponse.error = new ZalrarenApiErrorResponseBody();
                        errorResponse.error.message = ex.Message;
                    }

                    LogService.Instance.WriteLog("Zalraren API Response : Error" + Environment.NewLine + JsonConvert.SerializeObject(errorResponse));
                    // The error reply holds only the result flag and the error body; unlike the
                    // success reply, it carries no receptionId or status fields.
                    jsonObject = JObject.FromObject(new
                    {
                        result = _result,
                        error = JObject.FromObject(errorResponse.error)
                    });
                }

                LogService.Instance.WriteLog("Response Data : " + Environment.NewLine + jsonObject.ToString());
                try
                {
                    byte[] buffer;
                    // Encoding.Default uses the platform's default code page, so non-ASCII text
                    // such as addresses is encoded in whatever that code page is.
                    buffer = Encoding.Default.GetBytes(jsonObject.ToString());
                    _asycObj.WorkingSocket.Send(buffer);
                    LogService.Instance.WriteLog("Send Response Data to Client : Success");
                    // The return value reports whether the reply reached the socket, not whether
                    // the lookup worked: an error reply that is sent still returns true.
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

        private GetCheckupQuestionnaireFillOutStatusRequest ParseRequestJson(string requestJson)
        {
            // If requestJson has no receptionId, _receptionId becomes null rather than keeping its
            // empty default.
            GetCheckupQuestionnaireFillOutStatusRequest request = JsonConvert.DeserializeObject<GetCheckupQuestionnaireFillOutStatusRequest>(requestJson);
            _receptionId = request.receptionId;

            return request;
        }

        #endregion
    }
}
