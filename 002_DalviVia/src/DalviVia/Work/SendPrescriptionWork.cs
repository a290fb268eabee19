/*
 * Generates a prescription, as either the patient copy or the pharmacy copy, through
 * PrescriptionImplMethods, uploads it to the Zalraren data service, and records the issuance in
 * the DocumentIssuanceHistory and ZalrarenDocumentInfo tables. CreateFile fills the paths,
 * pageCount and dataHashValue that the later steps read. LoadHistory fills _history and the stored
 * server ids, which IssuanceHistoryExists, DocumentIssuanceNeeds and
 * DeleteIssuedDocumentOnZalraren read. SendToZalraren stores the returned ids in documentId, and
 * SaveDocumentIssuanceHistory links them to a new history row.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DalviVia.Dao;
using DalviVia.Dao.Model;
using CydeDex.Factory;
using DalviVia.Utils;
using DalviVia.Work.Base;
using Zalraren.EMR.DataService;
using Zalraren.EMR.DataService.Model.PrescriptionModel;
using YsrAuthDataLoader;
using DalviVia.Consts;

namespace DalviVia.Work
{
    internal class SendPrescriptionWork: SendDocumentWork
    {
        /// <summary>
        /// Fixed at construction; it also sets documentHistoryTitle, so the patient and pharmacy
        /// copies of one visit get separate history rows.
        /// </summary>
        private readonly bool isThisForPharmacy;
        private readonly string documentHistoryTitle;
        private DocumentIssuanceHistory _history;
        /// <summary>
        /// Stays null until LoadHistory finds a history row; while null,
        /// DeleteIssuedDocumentOnZalraren has nothing to remove.
        /// </summary>
        private List<ZalrarenDocumentInfo> _zalrarenDocumentInfoList;
        public string command { get; set; }
        public bool dllCallResult { get; set; }
        public string[] imagePaths { get; set; }
        public string QRPath { get; set; } = string.Empty;
        /// <summary>
        /// Stays at MinValue when the generator gives no date, and the senders then format it as
        /// "0001-01-01".
        /// </summary>
        public DateTime expirationDate { get; set; } = DateTime.MinValue;
        public bool diseaseCodeIncluded { get; set; }
        public string returnMessage { get; set; } = string.Empty;
        /// <summary>
        /// Server ids from the last upload: one per image for the patient copy, a single id for the
        /// pharmacy copy.
        /// </summary>
        public string[] documentId { get; set; }

        public SendPrescriptionWork(string hospitalNo, string zalrarenReceptionId, string chartNo, DateTime jsDate, int wno, string doctorOfficeId, string doctorId, bool isThisForPharmacy = false, bool isVerified = true): base(hospitalNo, zalrarenReceptionId, chartNo, jsDate, wno, doctorOfficeId, doctorId, isVerified)
        {
            this.isThisForPharmacy = isThisForPharmacy;
            this.documentHistoryTitle = "처방전(" + (this.isThisForPharmacy ? "약국" : "환자") + "보관용)";
            SetName();
            return;
        }

        public SendPrescriptionWork(JObject jObj, bool isThisForPharmacy = false) : base(jObj)
        {
            this.isThisForPharmacy = isThisForPharmacy;
            this.documentHistoryTitle = "처방전(" + (this.isThisForPharmacy ? "약국" : "환자") + "보관용)";
            SetName();
            // Unlike the other constructor, this one reads the verification flag from the
            // sendPrescriptionForPatient key, since the base JObject constructor leaves it unset.
            this.IsVerified = Boolean.Parse(jObj.GetValue("sendPrescriptionForPatient").ToString());
        }

        public override void SetName()
        {
            Name = this.isThisForPharmacy ? "Prescription For Pharmacy" : "Prescription For Patient";
        }

        public override bool CreateFile()
        {
            bool result = false;
            try
            {
                string json = string.Empty;

                // The generator writes its result as JSON into json. Success below is judged from
                // that JSON, not from dllCallResult.
                dllCallResult = PrescriptionImplMethods.CreatePrescription(chartNo, wno, jsDate, doctorOfficeId, doctorId, isThisForPharmacy, ref json);

                JObject jObj = JObject.Parse(json);

                List<string> imagePathList = new List<string>();
                JToken jToken;
                if(jObj.TryGetValue("imagePaths", out jToken))
                {
                    // Each element is cast to JObject, so a non-object element throws and lands in
                    // the catch; elements without a path key are skipped.
                    foreach(JToken elem in jToken.ToArray())
                    {
                        JToken imagePath;
                        if(((JObject)elem).TryGetValue("path", out imagePath))
                        {
                            imagePathList.Add(imagePath.ToString());
                        }
                    }
                }
                imagePaths = imagePathList.ToArray();

                if (jObj.TryGetValue("expirationDate", out jToken) && jToken.ToString().Length > 0)
                {
                    expirationDate = DateTime.Parse(jToken.ToString());
                }

                dataPath = jObj.TryGetValue("dataPath", out jToken) ? jToken.ToString() : string.Empty;
                pdfPath = jObj.TryGetValue("pdfPath", out jToken) ? jToken.ToString() : string.Empty;
                // Only the pharmacy copy carries a QR image; for the patient copy QRPath is set
                // empty.
                QRPath = (isThisForPharmacy) ? (jObj.TryGetValue("qrPath", out jToken) ? jToken.ToString() : string.Empty) : string.Empty;
                pageCount = jObj.TryGetValue("pageCount", out jToken) ? Int32.Parse(jToken.ToString()) : 0;
                diseaseCodeIncluded = jObj.TryGetValue("diseaseCodeIncluded", out jToken) ? Boolean.Parse(jToken.ToString()) : false;

                returnMessage = jObj.TryGetValue("message", out jToken) ? jToken.ToString() : string.Empty;

                string hashValue = string.Empty;
                // If hashing fails, dataHashValue keeps its earlier value, which is empty on a new
                // instance and feeds the comparison in DocumentIssuanceNeeds.
                if (CommonUtil.CalcSHA256HashValue(dataPath, ref hashValue))
                {
                    dataHashValue = hashValue;
                }

                // Missing images, data file or PDF, or fewer than one page, all count as failure,
                // and zeroing pageCount makes both send routes skip the upload. Example: 2 images,
                // both paths set and pageCount 2 give true.
                if (imagePaths.Length == 0 || dataPath.Length == 0 || pdfPath.Length == 0 || pageCount < 1)
                {
                    pageCount = 0; // 파일 생성 실패, 서버 전송 X
                }
                else
                {
                    result = true; // 파일 생성 성공, 서버 전송 필요
                }
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
            }
            return result;
        }

        public override bool SendToZalraren()
        {
            if (isThisForPharmacy == false)
            {
                return SendPrescriptionForPatientToZalraren();
            }
            else
            {
                return SendPrescriptionForPharmacyToZalraren();
            }
        }

        private bool SendPrescriptionForPatientToZalraren()
        {
            bool bSendToServer = false;
            // pageCount is positive only after CreateFile succeeded, so nothing is uploaded
            // otherwise.
            if (pageCount > 0)
            {
                try
                {
                    ZalrarenDataServiceApiManager zalrarenDataServiceApi = new ZalrarenDataServiceApiManager(ApiUrl.ServerType);

                    string accessToken = YsrAuthDataLoader.YsrAuthDataLoader.LoadAccessToken();
                    zalrarenDataServiceApi.Init(accessToken, zalrarenReceptionId);

                    // The data file written during CreateFile is read back as UTF-8 JSON and
                    // uploaded with the images.
                    Prescription prescription = JsonConvert.DeserializeObject<Prescription>(File.ReadAllText(dataPath, Encoding.UTF8));
                    string sExpirationDate = expirationDate.ToString("yyyy-MM-dd");

                    try
                    {
                        // A complete upload returns one id per image. On a count mismatch,
                        // including null, or on an exception, the upload is tried once more.
                        // Example: 3 images with 2 ids returned triggers the retry, and success
                        // below needs exactly 3.
                        documentId = zalrarenDataServiceApi.PatientPrescriptionUpload(imagePaths, prescription, sExpirationDate);
                        if (documentId?.Length != imagePaths.Length)
                        {
                            documentId = zalrarenDataServiceApi.PatientPrescriptionUpload(imagePaths, prescription, sExpirationDate);
                        }
                    }
                    catch
                    {
                        documentId = zalrarenDataServiceApi.PatientPrescriptionUpload(imagePaths, prescription, sExpirationDate);
                    }

                    bSendToServer = (documentId?.Length == imagePaths.Length);
                }
                catch (Exception e)
                {
                    errorMessage = e.Message;
                }
            }
            return bSendToServer;
        }

        private bool SendPrescriptionForPharmacyToZalraren()
        {
            bool bSendToServer = false;
            if (pageCount > 0)
            {
                try
                {
                    ZalrarenDataServiceApiManager zalrarenDataServiceApi = new ZalrarenDataServiceApiManager(ApiUrl.ServerType);

                    string accessToken = YsrAuthDataLoader.YsrAuthDataLoader.LoadAccessToken();
                    zalrarenDataServiceApi.Init(accessToken, zalrarenReceptionId);

                    string sExpirationDate = expirationDate.ToString("yyyy-MM-dd");

                    try
                    {
                        // The PDF upload is repeated only if the first attempt throws; a second
                        // exception goes to the outer catch.
                        string documentIdForPharmacy = zalrarenDataServiceApi.PrescriptionUpload(pdfPath, sExpirationDate);
                        documentId = new string[] { documentIdForPharmacy };
                    }
                    catch
                    {
                        string documentIdForPharmacy = zalrarenDataServiceApi.PrescriptionUpload(pdfPath, sExpirationDate);
                        documentId = new string[] { documentIdForPharmacy };
                    }

                    // Short-circuit evaluation runs the second QR upload only when the first
                    // returns false. Two false results raise an exception whose message ends up in
                    // errorMessage.
                    if (!zalrarenDataServiceApi.PrescriptionQRCodeUpload(QRPath, sExpirationDate) && !zalrarenDataServiceApi.PrescriptionQRCodeUpload(QRPath, sExpirationDate))
                    {
                        throw new Exception("QR Code 전송 실패");
                    }

                    bSendToServer = true;
                }
                catch (Exception e)
                {
                    errorMessage = e.Message;
                }
            }
            return bSendToServer;
        }

        public override bool SaveDocumentIssuanceHistory()
        {
            // With no server ids from a send there is nothing to link, so no history row is
            // written.
            if (documentId == null || documentId.Length == 0) return false;

            string sFormattedDate = CommonUtil.QuotedString(jsDate.ToString("yyyy-MM-dd"));

            // One history row per issuance. BeginDate and EndDate both take the visit date and
            // IssueAt the current local time. HashValue stores the data hash that
            // DocumentIssuanceNeeds compares later.
            string query = 
            @"INSERT INTO DocumentIssuanceHistory 
                 (
                     Cno,
                     AdmOpd,
                     ReceiptId,
                     IssueType,
                     Title,
                     BeginDate,
                     EndDate,
                     IssueAt,
                     DeleteAt,
                     IsDeleted,
                     CabinetFileId,
                     UBRSSavePath,
                     HashValue,
                     IssueUserId,
                     BillNo
                  ) Values 
                  (
                     " + CommonUtil.QuotedString(chartNo) + @",
                     " + 1.ToString() + @",
                     " + wno.ToString() + @",
                     " + 1.ToString() + @",
                     " + CommonUtil.QuotedString(documentHistoryTitle) + @",
                     " + sFormattedDate + @",
                     " + sFormattedDate + @",
                     " + CommonUtil.QuotedString(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) + @",
                     NULL,
                     0,
                     0,
                     '',
                     " + CommonUtil.QuotedString(dataHashValue) + @",
                     NULL,
                     0
                  ) ";

            // The value returned for the id column links the document-id rows below to this
            // history row.
            long id = QueryFactory.ExecuteBigInt(query, "id");

            string bulkQuery = string.Empty;
            // All link rows are joined into one semicolon-separated batch; for 3 ids that is three
            // INSERT statements sent in one call.
            foreach(string _documentId in documentId)
            {
                bulkQuery += @"INSERT INTO ZalrarenDocumentInfo 
                 (
                     DocumentIssuanceHistoryId,
                     ZalrarenDocumentId
                  ) Values 
                  (
                     " + id.ToString() + @",
                     " + CommonUtil.QuotedString(_documentId) + @"
                  ); ";
            }

            return (QueryFactory.ExecuteBigInt(bulkQuery) > 0);
        }

        public override void LoadHistory()
        {
            DocumentIssuanceHistoryDao documentIssuanceHistoryDao = new DocumentIssuanceHistoryDao();
            // Only the latest row matching chart, visit date, wno and the copy-specific title is
            // loaded. When none is found, _history stays null and the id list is not loaded.
            _history = documentIssuanceHistoryDao.GetLast(this.chartNo, this.jsDate, this.wno, this.documentHistoryTitle);
            if(_history != null)
            {
                ZalrarenDocumentInfoDao zalrarenDocumentInfoDao = new ZalrarenDocumentInfoDao();
                _zalrarenDocumentInfoList = zalrarenDocumentInfoDao.Get(_history.Id).ToList();
            }
        }

        public override bool IssuanceHistoryExists()
        {
            return (this._history != null);
        }

        public override bool DeleteIssuedDocumentOnZalraren()
        {
            // No loaded history means nothing was issued on the server, and that counts as
            // success.
            if(_zalrarenDocumentInfoList == null)
                return true;

            try
            {
                ZalrarenDataServiceApiManager zalrarenDataServiceApi = new ZalrarenDataServiceApiManager(ApiUrl.ServerType);
                string accessToken = YsrAuthDataLoader.YsrAuthDataLoader.LoadAccessToken();
                zalrarenDataServiceApi.Init(accessToken, zalrarenReceptionId);

                if (_zalrarenDocumentInfoList.Any() == true)
                {
                    // Removal stops at the first exception: ids removed before it stay removed,
                    // and the method returns false.
                    foreach (ZalrarenDocumentInfo info in _zalrarenDocumentInfoList)
                    {
                        zalrarenDataServiceApi.DocumentRemove(info.ZalrarenDocumentId);
                    }
                }

                return true;
            }
            catch(Exception e)
            {
                errorMessage = e.Message;
                return false;
            }
        }

        public override bool DocumentIssuanceNeeds()
        {
            // A reissue is needed when the new data hash differs from the stored one, compared
            // ignoring case, so an unchanged prescription is not sent again.
            if (this._history != null)
            {
                return !this.dataHashValue.Equals(this._history.HashValue, StringComparison.OrdinalIgnoreCase);
            }
            else
            {
                // Without history, any generated page is enough; for example, pageCount 2 gives
                // true and 0 gives false.
                return this.pageCount > 0;
            }
        }

        public override string GetImagePath()
        {
            // imagePaths is set by CreateFile; joining two paths gives, for example, "a.png,
            // b.png".
            return string.Join(", ", imagePaths);
        }
    }
}
