/*
 * Client for a document data service, built on a shared base HTTP client that holds the base URL,
 * token and current content type. The usual flow is to upload a document file with FileUpload to
 * get a file key, then post a typed JSON payload that refers to that key (fee detail, receipt,
 * exam result or prescription) and get back a document ID from the "_id" field. Metadata is
 * created, modified, checked and removed through POST, PATCH, HEAD and DELETE on one metadata URI,
 * and papers are deleted by ID. Every method first resets the content type on the shared client,
 * then sends and blocks on the response with .Result. Most methods treat 200, 201 and 204 as
 * success and turn other statuses into an exception carrying the server's error message.
 */
using Zalraren.EMR.DataService;
using Zalraren.EMR.DataService.Error;
using Zalraren.EMR.DataService.Log;
using Zalraren.EMR.DataService.Model;
using Zalraren.EMR.DataService.Model.Metadata;
using Zalraren.EMR.DataService.Model.PaymentReceipt;
using Zalraren.EMR.DataService.Util;
using Zalraren.Rest;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

namespace Zalraren.Api.DataService
{
    /// <summary>
    /// The token is set once in either constructor and then used for every request this instance
    /// sends; all methods are synchronous.
    /// </summary>
    class ZalrarenDataServiceAPI : ZalrarenHttpClient
    {
        #region 서류 업로드 s3(파일 삭제 기능)
        /// <summary>
        /// 서류파일 업로드
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="isFileDelete"></param>
        /// <returns></returns>
        public string FileUpload(string filePath, bool isFileDelete = false)
        {
            // The path is printed before it is checked, so a null path is printed as an empty
            // value before the exception.
            Console.WriteLine("==== 서류파일 업로드 ====");
            Console.WriteLine("filePath : {0}", filePath);

            //파일경로 체크
            if (String.IsNullOrWhiteSpace(filePath))
            {
                // A null, empty or whitespace-only path all end here, before any file or network
                // access.
                throw new ArgumentNullException(nameof(filePath));
            }
            //파일 검사
            Utils.FileValidationCheck(filePath);
            // The content type is state on the shared base client, so it is set again on each
            // call; without this, a JSON call made earlier on the same instance would leave its
            // type in place for the multipart post.
            this.InitContentType("multipart/form-data");

            //MultipartFormDataContent 선언
            using (MultipartFormDataContent dataPost = new MultipartFormDataContent())
            {
                // The whole file is read into memory before sending, so a file of N bytes is held
                // as N bytes in the stream; a missing file makes ReadAllBytes throw before any
                // request is sent.
                MemoryStream memoryStream = new MemoryStream(File.ReadAllBytes(filePath));
                // The form field name comes from a server constant, and the full local path passed
                // in is sent as the part's file name.
                dataPost.Add(new StreamContent(memoryStream), Zalraren.EMR.DataService.ServerInfo.PAPER_UPLOAD_FIELD, filePath);

                //rst통신시
                HttpResponseMessage response = Post(Zalraren.EMR.DataService.ServerInfo.PAPER_UPLOAD_URI, dataPost);
                HttpStatusCode httpStatus = response.StatusCode;

                // Success means 200, 201 or 204; any other code, including other 2xx codes, goes
                // to the error branch.
                if (httpStatus.Equals(HttpStatusCode.OK) || httpStatus.Equals(HttpStatusCode.Created) || httpStatus.Equals(HttpStatusCode.NoContent))
                {
                    Console.WriteLine("==== 서류파일 업로드 완료 ====");
                    //JsonParsing
                    string json = response.Content.ReadAsStringAsync().Result;
                    Console.WriteLine("==== json start ====");
                    Console.WriteLine(json);
                    Console.WriteLine("==== json end ====");

                    // Only the "key" property of the body is read and other properties are
                    // ignored; a body without "key" gives null here.
                    string fileKey = JsonConvert.DeserializeAnonymousType(json, new { key = "" }).key;
                    Console.WriteLine("fileKey : {0}", fileKey);

                    //null 체크
                    if (String.IsNullOrWhiteSpace(fileKey))
                    {
                        // A blank key counts as failure even after an HTTP success, and because
                        // this check comes before deletion the local file is kept in that case.
                        throw new NullReferenceException("fileKey");
                    }

                    //json 성공시 파일삭제
                    if (isFileDelete)
                    {
                        // Deletion is attempted only when isFileDelete is true and a non-blank key
                        // has been received, so a failed upload never removes the local file.
                        Console.WriteLine("==== 서류파일 삭제 ====");
                        Console.WriteLine("filePath : {0}", filePath);

                        try
                        {
                            // If the file no longer exists, File.Delete returns without throwing.
                            File.Delete(filePath);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("==== 서류파일 삭제 실패 ====");
                            // The delete error goes up to the caller, so the caller gets no file
                            // key even though the upload itself succeeded.
                            throw ex;
                        }
                        finally
                        {
                            Console.WriteLine("==== 서류파일 삭제완료 ====");
                        }
                    }

                    return fileKey;
                }
                else
                {
                    // On failure the body is read as an error object, and its message becomes the
                    // text of a plain Exception.
                    ResponseErrorObject error = JsonConvert.DeserializeObject<ResponseErrorObject>(response.Content.ReadAsStringAsync().Result);
                    throw new Exception(error.Error.Message);
                }
            }
        }
        #endregion

