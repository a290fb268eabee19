/*
 * Creates a checkup reservation through the Zalraren checkup web service and writes a JSON reply
 * to the client socket held in the AsyncObject. The constructor deserializes the client's request
 * JSON, so a malformed request fails before Work runs. Work builds the request VO, loads an access
 * token, calls the service and reads the created reception's "_id". If an id comes back, it
 * fetches that reservation through ZalrarenReservationWork to add user and family member ids. Any
 * exception in these steps becomes a success=false reply with an error body, and Work's return
 * value reports only whether the reply was sent.
 */
using DalviVia.Model.Checkup;
using DalviVia.Model.ZalrarenReservation;
using DalviVia.Model;
using DalviVia.Service;
using DalviVia.Utils;
using DalviVia.WebService;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Reflection;
using System.Text;
using YsrAuthDataLoader;

namespace DalviVia.WorkForCheckup
{
    internal class CreateZalrarenCheckupReservationWork
    {
        private AsyncObject _asycObj;
        private string _command;
        private CreateZalrarenCheckupReservationRequest request;

        /// <summary>
        /// True only when the service returned a non-empty reception id and no later step in the
        /// same try threw.
        /// </summary>
        private bool _result;

        private string _createdZalrarenReceiptionId;
        private string _zalrarenUserId;
        private string _zalrarenFamilyMemberId;

        private ZalrarenReservationWork _zalrarenReservationWork;

        public CreateZalrarenCheckupReservationWork(AsyncObject asyncObj, string requestJson)
        {
            _asycObj = asyncObj;
            _command = "CreateZalrarenCheckupReservation";

            _result = false;
            _createdZalrarenReceiptionId = string.Empty;
            _zalrarenUserId = string.Empty;
            _zalrarenFamilyMemberId = string.Empty;

            _zalrarenReservationWork = new ZalrarenReservationWork();

            // Deserialization happens here, so invalid JSON throws out of the constructor rather
            // than being turned into an error reply by Work.
            request = ParseRequestJson(requestJson);
        }

        public bool Work()
        {
            LogService.Instance.WriteLog("Begin " + GetType().FullName + "." + MethodBase.GetCurrentMethod().Name);

            try
            {
                RequestCreateZalrarenCheckupResrvationVO reqeustCreateZalrarenCheckupReservationVO = new RequestCreateZalrarenCheckupResrvationVO(request);

                string accessToken = YsrAuthDataLoader.YsrAuthDataLoader.LoadAccessToken();

                ZalrarenCheckupWebService zalrarenCheckupWebService = new ZalrarenCheckupWebService();

                JObject jObj;
                JObject jObj2;
                try
                {
                    jObj = zalrarenCheckupWebService.CreateZalrarenCheckupReservation(accessToken, reqeustCreateZalrarenCheckupReservationVO);

                    LogService.Instance.WriteLog("Zalraren API Response : Success" + Environment.NewLine + jObj.ToString());

                    // If "_id" is absent, the id stays empty, _result becomes false, no lookup is
                    // made, and the reply carries success=false with empty ids.
                    if (jObj.TryGetValue("_id", out JToken _id))
                    {
                        _createdZalrarenReceiptionId = _id.ToString();
                    }

                    LogService.Instance.WriteLog("ReceptionId : " + _createdZalrarenReceiptionId);

                    _result = string.IsNullOrEmpty(_createdZalrarenReceiptionId) == false;

                    if (_result == true)
                    {
                        ZalrarenReservation zalrarenReservation = _zalrarenReservationWork.GetReservationFromServer(_createdZalrarenReceiptionId);
                        // The ids are copied only when the fetched reservation has a userId;
                        // otherwise both are reset to empty strings.
                        if (string.IsNullOrEmpty(zalrarenReservation.userId) == false)
                        {
                            _zalrarenUserId = zalrarenReservation.userId;
                            // An empty family member id is sent as the literal text "null", not as
                            // a JSON null, so clients can tell "no family member" apart from "user
                            // unknown" (empty).
                            _zalrarenFamilyMemberId = string.IsNullOrEmpty(zalrarenReservation.familyMemberId) ? "null" : zalrarenReservation.familyMemberId;
                        }
                        else
                        {
                            _zalrarenUserId = string.Empty;
                            _zalrarenFamilyMemberId = string.Empty;
                        }
                    }

                    // The success reply is {success, _id, userId, familyMemberId}, all strings
                    // except success.
                    jObj2 = JObject.FromObject(new
                    {
                        success = _result,
                        _id = _createdZalrarenReceiptionId,
                        userId = _zalrarenUserId,
                        familyMemberId = _zalrarenFamilyMemberId
                    });
                }
                catch (Exception ex)
                {
                    // This catch also covers GetReservationFromServer, so a reservation that was
                    // created but could not be read back is still reported as success=false.
                    _result = false;

                    ZalrarenApiErrorResponse zalrarenApiErrorResponse;
                    try
                    {
                        // The exception message is tried as a JSON error body; a null result or
                        // missing error field is thrown to fall into the fallback below.
                        zalrarenApiErrorResponse = JsonConvert.DeserializeObject<ZalrarenApiErrorResponse>(ex.Message);
                        if (zalrarenApiErrorResponse == null || zalrarenApiErrorResponse.error == null)
                            throw new InvalidOperationException();
                    }
                    catch
                    {
                        // Fallback: the raw exception text becomes error.message, so the reply
                        // always has a non-null data object.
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
                    // The whole reply is encoded with Encoding.Default and sent in one Send call,
                    // with no length prefix or delimiter added.
                    byte[] bytes = Encoding.Default.GetBytes(jObj2.ToString());
                    _asycObj.WorkingSocket.Send(bytes);

                    LogService.Instance.WriteLog("Send Response Data to Client : Success");
                    return true;
                }
                catch (Exception e)
                {
                    LogService.Instance.WriteLog("Send Response Data to Client : Fail" + Environment.NewLine + e.Message);

                    // A failed send is only logged; the reservation outcome is not returned to the
                    // caller.
                    return false;
                }
            }
            finally
            {
                // Runs on every exit path, including exceptions thrown before the inner try, such
                // as token loading.
                LogService.Instance.WriteLog("End " + GetType().FullName + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        public CreateZalrarenCheckupReservationRequest ParseRequestJson(string requestJson)
        {
            return JsonConvert.DeserializeObject<CreateZalrarenCheckupReservationRequest>(requestJson);
        }
    }
}
