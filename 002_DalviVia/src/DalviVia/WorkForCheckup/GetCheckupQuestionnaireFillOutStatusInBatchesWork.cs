/*
 * Queries questionnaire fill-out status for a batch of reception ids from the Zalraren checkup web
 * service and writes a JSON reply to the client socket. The constructor deserializes the request.
 * Work builds the bulk request VO, loads an access token and calls the service. It turns the
 * returned JObject into a typed response and maps each item into an
 * AlromexCheckupQuestionnaireFillOutStatusElement for the reply's data array. Any exception in
 * that sequence yields a success=false reply with an error body, and the return value reports only
 * whether the reply was sent.
 */
using DalviVia.Model;
using DalviVia.Model.Checkup;
using DalviVia.Service;
using DalviVia.Utils;
using DalviVia.WebService;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using YsrAuthDataLoader;

namespace DalviVia.WorkForCheckup
{
    internal class GetCheckupQuestionnaireFillOutStatusInBatchesWork
    {
        private readonly AsyncObject _asyncObj;
        private readonly string _command;
        private readonly GetCheckupQuestionnaireFillOutStatusInBatchesRequest _request;

        private bool _result;

        public GetCheckupQuestionnaireFillOutStatusInBatchesWork(AsyncObject asyncObj, string requestJson)
        {
            _asyncObj = asyncObj;
            _command = "GetCheckupQuestionnaireFillOutStatusInBatches";

            _result = false;

            // Deserialization runs in the constructor, so invalid JSON throws before Work is
            // reached.
            _request = ParseRequestJson(requestJson);
        }

        public bool Work()
        {
            LogService.Instance.WriteLog("Begin " + GetType().FullName + "." + MethodBase.GetCurrentMethod().Name);

            try
            {
                // Built outside the inner try, so an exception here skips the error reply and
                // leaves Work with only the End log from the finally.
                RequestGetCheckupQuestionnaireFillOutStatusBulkVO reqeustGetCheckupQuestionnaireFinishedStatusBulkVO = new RequestGetCheckupQuestionnaireFillOutStatusBulkVO(_request);

                string accessToken = YsrAuthDataLoader.YsrAuthDataLoader.LoadAccessToken();

                ZalrarenCheckupWebService zalrarenCheckupWebService = new ZalrarenCheckupWebService();

                JObject jObj;
                JObject jObj2;
                AlromexCheckupQuestionnaireFillOutStatusElement[] items;
                try
                {
                    // This log runs inside the inner try, so a null receptionIds throws here and
                    // is returned as an error reply rather than escaping Work.
                    LogService.Instance.WriteLog("ReceptionIds : " + string.Join(", ", _request.receptionIds.ToArray()));
                    jObj = zalrarenCheckupWebService.GetCheckupQuestionnaireFillOutStatusBulk(accessToken, reqeustGetCheckupQuestionnaireFinishedStatusBulkVO);

                    LogService.Instance.WriteLog("Zalraren API Response : Success" + Environment.NewLine + jObj.ToString());

                    // The JObject is serialized back to text and deserialized into the typed
                    // response so the items can be read as objects.
                    ResponseGetCheckupQuestionnaireFillOutStatusBulk responseGetCheckupQuestionnaireFinishedBulkVO = JsonConvert.DeserializeObject<ResponseGetCheckupQuestionnaireFillOutStatusBulk>(jObj.ToString());

                    // One output element per returned item, in the same order; an empty items list
                    // gives success=true with an empty data array, while a null list throws into
                    // the catch.
                    items = responseGetCheckupQuestionnaireFinishedBulkVO.items.Select(s => new AlromexCheckupQuestionnaireFillOutStatusElement(s)).ToArray();
                    _result = true;

                    jObj2 = JObject.FromObject(new 
                    { 
                        success = _result, 
                        data = JArray.FromObject(items)
                    });
                }
                catch (Exception ex)
                {
                    _result = false;

                    ZalrarenApiErrorResponse zalrarenApiErrorResponse;
                    try
                    {
                        // The exception message is tried as a JSON error body; a null result or
                        // missing error field is thrown to reach the fallback.
                        zalrarenApiErrorResponse = JsonConvert.DeserializeObject<ZalrarenApiErrorResponse>(ex.Message);
                        if (zalrarenApiErrorResponse == null || zalrarenApiErrorResponse.error == null)
                            throw new InvalidOperationException();
                    }
                    catch 
                    {
                        // Fallback: the raw exception text becomes error.message, so data is never
                        // null in the error reply.
                        zalrarenApiErrorResponse = new ZalrarenApiErrorResponse();
                        zalrarenApiErrorResponse.error = new ZalrarenApiErrorResponseBody();
                        zalrarenApiErrorResponse.error.message = ex.Message;
                    }
                    LogService.Instance.WriteLog("Zalraren API Response : Error" + Environment.NewLine + JsonConvert.SerializeObject(zalrarenApiErrorResponse));

                    jObj2 = JObject.FromObject(new
                    {
                        success = _result,
                        data = JObject.FromObject(zalrarenApiErrorResponse.error)
                    });
                }

                LogService.Instance.WriteLog("Response Data : " + Environment.NewLine + jObj2.ToString());

                try
                {
                    // The reply is encoded with Encoding.Default and sent in a single Send call,
                    // with no framing added.
                    byte[] bytes = Encoding.Default.GetBytes(jObj2.ToString());
                    _asyncObj.WorkingSocket.Send(bytes);

                    LogService.Instance.WriteLog("Send Response Data to Client : Success");
                    return true;
                }
                catch (Exception e)
                {
                    LogService.Instance.WriteLog("Send Response Data to Client : Fail" + Environment.NewLine + e.Message);

                    // A send failure is only logged; whether the service call succeeded is not
                    // returned.
                    return false;
                }
            }
            finally
            {
                // Logs the end of Work on every exit path, including exceptions from token loading
                // or VO construction.
                LogService.Instance.WriteLog("End " + GetType().FullName + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        private GetCheckupQuestionnaireFillOutStatusInBatchesRequest ParseRequestJson(string requestJson)
        {
            return JsonConvert.DeserializeObject<GetCheckupQuestionnaireFillOutStatusInBatchesRequest>(requestJson);
        }
    }
}