        #region 서류 삭제

        /// <summary>
        /// 문서 삭제
        /// </summary>
        /// <param name="paperId">문서 ID</param>
        /// <returns>""와 ""가 아니면 성공</returns>
        public bool FileRemove(string paperId)
        {
            // Logging happens before validation, matching FileUpload.
            Console.WriteLine("==== 서류파일 삭제 ====");
            Console.WriteLine("서류 ID : {0}", paperId);

            if (String.IsNullOrWhiteSpace(paperId))
            {
                // A null, empty or whitespace-only ID throws before any request is made.
                throw new ArgumentNullException(nameof(paperId));
            }

            // The JSON content type is set even though the DELETE sends no body, which keeps the
            // shared client state the same as for the other JSON calls.
            this.InitContentType(CONTENT_TYPE_JSON);

            // The ID is appended to the path as given; for example "abc" gives "v1/papers/abc".
            // Only the status is used and the response body is never read.
            HttpStatusCode httpStatus = Delete("v1/papers/" + paperId).StatusCode;

            if (httpStatus.Equals(HttpStatusCode.OK) || httpStatus.Equals(HttpStatusCode.Created) || httpStatus.Equals(HttpStatusCode.NoContent))
            {
                 // 200, 201 and 204 all count as deleted.
                 return true;
            }
            else
            {
                // Unlike the upload methods, any other status gives false rather than throwing, so
                // callers must check the return value.
                return false;
            }
        }

        #endregion

        //보험기관용으로 사용하고 자할때.
        //보험기관의 서류DB방식이 다를경우 url을 따로 지정해줄 수 있도록 함수생성
        public ZalrarenDataServiceAPI(string url, string token) : base(url)
        {
            // The base URL is taken exactly as passed, with no environment lookup or global
            // override.
            SetTokenValue(token);            
        }

        //의료기관 통합에이전트에서 사용
        public ZalrarenDataServiceAPI(ServerEnv env, string token) : base(Zalraren.ServerInfo.ServerUrl ?? GetBaseUrl(env))
        {
            // The global server URL wins whenever it is non-null; only when it is null does the
            // environment choose the base URL.
            SetTokenValue(token);
        }

        #region baseURL 얻기
        /// <summary>
        /// Maps an environment value to a base URL for the second constructor.
        /// </summary>
        private static string GetBaseUrl(ServerEnv env)
        {
            // Stays empty for any enum value not listed in the switch.
            string base_url = "";

            switch (env)
            {
                case ServerEnv.Prod:
                // Prod and Stage fall through to the same production URL.
                case ServerEnv.Stage: base_url = Zalraren.EMR.DataService.ServerInfo.PROD_DATA_API_SERVER_URL; break;
                case ServerEnv.Test: base_url = Zalraren.EMR.DataService.ServerInfo.TEST_DATA_API_SERVER_URL; break;
            }

            return base_url;
        }
        #endregion


