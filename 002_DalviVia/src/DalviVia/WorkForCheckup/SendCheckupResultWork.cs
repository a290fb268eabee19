/*
 * Handles one SendCheckupResult command received over a socket. The constructor deserializes the
 * request JSON, and Work checks the stored checkup record, moves three local result files into the
 * temp folder under names built from the reception id, and delivers the results. The full result
 * is uploaded as a document only when the reservation has a user id, and the de-identified data is
 * sent only while its stored timestamp is empty. The email step always runs, and its failure is
 * rethrown and ends the run with an error reply. Successful steps stamp times on the
 * ZalrarenCheckup record and save it through ZalrarenCheckupService. Work then writes a JSON reply
 * to the client socket, and its finally block deletes the original and temporary files.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Zalraren.EMR.DataService;
using YsrAuthDataLoader;
using DalviVia.Model;
using DalviVia.Model.Checkup;
using DalviVia.Utils;
using DalviVia.Service;
using DalviVia.Service.Model;
using DalviVia.WebService;
using DalviVia.Consts;

namespace DalviVia.WorkForCheckup
{
    /// <summary>
    /// Meant for a single run: the request is parsed once in the constructor and the file-name
    /// fields are filled during Work, which DeleteCheckupResultFiles then reads.
    /// </summary>
    internal class SendCheckupResultWork
    {
        /// <summary>
        /// Carries the client socket that the JSON reply is written to at the end of Work.
        /// </summary>
        private AsyncObject _asyncObj;
        private string _command;
        private SendCheckupResultRequest _request;
        /// <summary>
        /// Becomes true only after every step through the final record update has succeeded, and is
        /// copied into the reply's result field.
        /// </summary>
        private bool _result;
        private readonly ZalrarenReservationWork _zalrarenReservationWork;
        private readonly ZalrarenCheckupService _zalrarenCheckupService;

        /// <summary>
        /// 개인정보가 제거되지 않은 원본 파일
        /// </summary>
        private string _newCheckupResultFilename = string.Empty;
        /// <summary>
        /// Temp copy of the identified result data file, read to build the upload data when the
        /// reservation has a user id.
        /// </summary>
        private string _newCheckupResultDataFilename = string.Empty;
        /// <summary>
        /// JSON file written for the document upload; it stays empty when no upload is attempted,
        /// and deleting the empty name fails quietly inside DeleteFile.
        /// </summary>
        private string _newCheckupResultDataFilenameForZalraren = string.Empty;

        /// <summary>
        /// 개인정보가 제거된 파일 
        /// </summary>
        private string _newCheckupResultUnidentifiableDataFilename = string.Empty;


        /// <summary>
        /// Parsing happens here, so malformed request JSON throws from the constructor before Work
        /// runs.
        /// </summary>
        public SendCheckupResultWork(AsyncObject asyncObj, string requestJson)
        {
            _asyncObj = asyncObj;
            _command = "SendCheckupResult";
            _result = false;
            _zalrarenReservationWork = new ZalrarenReservationWork();
            _zalrarenCheckupService = new ZalrarenCheckupService();
            _request = ParseRequestJson(requestJson);
        }

        private SendCheckupResultRequest ParseRequestJson(string requestJson)
        {
            return JsonConvert.DeserializeObject<SendCheckupResultRequest>(requestJson);
        }

        /// <summary>
        /// The return value says whether the reply reached the client, not whether the results were
        /// delivered. For example, an email failure produces the reply {result:false, error:{...}},
        /// yet Work still returns true if the socket send works.
        /// </summary>
        public bool Work()
        {
            LogService.Instance.WriteLog("Begin " + GetType().FullName + "." + MethodBase.GetCurrentMethod().Name);
            LogService.Instance.WriteLog("ReceptionId : " + _request.receptionId);

            // This call runs before the outer try, so an exception from it leaves Work without
            // entering the finally block that deletes files.
            ZalrarenCheckup zalrarenCheckup = _zalrarenCheckupService.GetZalrarenCheckup(_request.receptionId);

            try
            {
                JObject response, responseData;
                var zalrarenCheckupWebService = new ZalrarenCheckupWebService();

                try
                {
                    #region Check available
                    // Both guards throw, so an unsent or incomplete questionnaire ends in the
                    // catch below with the Korean message as error.message, and the finally block
                    // still deletes the caller's files.
                    if (!zalrarenCheckup.isSent)
                    {
                        LogService.Instance.WriteLog("Checkup Questionnaire was not sent.");

                        throw new FileNotFoundException("모바일 건강검진 문진표를 발송하지 않았습니다.");
                    }

                    if (!zalrarenCheckup.isCompleted)
                    {
                        LogService.Instance.WriteLog("Checkup Questionnaire has not been completed.");

                        throw new FileNotFoundException("모바일 건강검진 문진표가 작성완료되지 않았습니다.");
                    }

                    // A previous send is only logged; processing continues, so the results can be
                    // sent again.
                    if (zalrarenCheckup.isResultSent)
                    {
                        LogService.Instance.WriteLog("Checkup Result has already been sent.");
                    }

                    // Cleared only in memory here; the flag is saved with the later
                    // UpdateSendResult calls and set to true only after the email succeeds.
                    zalrarenCheckup.isResultSent = false;

                    if (!IsValidEmail(_request.email))
                    {
                        LogService.Instance.WriteLog("Email is not valid. - email : " + _request.email);

                        throw new Exception("이메일 주소가 유효하지 않습니다.");
                    }
                    #endregion

                    #region Update Zalraren UserEmail
                    if (string.Compare(_request.email, zalrarenCheckup.email, true) != 0)
                    {
                        LogService.Instance.WriteLog("Request To Zalraren : Update User Email");
                        var requestUpateCheckupUserEmailVo = new RequestUpateCheckupUserEmailVO(_request.receptionId, _request.email);
                        string accessToken = YsrAuthDataLoader.YsrAuthDataLoader.LoadAccessToken();
                        try
                        {
                            response = zalrarenCheckupWebService.UpdateCheckupUserEmail(accessToken, requestUpateCheckupUserEmailVo);

                            LogService.Instance.WriteLog("Zalraren API Response : Success" + Environment.NewLine + response);
                        }
                        catch (Exception ex)
                        {
                            LogService.Instance.WriteLog("Zalraren API Response : Error" + Environment.NewLine + ex.Message);

                            throw;
                        }
                    }
                    #endregion

                    #region Sync ZalrarenId
                    // A failed sync is only logged and does not stop the sending.
                    if (_zalrarenReservationWork.SyncZalrarenId(_request.receptionId))
                    {
                        LogService.Instance.WriteLog("ReceptionId Sync : Success");
                    }
                    else
                    {
                        LogService.Instance.WriteLog("ReceptionId Sync : Fail");
                    }
                    #endregion

                    String tempPath = PathUtil.GetAlromexTempPath();

                    #region Setup new local file name
                    // Target names keep the source extension but use the reception id as the base
                    // name, so reception 123 with source r.pdf gives <temp>\123.pdf. An existing
                    // target is deleted first because File.Move throws when the destination
                    // exists.
                    _newCheckupResultFilename = Path.Combine(tempPath, _request.receptionId + Path.GetExtension(_request.checkupResultFilePath));
                    if (File.Exists(_newCheckupResultFilename))
                    {
                        File.Delete(_newCheckupResultFilename);
                    }

                    LogService.Instance.WriteLog("New Checkup Result File : " + _newCheckupResultFilename);

                    _newCheckupResultDataFilename = Path.Combine(tempPath, _request.receptionId + Path.GetExtension(_request.checkupResultDataFilePath));
                    if (File.Exists(_newCheckupResultDataFilename))
                    {
                        File.Delete(_newCheckupResultDataFilename);
                    }

                    LogService.Instance.WriteLog("New Checkup Result Data File : " + _newCheckupResultDataFilename);

                    // The _unidentifiable suffix keeps this name apart from the data file when
                    // both share an extension, e.g. 123.json and 123_unidentifiable.json.
                    _newCheckupResultUnidentifiableDataFilename = Path.Combine(tempPath, _request.receptionId + "_unidentifiable" + Path.GetExtension(_request.checkupResultUnidentifiableDataFilePath));
                    if (File.Exists(_newCheckupResultUnidentifiableDataFilename))
                    {
                        File.Delete(_newCheckupResultUnidentifiableDataFilename);
                    }

                    LogService.Instance.WriteLog("New Checkup Result Unidentifiable Data File : " + _newCheckupResultUnidentifiableDataFilename);
                    #endregion

                    #region Move local file
                    //건강검진 결과통보서
                    if (!File.Exists(_request.checkupResultFilePath))
                    {
                        throw new FileNotFoundException("건강검진 결과통보서 파일이 없습니다. - " + _request.checkupResultFilePath);
                    }

                    // Files are moved, not copied, so the caller's paths are gone afterwards. If a
                    // later source is missing, the throw comes after the earlier moves, and the
                    // finally cleanup deletes the files already moved.
                    File.Move(_request.checkupResultFilePath, _newCheckupResultFilename);

                    LogService.Instance.WriteLog("Move File " + _request.checkupResultFilePath + " to " + _newCheckupResultFilename);

                    //건강검진 결과 데이터
                    if (!File.Exists(_request.checkupResultDataFilePath))
                    {
                        throw new FileNotFoundException("건강검진 결과 데이터 파일이 없습니다. - " + _request.checkupResultDataFilePath);
                    }

                    File.Move(_request.checkupResultDataFilePath, _newCheckupResultDataFilename);

                    LogService.Instance.WriteLog("Move File " + _request.checkupResultDataFilePath + " to " + _newCheckupResultDataFilename);

                    //개인식별정보가 없는 건강검진 결과 데이터
                    if (!File.Exists(_request.checkupResultUnidentifiableDataFilePath))
                    {
                        throw new FileNotFoundException("개인정보 비식별화 건강검진 결과 데이터 파일이 없습니다. - " + _request.checkupResultUnidentifiableDataFilePath);
                    }
                    File.Move(_request.checkupResultUnidentifiableDataFilePath, _newCheckupResultUnidentifiableDataFilename);

                    LogService.Instance.WriteLog("Move File " + _request.checkupResultUnidentifiableDataFilePath + " to " + _newCheckupResultUnidentifiableDataFilename);
                    #endregion

                    #region Send Process
                    // A non-empty userId on the reservation decides whether the full result is
                    // uploaded as a document; without one, only the de-identified data and the
                    // email are sent.
                    if (!string.IsNullOrEmpty(_zalrarenReservationWork.GetReservation(_request.receptionId).userId))
                    {
                        zalrarenCheckup.formOfResultNotification = EnumCheckupReusltNotifiationType.EmailAndZalraren;
                        // The notification type is saved before the upload is tried, and a failed
                        // save only skips the log line.
                        if (_zalrarenCheckupService.UpdateformOfResultNotification(zalrarenCheckup))
                        {
                            LogService.Instance.WriteLog(string.Format("Update ZalrarenCheckup Property.{0} = {1}", "formOfResultNotification", EnumCheckupReusltNotifiationType.EmailAndZalraren));
                        }

                        #region Send Result To Zalraren
                        AlromexCheckupResultData alromexCheckupResultData;
                        try
                        {
                            // Read as UTF-8. A parse failure is rethrown as a wrapped Exception
                            // outside the upload try below, so it aborts the whole run instead of
                            // being swallowed like an upload failure.
                            using (StreamReader sr = new StreamReader(_newCheckupResultDataFilename, System.Text.Encoding.UTF8))
                            {
                                string strJson = sr.ReadToEnd();
                                alromexCheckupResultData = JsonConvert.DeserializeObject<AlromexCheckupResultData>(strJson);
                            }
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("건강검진 결과 데이터 변환 실패. - " + _newCheckupResultDataFilename + Environment.NewLine + ex.Message);
                        }

                        ZalrarenCheckupResultData ddCheckupResultData = new ZalrarenCheckupResultData();
                        // Each of the five sections is copied into a new Dictionary, and a missing
                        // section stays null rather than becoming an empty dictionary.
                        ddCheckupResultData.commonQuestionnaireResult = alromexCheckupResultData.commonQuestionnaireResult != null ? new Dictionary<string, string>(alromexCheckupResultData.commonQuestionnaireResult) : null;
                        ddCheckupResultData.commonCheckupResult = alromexCheckupResultData.commonCheckupResult != null ? new Dictionary<string, string>(alromexCheckupResultData.commonCheckupResult) : null;
                        ddCheckupResultData.lifeStyleCheckupResult = alromexCheckupResultData.lifeStyleCheckupResult != null ? new Dictionary<string, string>(alromexCheckupResultData.lifeStyleCheckupResult) : null;
                        ddCheckupResultData.cancerQuestionnaireResult = alromexCheckupResultData.cancerQuestionnaireResult != null ? new Dictionary<string, string>(alromexCheckupResultData.cancerQuestionnaireResult) : null;
                        ddCheckupResultData.cancerCheckupResult = alromexCheckupResultData.cancerCheckupResult != null ? new Dictionary<string, string>(alromexCheckupResultData.cancerCheckupResult) : null;

                        // Written as UTF-8 with append set to false, so a file left over from an
                        // earlier run for the same reception id is overwritten.
                        _newCheckupResultDataFilenameForZalraren = Path.Combine(PathUtil.GetAlromexTempPath(), _request.receptionId + "_ForZalraren.json");
                        using (StreamWriter sw = new StreamWriter(_newCheckupResultDataFilenameForZalraren, false, Encoding.UTF8))
                        {
                            sw.Write(JsonConvert.SerializeObject(ddCheckupResultData));
                        }
                        
                        try
                        {
                            var zalrarenDataServiceApiManager = new ZalrarenDataServiceApiManager(ApiUrl.ServerType);
                            zalrarenDataServiceApiManager.Init(YsrAuthDataLoader.YsrAuthDataLoader.LoadAccessToken(), _request.receptionId);
                            // sentResultToZalrarenAt is stamped and saved only after the upload
                            // has returned a document id.
                            string zalrarenDocumentId = zalrarenDataServiceApiManager.NationalMedicalExamResultUpload(_newCheckupResultFilename, _newCheckupResultDataFilenameForZalraren, true);
                            zalrarenCheckup.sentResultToZalrarenAt = DateTime.Now;
                            _zalrarenCheckupService.UpdateSendResult(zalrarenCheckup);

                            LogService.Instance.WriteLog("Send Checkup Result to Zalraren : Success - zalrarenDocumentId : " + zalrarenDocumentId);
                        }
                        catch (Exception ex)
                        {
                            LogService.Instance.WriteLog("Send Checkup Result to Zalraren : Fail" + Environment.NewLine + ex.Message);

                            //Zalraren에 문서 업로드하는 과정에서 실패하면 일단 Zalraren에 문서를 업로드하지 못한것으로 표시하고
                            //다음 과정으로 넘어갈 수 있도록 예외를 잡아준다.
                        }
                        #endregion
                    }

                    #region Send Result Unidentifiable Data To Zalraren
                    ZalrarenCheckupResultUnidentifiableData ddCheckupResultUnidentifiableData = new ZalrarenCheckupResultUnidentifiableData();
                    
                    // Once a send has succeeded and its time has been saved, later runs skip this
                    // step even when the full result is sent again.
                    if (!zalrarenCheckup.sentUnidentifiableResultToZalrarenAt.HasValue)
                    {
                        try
                        {
                            using (StreamReader sr = new StreamReader(_newCheckupResultUnidentifiableDataFilename))
                            {
                                string strJson = sr.ReadToEnd();
                                AlromexCheckupResultData alromexDdCheckupResultUnidentifiableData = JsonConvert.DeserializeObject<AlromexCheckupResultData>(strJson);
                                ddCheckupResultUnidentifiableData.commonQuestionnaireResult = alromexDdCheckupResultUnidentifiableData.commonQuestionnaireResult != null ? new Dictionary<string, string>(alromexDdCheckupResultUnidentifiableData.commonQuestionnaireResult) : null;
                                ddCheckupResultUnidentifiableData.commonCheckupResult = alromexDdCheckupResultUnidentifiableData.commonCheckupResult != null ? new Dictionary<string, string>(alromexDdCheckupResultUnidentifiableData.commonCheckupResult) : null;
                                ddCheckupResultUnidentifiableData.lifeStyleCheckupResult = alromexDdCheckupResultUnidentifiableData.lifeStyleCheckupResult != null ? new Dictionary<string, string>(alromexDdCheckupResultUnidentifiableData.lifeStyleCheckupResult) : null;
                                ddCheckupResultUnidentifiableData.cancerQuestionnaireResult = alromexDdCheckupResultUnidentifiableData.cancerQuestionnaireResult != null ? new Dictionary<string, string>(alromexDdCheckupResultUnidentifiableData.cancerQuestionnaireResult) : null;
                                ddCheckupResultUnidentifiableData.cancerCheckupResult = alromexDdCheckupResultUnidentifiableData.cancerCheckupResult != null ? new Dictionary<string, string>(alromexDdCheckupResultUnidentifiableData.cancerCheckupResult) : null;
                            }
                            
                            // A missing age is sent as -1, the gender text is upper-cased, and
                            // checkupYear is sent as text.
                            ddCheckupResultUnidentifiableData.age = _request.age ?? -1;
                            ddCheckupResultUnidentifiableData.gender = (_request.gender).ToString().ToUpper();
                            ddCheckupResultUnidentifiableData.checkupYear = (_request.checkupYear).ToString();
                            response = zalrarenCheckupWebService.SendCheckupResultUnidentifiableData(YsrAuthDataLoader.YsrAuthDataLoader.LoadAccessToken(), ddCheckupResultUnidentifiableData);
                            zalrarenCheckup.sentUnidentifiableResultToZalrarenAt = DateTime.Now;
                            _zalrarenCheckupService.UpdateSendResult(zalrarenCheckup);

                            LogService.Instance.WriteLog("Send Checkup Result Unidentifiable Data to Zalraren : Success" + Environment.NewLine + response);
                        }
                        catch (Exception ex)
                        {
                            LogService.Instance.WriteLog("Send Checkup Result Unidentifiable Data to Zalraren : Fail" + Environment.NewLine + ex.Message);
                            
                            //Zalraren에 문서 업로드하는 과정에서 실패하면 일단 Zalraren에 문서를 업로드하지 못한것으로 표시하고
                            //다음 과정으로 넘어갈 수 있도록 예외를 잡아준다.
                        }
                    }
                    else
                    {
                        LogService.Instance.WriteLog("Checkup Result Unidentifiable Data has already been sent to Zalraren.");
                    }
                    #endregion

                    #endregion

                    #region Send Result To Email

                    try
                    {
                        // The email receives the moved result file path. Unlike the uploads, a
                        // failure here is rethrown, so the client gets an error reply while any
                        // upload timestamps already saved stay set.
                        var requestSendCheckupResultByEmailVo = new RequestSendCheckupResultByEmailVO(_request.receptionId, _newCheckupResultFilename);
                        response = zalrarenCheckupWebService.SendCheckupResultByEmail(YsrAuthDataLoader.YsrAuthDataLoader.LoadAccessToken(), requestSendCheckupResultByEmailVo);
                        zalrarenCheckup.sentResultByEmailAt = DateTime.Now;
                        _zalrarenCheckupService.UpdateSendResult(zalrarenCheckup);

                        LogService.Instance.WriteLog("Send Checkup Result by email : Success" + Environment.NewLine + response);
                    }
                    catch (Exception ex)
                    {
                        LogService.Instance.WriteLog("Send Checkup Result by email : Fail" + Environment.NewLine + ex.Message);

                        throw;
                    }
                    #endregion

                    // Reached only after the email succeeds; sentResultAt and isResultSent = true
                    // are saved together in one update.
                    zalrarenCheckup.sentResultAt = DateTime.Now;
                    zalrarenCheckup.isResultSent = true;
                    _zalrarenCheckupService.UpdateSendResult(zalrarenCheckup);

                    _result = true;
                    responseData = JObject.FromObject(new
                    {
                        result = _result,
                        receptionId = _request.receptionId
                    });
                }
                catch (Exception ex)
                {
                    _result = false;

                    ZalrarenApiErrorResponse zalrarenApiErrorResponse;
                    try
                    {
                        // An exception whose Message is a JSON error body, like those the payment
                        // and receipt services above throw, is parsed so its error object is
                        // passed through. Any other message, or JSON without error, lands in the
                        // catch and is wrapped: a message "bad email" fails to parse and becomes
                        // error.message = "bad email".
                        zalrarenApiErrorResponse = JsonConvert.DeserializeObject<ZalrarenApiErrorResponse>(ex.Message);
                        if (zalrarenApiErrorResponse == null || zalrarenApiErrorResponse.error == null)
                            throw new InvalidOperationException();
                    }
                    catch
                    {
                        zalrarenApiErrorResponse = new ZalrarenApiErrorResponse();
                        zalrarenApiErrorResponse.error = new ZalrarenApiErrorResponseBody();
                        zalrarenApiErrorResponse.error.message = ex.Message;
                    }
                    
                    responseData = JObject.FromObject(new
                    {
                        result = _result,
                        error = JObject.FromObject(zalrarenApiErrorResponse.error)
                    });
                    
                    // Saved so the stored flag shows the failure, while timestamps of steps that
                    // did succeed are kept.
                    zalrarenCheckup.isResultSent = false;
                    _zalrarenCheckupService.UpdateSendResult(zalrarenCheckup);
                }

                LogService.Instance.WriteLog("Response Data : " + Environment.NewLine + responseData);

                try
                {
                    // Encoded with Encoding.Default rather than the UTF-8 used for the files, so
                    // the client must decode with the same encoding; no length prefix or delimiter
                    // is added.
                    byte[] bytes = Encoding.Default.GetBytes(responseData.ToString());

                    _asyncObj.WorkingSocket.Send(bytes);

                    LogService.Instance.WriteLog("Send Response Data to Client : Success");

                    // True here means only that the socket send completed.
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
                // Runs after success, failure and socket errors alike, once the reply has been
                // attempted.
                DeleteCheckupResultFiles();
                LogService.Instance.WriteLog("End " + GetType().FullName + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Deletes the caller's original paths, which are normally already gone after the moves,
        /// and every temp file; names never assigned are still string.Empty, and their deletes fail
        /// quietly in DeleteFile.
        /// </summary>
        private void DeleteCheckupResultFiles()
        {
            LogService.Instance.WriteLog("Begin " + GetType().FullName + "." + MethodBase.GetCurrentMethod().Name);
            try
            {
                DeleteFile(_request.checkupResultFilePath);
                DeleteFile(_request.checkupResultDataFilePath);
                DeleteFile(_request.checkupResultUnidentifiableDataFilePath);
                DeleteFile(_newCheckupResultFilename);
                DeleteFile(_newCheckupResultDataFilename);
                DeleteFile(_newCheckupResultDataFilenameForZalraren);
                DeleteFile(_newCheckupResultUnidentifiableDataFilename);
            }
            finally
            {
                LogService.Instance.WriteLog("End " + GetType().FullName + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Swallows every exception, such as ArgumentException for an empty name or IOException for
        /// a locked file, so cleanup goes on with the next file; the log line is written whether or
        /// not the delete worked.
        /// </summary>
        private void DeleteFile(string filename)
        {
            try
            {
                File.Delete(filename);
            }
            catch
            {
            }
            finally
            {
                LogService.Instance.WriteLog("Delete File " + filename);
            }
        }

        /// <summary>
        /// Null, empty and whitespace-only input return false before the regex runs.
        /// </summary>
        private bool IsValidEmail(string email)
        {
            if (string.IsNullOrEmpty(email))
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(email))
            {
                return false;
            }

            if (!Regex.IsMatch(email, @"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$"))
            {
                return false;
            }

            return true;
        }
    }
}