        #region 서류데이터 업로드

        /// <summary>
        /// 진료비 세부이력서 데이터 저장
        /// </summary>
        /// <param name="fileKey">파일키</param>
        /// <param name="encKey">서류 암호키</param>
        /// <param name="feeDetail">진료비 세부이력서 데이터(Base64_Encode)</param>
        /// <returns>서류 ID</returns>
        public string FeeDetailDataUpload(string fileKey, string encKey, string feeDetail)
        {
            // Each of the three checks throws for null, empty or whitespace-only input before the
            // content type is changed or anything is sent.
            if (string.IsNullOrWhiteSpace(fileKey)) { throw new ArgumentNullException(nameof(fileKey)); }
            if (string.IsNullOrWhiteSpace(encKey)) { throw new ArgumentNullException(nameof(encKey)); }
            if (string.IsNullOrWhiteSpace(feeDetail)) { throw new ArgumentNullException(nameof(feeDetail)); }
            InitContentType(CONTENT_TYPE_JSON);

            // The JSON body has the keys fileKey, encKey and data; feeDetail is sent exactly as
            // passed, with no encoding applied here.
            HttpContent dataPost = new StringContent(JsonConvert.SerializeObject(
                new { fileKey = fileKey, encKey = encKey, data = feeDetail }), Encoding.UTF8, CONTENT_TYPE_JSON);

            HttpResponseMessage response = Post("v1/papers/fee-detail", dataPost);

            HttpStatusCode httpStatus = response.StatusCode;

            if (httpStatus.Equals(HttpStatusCode.OK) || httpStatus.Equals(HttpStatusCode.Created) || httpStatus.Equals(HttpStatusCode.NoContent))
            {
                // The returned document ID is read from the "_id" property of the success body.
                string uploadId = JsonConvert.DeserializeAnonymousType(response.Content.ReadAsStringAsync().Result, new { _id = "" })._id;

                // A null or whitespace ID comes back as "", so callers check for empty rather than
                // null.
                if(string.IsNullOrWhiteSpace(uploadId))
                    return "";
                else
                    return uploadId;
            }
            else
            {
                // Non-success statuses throw with the server's error message.
                ResponseErrorObject error = JsonConvert.DeserializeObject<ResponseErrorObject>(response.Content.ReadAsStringAsync().Result);
                throw new Exception(error.Error.Message);
            }
        }


        /// <summary>
        /// 진료비 추가 세부이력서 데이터 저장
        /// </summary>
        /// <param name="fileKey">파일키</param>
        /// <param name="encKey">서류 암호키</param>
        /// <param name="sort">정렬 순서</param>
        /// <returns>서류 ID</returns>
        public string AdditionalFeeDetailDataUpload(string fileKey, string encKey, double sort)
        {
            if (string.IsNullOrWhiteSpace(fileKey)) { throw new ArgumentNullException(nameof(fileKey)); }
            if (string.IsNullOrWhiteSpace(encKey)) { throw new ArgumentNullException(nameof(encKey)); }
            // Only NaN is rejected here; any other double, negatives included, is sent as the sort
            // value.
            if (double.IsNaN(sort)) { throw new ArgumentNullException(nameof(sort)); }

            InitContentType(CONTENT_TYPE_JSON);

            // Unlike the fee-detail upload, this body has no data field; it carries only the key
            // pair and the sort value.
            HttpContent dataPost = new StringContent(JsonConvert.SerializeObject(
                                            new { fileKey = fileKey, encKey = encKey, sort = sort }),
                                            Encoding.UTF8, CONTENT_TYPE_JSON);

            HttpResponseMessage response = Post("v1/papers/fee-detail/additional", dataPost);

            HttpStatusCode httpStatus = response.StatusCode;

            // The success set and the empty-string handling of "_id" below are the same as in
            // FeeDetailDataUpload.
            if (httpStatus.Equals(HttpStatusCode.OK) || httpStatus.Equals(HttpStatusCode.Created) || httpStatus.Equals(HttpStatusCode.NoContent))
            {
                string uploadId = JsonConvert.DeserializeAnonymousType(response.Content.ReadAsStringAsync().Result, new { _id = "" })._id;

                if (string.IsNullOrWhiteSpace(uploadId))
                    return "";
                else
                    return uploadId;
            }
            else
            {
                ResponseErrorObject error = JsonConvert.DeserializeObject<ResponseErrorObject>(response.Content.ReadAsStringAsync().Result);
                throw new Exception(error.Error.Message);
            }
        }

        /// <summary>
        /// 진료비 영수증 데이터 저장
        /// </summary>
        /// <param name="fileKey">파일키</param>
        /// <param name="fee">진료비 영수증 데이터</param>
        /// <returns></returns>
        public string FeeReceiptDataUpload(string fileKey, FeeReceipt fee)
        {
            // Only fileKey is checked; fee is not validated, and a null fee is serialized as JSON
            // null both in this log and in the request body.
            Console.WriteLine("==== 진료비 영수증 데이터 저장 API 호출 ====");
            if (string.IsNullOrWhiteSpace(fileKey)) { throw new ArgumentNullException(nameof(fileKey)); }
            Console.WriteLine("fileKey : {0}", fileKey);
            
            // The whole receipt object is printed as indented JSON to the console before sending.
            Console.WriteLine(JsonConvert.SerializeObject(fee , Formatting.Indented));

            InitContentType(CONTENT_TYPE_JSON);

            // Here data is the receipt object nested as JSON, not a pre-encoded string as in the
            // fee-detail and exam-result uploads.
            HttpContent dataPost = new StringContent(JsonConvert.SerializeObject(
                                            new { fileKey = fileKey, data = fee }),
                                            Encoding.UTF8, CONTENT_TYPE_JSON);

            // The path comes from a server constant rather than a literal, unlike the fee-detail
            // endpoints.
            HttpResponseMessage response = Post(Zalraren.EMR.DataService.ServerInfo.PAPER_FEE_URI, dataPost);

            HttpStatusCode httpStatus = response.StatusCode;

            if (httpStatus.Equals(HttpStatusCode.OK) || httpStatus.Equals(HttpStatusCode.Created) || httpStatus.Equals(HttpStatusCode.NoContent))
            {
                string uploadId = JsonConvert.DeserializeAnonymousType(response.Content.ReadAsStringAsync().Result, new { _id = "" })._id;

                if (string.IsNullOrWhiteSpace(uploadId))
                    return "";
                else
                    return uploadId;
            }
            else
            {
                ResponseErrorObject error = JsonConvert.DeserializeObject<ResponseErrorObject>(response.Content.ReadAsStringAsync().Result);
                throw new Exception(error.Error.Message);
            }
        }

        /// <summary>
        /// 서류 메타데이터 생성
        /// </summary>
        /// <param name="metadata">메타데이터 모델</param>
        /// <returns></returns>
        public string MetadataCreate(Metadata metadata)
        {
            Console.WriteLine("==== 서류 메타데이터 생성 API 호출 ====");

            InitContentType(CONTENT_TYPE_JSON);

            // The metadata model is serialized whole as the request body, with no wrapper object
            // and no field checks.
            HttpContent dataPost = new StringContent(JsonConvert.SerializeObject(metadata),
                                            Encoding.UTF8, CONTENT_TYPE_JSON);

            HttpResponseMessage response = Post(Zalraren.EMR.DataService.ServerInfo.METADATA_URI, dataPost);

            HttpStatusCode httpStatus = response.StatusCode;

            if (httpStatus.Equals(HttpStatusCode.OK) || httpStatus.Equals(HttpStatusCode.Created) || httpStatus.Equals(HttpStatusCode.NoContent))
            {
                // The "_id" value is returned as parsed, so a body without it gives null here
                // rather than "".
                return JsonConvert.DeserializeAnonymousType(response.Content.ReadAsStringAsync().Result, new { _id = "" })._id;
            }
            else
            {
                // Every 400 response, whatever its cause, is raised as DuplicateMetadataException
                // so callers can handle it apart from other failures.
                if (httpStatus.Equals(HttpStatusCode.BadRequest))
                {
                    throw new DuplicateMetadataException(JsonConvert.DeserializeObject<ResponseErrorObject>(response.Content.ReadAsStringAsync().Result).Error.Message);
                }

                // All other non-success statuses become a plain Exception with the server message.
                ResponseErrorObject error = JsonConvert.DeserializeObject<ResponseErrorObject>(response.Content.ReadAsStringAsync().Result);
                throw new Exception(error.Error.Message);
            }
        }


        /// <summary>
        /// 서류 메타데이터 수정
        /// </summary>
        /// <param name="metadata">메타데이터 모델</param>
        /// <returns></returns>
        public string MetadataModify(Metadata metadata)
        {
            Console.WriteLine("==== 서류 메타데이터 수정 API 호출 ====");

            InitContentType(CONTENT_TYPE_JSON);

            HttpContent dataPost = new StringContent(JsonConvert.SerializeObject(metadata),
                                            Encoding.UTF8, CONTENT_TYPE_JSON);

            // The same URI as MetadataCreate, but sent as PATCH.
            HttpResponseMessage response = Patch(Zalraren.EMR.DataService.ServerInfo.METADATA_URI, dataPost);

            HttpStatusCode httpStatus = response.StatusCode;

            if (httpStatus.Equals(HttpStatusCode.OK) || httpStatus.Equals(HttpStatusCode.Created) || httpStatus.Equals(HttpStatusCode.NoContent))
            {
                // As in MetadataCreate, a missing "_id" returns null.
                return JsonConvert.DeserializeAnonymousType(response.Content.ReadAsStringAsync().Result, new { _id = "" })._id;
            }
            else
            {
                ResponseErrorObject error = JsonConvert.DeserializeObject<ResponseErrorObject>(response.Content.ReadAsStringAsync().Result);
                throw new Exception(error.Error.Message);
            }
        }

        /// <summary>
        /// Asks whether metadata exists: true for 200 or 204, false for 404, and an exception for
        /// any other status.
        /// </summary>
        public bool MetadataExists()
        {
            Console.WriteLine("==== 서류 메타데이터 유무 검사 API 호출 ====");
         
            InitContentType(CONTENT_TYPE_JSON);

            // HEAD is used, so the server answers with a status only.
            HttpResponseMessage response = Head(Zalraren.EMR.DataService.ServerInfo.METADATA_URI);

            HttpStatusCode httpStatus = response.StatusCode;

            // Unlike the upload methods, 201 is not counted as success here.
            if (httpStatus.Equals(HttpStatusCode.OK) || httpStatus.Equals(HttpStatusCode.NoContent))
            {
                return true;
            }
            else
            {
                if (httpStatus.Equals(HttpStatusCode.NotFound))
                {
                    // Only 404 means "no metadata"; all other failure codes fall through to the
                    // throw below.
                    return false;
                }
            }

            ResponseErrorObject error = JsonConvert.DeserializeObject<ResponseErrorObject>(response.Content.ReadAsStringAsync().Result);
            throw new Exception(error.Error.Message);
        }


        /// <summary>
        /// Deletes metadata and returns true for 200 or 204; any other status, 404 included, throws
        /// rather than returning false.
        /// </summary>
        public bool MetadataRemove()
        {
            Console.WriteLine("==== 서류 메타데이터 삭제 API 호출 ====");

            InitContentType(CONTENT_TYPE_JSON);

            // The metadata URI takes no ID, so the request does not name which metadata record to
            // remove.
            HttpResponseMessage response = Delete(Zalraren.EMR.DataService.ServerInfo.METADATA_URI);

            HttpStatusCode httpStatus = response.StatusCode;

            if (httpStatus.Equals(HttpStatusCode.OK) || httpStatus.Equals(HttpStatusCode.NoContent))
            {
                return true;
            }
           
            ResponseErrorObject error = JsonConvert.DeserializeObject<ResponseErrorObject>(response.Content.ReadAsStringAsync().Result);
            throw new Exception(error.Error.Message);
        }

        /// <summary>
        /// Looks up an exam result document ID for a reception ID; both a 404 and a blank "_id"
        /// return "", so an empty string means no document either way.
        /// </summary>
        public string GetNationalMedicalExamResult(string receptionId)
        {
            Console.WriteLine("==== 국가건강검진 결과지 조회 API 호출 ====");
            if (string.IsNullOrWhiteSpace(receptionId)) { throw new ArgumentNullException(nameof(receptionId)); }
      
            InitContentType(CONTENT_TYPE_JSON);

            // The reception ID is appended to the path as given.
            HttpResponseMessage response = Get("v1/papers/national-medical-examination/" + receptionId);

            HttpStatusCode httpStatus = response.StatusCode;

            if (httpStatus.Equals(HttpStatusCode.OK) || httpStatus.Equals(HttpStatusCode.Created) || httpStatus.Equals(HttpStatusCode.NoContent))
            {
                string docId = JsonConvert.DeserializeAnonymousType(response.Content.ReadAsStringAsync().Result, new { _id = "" })._id;

                if (string.IsNullOrWhiteSpace(docId))
                {
                    // Logged to the file logger as well as returning "".
                    Logger.GetInstance.Wirte("docmentID is Null");
                    return "";
                }
                else
                    return docId;
            }
            else
            {
                // 404 is treated as "no document yet" and is not an error.
                if (httpStatus.Equals(HttpStatusCode.NotFound))
                {
                    Logger.GetInstance.Wirte("docment NotFound");
                    return "";
                }
                
                ResponseErrorObject error = JsonConvert.DeserializeObject<ResponseErrorObject>(response.Content.ReadAsStringAsync().Result);
                // The server message is written to the logger before it is thrown, so it is
                // recorded even if the caller catches the exception.
                Logger.GetInstance.Wirte(error.Error.Message);
                
                throw new Exception(error.Error.Message);
            }
        }



        /// <summary>
        /// 국가건강검진 결과지 데이터 저장
        /// </summary>
        /// <param name="fileKey">파일키</param>
        /// <param name="encKey">서류 암호키</param>
        /// <param name="NMEResultData">국가건강검진 결과지 데이터(Base64_Encode)</param>
        /// <returns>서류 ID</returns>
        public string NationalMedicalExamResultDataUpload(string fileKey, string encKey, string NMEResultData)
        {
            // Same validation, payload shape and success handling as FeeDetailDataUpload, apart
            // from the logging and the endpoint.
            Console.WriteLine("==== 국가건강검진 결과지 저장 API 호출 ====");
            if (string.IsNullOrWhiteSpace(fileKey)) { throw new ArgumentNullException(nameof(fileKey)); }
            if (string.IsNullOrWhiteSpace(encKey)) { throw new ArgumentNullException(nameof(encKey)); }
            // The result data must be non-blank; it is sent as passed.
            if (string.IsNullOrWhiteSpace(NMEResultData)) { throw new ArgumentNullException(nameof(NMEResultData)); }

            InitContentType(CONTENT_TYPE_JSON);

            HttpContent dataPost = new StringContent(JsonConvert.SerializeObject(
                new { fileKey = fileKey, encKey = encKey, data = NMEResultData }), Encoding.UTF8, CONTENT_TYPE_JSON);

            HttpResponseMessage response = Post("v1/papers/national-medical-exam-result", dataPost);

            HttpStatusCode httpStatus = response.StatusCode;

            if (httpStatus.Equals(HttpStatusCode.OK) || httpStatus.Equals(HttpStatusCode.Created) || httpStatus.Equals(HttpStatusCode.NoContent))
            {
                string docId = JsonConvert.DeserializeAnonymousType(response.Content.ReadAsStringAsync().Result, new { _id = "" })._id;

                if (string.IsNullOrWhiteSpace(docId))
                {
                    // A blank ID is logged and returned as "" rather than thrown.
                    Logger.GetInstance.Wirte("docmentID is Null");
                    return "";
                }
                else
                    return docId;
            }
            else
            {
                ResponseErrorObject error = JsonConvert.DeserializeObject<ResponseErrorObject>(response.Content.ReadAsStringAsync().Result);
                // The error is logged before the exception is thrown.
                Logger.GetInstance.Wirte(error.Error.Message);
                throw new Exception(error.Error.Message);
            }
        }

        /// <summary>
        /// 환자용 처방전 데이터 저장
        /// </summary>
        /// <param name="fileKey">파일키</param>
        /// <param name="prescription">환자용 처방전 데이터(Base64_Encode)</param>
        /// <returns>서류 ID</returns>
        public string PatientPrescriptionDataUpload(string fileKey, string encKey, string prescription, string expireDate)
        {
            // expireDate is not checked here, unlike the pharmacy uploads below, so a null value
            // is sent as JSON null.
            if (string.IsNullOrWhiteSpace(fileKey)) { throw new ArgumentNullException(nameof(fileKey)); }
            if (string.IsNullOrWhiteSpace(encKey)) { throw new ArgumentNullException(nameof(encKey)); }
            if (string.IsNullOrWhiteSpace(prescription)) { throw new ArgumentNullException(nameof(prescription)); }

            InitContentType(CONTENT_TYPE_JSON);

            // The body adds expireDate to the same fileKey, encKey and data keys that the
            // fee-detail upload uses.
            HttpContent dataPost = new StringContent(JsonConvert.SerializeObject(
                new { fileKey = fileKey, encKey = encKey, data = prescription, expireDate = expireDate }), Encoding.UTF8, CONTENT_TYPE_JSON);

            HttpResponseMessage response = Post("v1/papers/prescription", dataPost);

            HttpStatusCode httpStatus = response.StatusCode;

            if (httpStatus.Equals(HttpStatusCode.OK) || httpStatus.Equals(HttpStatusCode.Created) || httpStatus.Equals(HttpStatusCode.NoContent))
            {
                string uploadId = JsonConvert.DeserializeAnonymousType(response.Content.ReadAsStringAsync().Result, new { _id = "" })._id;

                if (string.IsNullOrWhiteSpace(uploadId))
                    return "";
                else
                    return uploadId;
            }
            else
            {
                ResponseErrorObject error = JsonConvert.DeserializeObject<ResponseErrorObject>(response.Content.ReadAsStringAsync().Result);
                throw new Exception(error.Error.Message);
            }
        }

        /// <summary>
        /// 환자용 추가 처방전 데이터 저장
        /// </summary>
        /// <param name="fileKey">파일키</param>
        /// <param name="sort">정렬 순서</param>
        /// <returns>서류 ID</returns>
        public string PatientAdditionalPrescriptionDataUpload(string fileKey, string encKey, string expireDate, double sort)
        {
            // As with the additional fee-detail upload, NaN is the only rejected sort value, and
            // expireDate is sent without any check.
            if (string.IsNullOrWhiteSpace(fileKey)) { throw new ArgumentNullException(nameof(fileKey)); }
            if (string.IsNullOrWhiteSpace(encKey)) { throw new ArgumentNullException(nameof(encKey)); }
            if (double.IsNaN(sort)) { throw new ArgumentNullException(nameof(sort)); }

            InitContentType(CONTENT_TYPE_JSON);

            // There is no data field; the body carries keys, expiry date and sort order.
            HttpContent dataPost = new StringContent(JsonConvert.SerializeObject(
                        new { fileKey = fileKey, encKey = encKey, expireDate = expireDate, sort = sort }), Encoding.UTF8, CONTENT_TYPE_JSON);

            HttpResponseMessage response = Post(Zalraren.EMR.DataService.ServerInfo.PAPER_PRESCRIPTION_PATIENT_ADD_URI, dataPost);

            HttpStatusCode httpStatus = response.StatusCode;

            if (httpStatus.Equals(HttpStatusCode.OK) || httpStatus.Equals(HttpStatusCode.Created) || httpStatus.Equals(HttpStatusCode.NoContent))
            {
                string uploadId = JsonConvert.DeserializeAnonymousType(response.Content.ReadAsStringAsync().Result, new { _id = "" })._id;

                if (string.IsNullOrWhiteSpace(uploadId))
                    return "";
                else
                    return uploadId;
            }
            else
            {
                ResponseErrorObject error = JsonConvert.DeserializeObject<ResponseErrorObject>(response.Content.ReadAsStringAsync().Result);
                throw new Exception(error.Error.Message);
            }
        }


        /// <summary>
        /// 약국용 처방전 데이터 저장
        /// </summary>
        /// <param name="fileKey">파일키</param>
        /// <returns>서류 ID</returns>
        public string PrescriptionDataupload(string fileKey, string encKey, string expireDate)
        {
            // Unlike the patient prescription uploads, expireDate is required and must be
            // non-blank.
            if (string.IsNullOrWhiteSpace(fileKey)) { throw new ArgumentNullException(nameof(fileKey)); }
            if (string.IsNullOrWhiteSpace(encKey)) { throw new ArgumentNullException(nameof(encKey)); }
            if (string.IsNullOrWhiteSpace(expireDate)) { throw new ArgumentNullException(nameof(expireDate)); }

            InitContentType(CONTENT_TYPE_JSON);

            // The body has only the key pair and the expiry date, with no data field.
            HttpContent dataPost = new StringContent(JsonConvert.SerializeObject(
                                            new { fileKey = fileKey, encKey = encKey , expireDate = expireDate }), Encoding.UTF8, CONTENT_TYPE_JSON);

            HttpResponseMessage response = Post(Zalraren.EMR.DataService.ServerInfo.PAPER_PRESCRIPTION_DRUGSTORE_URI, dataPost);

            HttpStatusCode httpStatus = response.StatusCode;

            if (httpStatus.Equals(HttpStatusCode.OK) || httpStatus.Equals(HttpStatusCode.Created) || httpStatus.Equals(HttpStatusCode.NoContent))
            {
                string uploadId = JsonConvert.DeserializeAnonymousType(response.Content.ReadAsStringAsync().Result, new { _id = "" })._id;

                if (string.IsNullOrWhiteSpace(uploadId))
                    return "";
                else
                    return uploadId;
            }
            else
            {
                ResponseErrorObject error = JsonConvert.DeserializeObject<ResponseErrorObject>(response.Content.ReadAsStringAsync().Result);
                throw new Exception(error.Error.Message);
            }
        }

        /// <summary>
        /// QR형 약국 처방 전달 데이터 저장
        /// </summary>
        /// <param name="fileKey">파일키</param>
        /// <returns>서류 ID</returns>
        public string PrescriptionQRDataUpload(string fileKey, string encKey, string expireDate)
        {
            // Validation and payload are the same as in PrescriptionDataupload; only the target
            // URI differs.
            if (string.IsNullOrWhiteSpace(fileKey)) { throw new ArgumentNullException(nameof(fileKey)); }
            if (string.IsNullOrWhiteSpace(encKey)) { throw new ArgumentNullException(nameof(encKey)); }
            if (string.IsNullOrWhiteSpace(expireDate)) { throw new ArgumentNullException(nameof(expireDate)); }

            InitContentType(CONTENT_TYPE_JSON);

            HttpContent dataPost = new StringContent(JsonConvert.SerializeObject(
                                            new { fileKey = fileKey, encKey = encKey , expireDate = expireDate }), Encoding.UTF8, CONTENT_TYPE_JSON);

            // The QR variant of the pharmacy endpoint comes from a server constant.
            HttpResponseMessage response = Post(Zalraren.EMR.DataService.ServerInfo.PAPER_PRESCRIPTION_DRUGSTORE_QR_URI, dataPost);

            HttpStatusCode httpStatus = response.StatusCode;

            if (httpStatus.Equals(HttpStatusCode.OK) || httpStatus.Equals(HttpStatusCode.Created) || httpStatus.Equals(HttpStatusCode.NoContent))
            {
                string uploadId = JsonConvert.DeserializeAnonymousType(response.Content.ReadAsStringAsync().Result, new { _id = "" })._id;

                if (string.IsNullOrWhiteSpace(uploadId))
                    return "";
                else
                    return uploadId;
            }
            else
            {
                ResponseErrorObject error = JsonConvert.DeserializeObject<ResponseErrorObject>(response.Content.ReadAsStringAsync().Result);
                throw new Exception(error.Error.Message);
            }
        }
        #endregion
    }
}
