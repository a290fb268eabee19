/*
 * Creates a medical receipt for one visit through a helper call, uploads its single image and JSON
 * data to the Zalraren data service, and records the issuance in local tables. It has two paths.
 * Work creates and uploads in one call: it first ensures the upload metadata exists, and it pairs
 * with SaveResult, which logs a transmit status row. The other path, CreateFile, SendToZalraren
 * and SaveDocumentIssuanceHistory, runs the same steps in stages, sharing imagePath, dataPath,
 * pageCount, dataHashValue and documentId. LoadHistory fills the cache that IssuanceHistoryExists,
 * DeleteIssuedDocumentOnZalraren and DocumentIssuanceNeeds read, so it must run first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DalviVia.Consts;
using DalviVia.Dao;
using DalviVia.Dao.Model;
using Zalraren.EMR.DataService;
using CydeDex.Factory;
using DalviVia.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DalviVia.Work
{
    internal class SendMedicalReceiptWork : Base.SendDocumentWork
    {
        /// <summary>
        /// Last issuance history row for this chart, date and wno with the receipt title; null
        /// until LoadHistory finds one.
        /// </summary>
        private DocumentIssuanceHistory _history;

        /// <summary>
        /// Zalraren document ids recorded under _history; null when no history was loaded.
        /// </summary>
        private List<ZalrarenDocumentInfo> _zalrarenDocumentInfoList;

        public string command { get; set; }


        /// <summary>
        /// Single receipt image path from the helper's "imagePath" field; empty means creation
        /// failed.
        /// </summary>
        public string imagePath { get; set; } = string.Empty;

        /// <summary>
        /// "message" field of the helper's result, empty when absent.
        /// </summary>
        public string returnMessage { get; set; } = string.Empty;

        /// <summary>
        /// Single id returned by PaymentReceiptUpload; empty or null means the upload did not
        /// succeed.
        /// </summary>
        public string documentId { get; set; } = string.Empty;

        /// <summary>
        /// Return value of CreateMedicalReceipt, stored but not used to decide success.
        /// </summary>
        public bool dllCallResult { get; set; }


        public SendMedicalReceiptWork(string hospitalNo, string zalrarenReceptionId, string chartNo,
                                      DateTime jsDate, int wno,
                                      string doctorOfficeId, string doctorId, bool isVerified = true)
            : base(hospitalNo, zalrarenReceptionId, chartNo, jsDate, wno, doctorOfficeId, doctorId, isVerified)
        {
            this.SetName();
        }

        public SendMedicalReceiptWork(JObject jObj)
            : base(jObj)
        {
            this.SetName();
            // Name must be set first, since the verification flag is read from the JSON property
            // named after it; a missing or non-boolean value throws.
            this.IsVerified = bool.Parse(jObj.GetValue(this.Name).ToString());
        }

        public override void SetName()
        {
            this.Name = "sendMedicalReceipt";
        }

        //퇴원시 처방처리(C#) 에서 호출할 메소드
        public bool Work()
        {
            // Work creates the receipt like CreateFile but reads only the image, data and message
            // fields, so it needs no PDF path or page count and computes no hash.
            try
            {
                String result = string.Empty;

                dllCallResult = Utils.MedicalReceiptImplMethods.CreateMedicalReceipt(chartNo,
                                                                                     this.wno,
                                                                                     this.jsDate,
                                                                                     this.doctorOfficeId, // 부서
                                                                                     this.doctorId, // 사용자 아이디
                                                                                     ref result);
                // A result that is not JSON throws here and ends Work with errorMessage set.
                JObject jo = JObject.Parse(result);
                JToken jt;
                if(jo.TryGetValue("imagePath", out jt))
                {
                    this.imagePath = jt.ToString();
                }

                if (jo.TryGetValue("dataPath", out jt))
                {
                    this.dataPath = jt.ToString();
                }

                if (jo.TryGetValue("message", out jt))
                {
                    this.returnMessage = jt.ToString();
                }

                // Both the image path and the data path are needed for the upload that follows.
                if (this.imagePath.Length == 0 || this.dataPath.Length == 0)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                this.errorMessage = ex.Message;
                return false;
            }

            try
            {
                // API호출 초기화
                ZalrarenDataServiceApiManager api = new ZalrarenDataServiceApiManager(ApiUrl.ServerType);
                String token = YsrAuthDataLoader.YsrAuthDataLoader.LoadAccessToken();
                // A fresh API manager is initialised with the current access token for this
                // reception on every call.
                api.Init(token, this.zalrarenReceptionId);

                // 진료비 영수증 업로드
                var ddocDataObj = JsonConvert.DeserializeObject<Zalraren.EMR.DataService.Model.PaymentReceipt.FeeReceipt>(File.ReadAllText(this.dataPath, Encoding.UTF8));

                String msg = JsonConvert.SerializeObject(ddocDataObj);
                // 영수증은 메타데이터가 있어야 올라간다 (PaymentReceiptUpload): 없으면 만들고, 있으면 영수증 건수를 고친다
                try
                {
                    // Any other exception from SetMetadata, or one from ChangeMetadata, skips the
                    // upload and returns false through the outer catch.
                    api.SetMetadata(ddocDataObj.Charge.Patient, false, 1, 0, 0);
                }
                catch (Zalraren.EMR.DataService.Error.DuplicateMetadataException)
                {
                    api.ChangeMetadata(feeCount: 1);
                }
                // Unlike SendToZalraren, this path uploads only once, with no retry.
                String Res_document_id = api.PaymentReceiptUpload(imagePath, 
                                                                ddocDataObj,
                                                                false);

                documentId = Res_document_id;
                return string.IsNullOrEmpty(documentId) ? false : true;
            }
            catch (Exception ex)
            {
                this.errorMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Writes one DataTransmitToZalrarenLog row with AdmOpd and Admno as 0, the year of jsDate
        /// and the MedicalReceipt data type; the return value is whatever QueryFactory.Execute
        /// reports.
        /// </summary>
        public int SaveResult(Consts.EnumTrasmitToZalrarenStatus status)
        {
            string sql = "INSERT INTO DataTransmitToZalrarenLog " +
                         "(CNO, AdmOpd, AttachedYear, Wno, Admno, DataType, State)" +
                         "VALUES " +
                        string.Format("  ({0}, 0, {1}, {2}, 0, {3}, {4})", CommonUtil.QuotedString(this.chartNo),
                                      this.jsDate.Year,
                                      this.wno,
                                      (int)Consts.EnumTransmitToZalrarenDataType.MedicalReceipt,
                                      (int)status);
            return QueryFactory.Execute(sql);
        }

        #region DocumentCreatorWork implementation
        /// <summary>
        /// Staged creation: besides the image and data paths, it needs a PDF path and a page count,
        /// and it hashes the data file for DocumentIssuanceNeeds.
        /// </summary>
        public override bool CreateFile()
        {
            try
            {
                String result = string.Empty;

                dllCallResult = Utils.MedicalReceiptImplMethods.CreateMedicalReceipt(chartNo,
                                                                                     this.wno,
                                                                                     this.jsDate,
                                                                                     this.doctorOfficeId, // 부서
                                                                                     this.doctorId, // 사용자 아이디
                                                                                     ref result);
                JObject jo = JObject.Parse(result);
                JToken jt;
                if (jo.TryGetValue("imagePath", out jt))
                {
                    this.imagePath = jt.ToString();
                }

                if (jo.TryGetValue("dataPath", out jt))
                {
                    this.dataPath = jt.ToString();
                }

                if (jo.TryGetValue("pdfPath", out jt))
                {
                    pdfPath = jt.ToString();
                }

                // The count is read from "pageCount"; a non-integer value throws into the catch
                // below.
                if (jo.TryGetValue("pageCount", out jt))
                {
                    this.pageCount = int.Parse(jt.ToString());
                }

                if (jo.TryGetValue("message", out jt))
                {
                    this.returnMessage = jt.ToString();
                }

                String hashValue = string.Empty;
                // A failed hash leaves dataHashValue at its earlier value.
                if (CommonUtil.CalcSHA256HashValue(this.dataPath, ref hashValue))
                {
                    this.dataHashValue = hashValue;
                }


                // Every output must be present and the count must be at least 1; zeroing pageCount
                // stops SendToZalraren from uploading and makes DocumentIssuanceNeeds false when
                // there is no history.
                if (this.imagePath.Length == 0 || this.dataPath.Length == 0 || this.pdfPath.Length == 0 || pageCount < 1)
                {
                    this.pageCount = 0;
                    return false;
                }
            }
            catch (Exception ex)
            {
                this.errorMessage = ex.Message;
                return false;
            }

            return true;
        }

        public override bool SendToZalraren()
        {
            // Refuses to upload unless CreateFile succeeded.
            if (this.pageCount < 1)
            {
                return false;
            }

            try
            {
                // API호출 초기화
                ZalrarenDataServiceApiManager api = new ZalrarenDataServiceApiManager(ApiUrl.ServerType);
                String token = YsrAuthDataLoader.YsrAuthDataLoader.LoadAccessToken();
                api.Init(token, this.zalrarenReceptionId);

                // 진료비 영수증 업로드
                var ddocDataObj = JsonConvert.DeserializeObject<Zalraren.EMR.DataService.Model.PaymentReceipt.FeeReceipt>(File.ReadAllText(this.dataPath, Encoding.UTF8));

                String msg = JsonConvert.SerializeObject(ddocDataObj);
                
                // Upload is tried at most twice. An empty or null id triggers one retry, and an
                // exception triggers one retry in the catch. An exception from that retry reaches
                // the outer catch.
                try
                {
                    string Res_document_id = api.PaymentReceiptUpload(imagePath,
                                                                    ddocDataObj,
                                                                    false);
                    if (string.IsNullOrEmpty(Res_document_id))
                    {
                        Res_document_id = api.PaymentReceiptUpload(imagePath,
                                                                   ddocDataObj,
                                                                   false);
                    }
                    documentId = Res_document_id;
                }
                catch(Exception)
                {
                    string Res_document_id = api.PaymentReceiptUpload(imagePath,
                                                                ddocDataObj,
                                                                false);
                    documentId = Res_document_id;
                }
                return string.IsNullOrEmpty(documentId) ? false : true;
            }
            catch(Exception ex)
            {
                this.errorMessage = ex.Message;
                return false;
            }
        }

        public override bool SaveDocumentIssuanceHistory()
        {
            // Nothing is recorded without an uploaded document id.
            if(string.IsNullOrEmpty(this.documentId))
            {
                return false;
            }
            // ReceiptId is wno, AdmOpd and IssueType are 1, and both dates are jsDate. The title
            // must match the one LoadHistory looks up, and HashValue feeds the later change check.
            string sql = "INSERT INTO DocumentIssuanceHistory " +
                         " (" +
                         "     Cno," +
                         "     AdmOpd," +
                         "     ReceiptId," +
                         "     IssueType," +
                         "     Title," +
                         "     BeginDate," +
                         "     EndDate," +
                         "     IssueAt," +
                         "     DeleteAt," +
                         "     IsDeleted," +
                         "     CabinetFileId," +
                         "     UBRSSavePath," +
                         "     HashValue," +
                         "     IssueUserId," +
                         "     BillNo" +
                         "  )" +
                         "  Values" +
                         "  (" +
                         "     " + CommonUtil.QuotedString(chartNo) + "," +
                        string.Format("     {0}, ", 1) +
                        string.Format("     {0}, ", this.wno) +
                        string.Format("     {0}, ", 1) +
                         "     " + CommonUtil.QuotedString("진료비 영수증") + "," +
                         "     " + CommonUtil.QuotedString(jsDate.ToString("yyyy-MM-dd")) + "," +
                         "     " + CommonUtil.QuotedString(jsDate.ToString("yyyy-MM-dd")) + "," +
                         "     " + CommonUtil.QuotedString(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) + "," +
                         "     NULL," +
                         "     0," +
                         "     0," +
                         "     " + CommonUtil.QuotedString("") + "," +
                         "     " + CommonUtil.QuotedString(dataHashValue) + "," +
                         "     NULL," +
                         "     0" +
                         "  )";

            long historyId = 0;
            // The history id returned for the "id" column keys the document row inserted next.
            historyId = QueryFactory.ExecuteBigInt(sql, "id");
            // A receipt has a single document, so exactly one info row is inserted.
            sql = "INSERT INTO ZalrarenDocumentInfo " +
                  " (" +
                  "     DocumentIssuanceHistoryId," +
                  "     ZalrarenDocumentId" +
                  "  )" +
                  "  Values" +
                  "  (" +
                 string.Format("     {0}, ", historyId) +
                  "     " + CommonUtil.QuotedString(documentId) +
                  "  )";

            // True when the query helper reports a value above zero for the info insert.
            return QueryFactory.ExecuteBigInt(sql) > 0;

        }

        public override void LoadHistory()
        {
            DocumentIssuanceHistoryDao historyDao = new DocumentIssuanceHistoryDao();
            // Looks up the latest history under the same title written by
            // SaveDocumentIssuanceHistory.
            this._history = historyDao.GetLast(chartNo, jsDate, wno, "진료비 영수증");
            if(this._history != null)
            {
                ZalrarenDocumentInfoDao zalrarenDocumentInfoDao = new ZalrarenDocumentInfoDao();
                this._zalrarenDocumentInfoList = zalrarenDocumentInfoDao.Get(this._history.Id).ToList();
            }
        }

        public override bool IssuanceHistoryExists()
        {
            return this._history != null;
        }

        public override bool DeleteIssuedDocumentOnZalraren()
        {
            // With no loaded history there is nothing to remove, so this succeeds.
            if (this._zalrarenDocumentInfoList == null)
                return true;

            try
            {
                // API호출 초기화
                ZalrarenDataServiceApiManager api = new ZalrarenDataServiceApiManager(ApiUrl.ServerType);
                String token = YsrAuthDataLoader.YsrAuthDataLoader.LoadAccessToken();
                api.Init(token, zalrarenReceptionId);

                // Removals run in order, and the first failure stops the rest and returns false
                // without undoing earlier removals.
                if(this._zalrarenDocumentInfoList.Any())
                {
                    foreach(ZalrarenDocumentInfo item in  this._zalrarenDocumentInfoList)
                    {
                        api.DocumentRemove(item.ZalrarenDocumentId);
                    }
                }
                return true;
            }
            catch(Exception ex)
            {
                this.errorMessage = ex.Message;
                return false;
            }
        }

        public override bool DocumentIssuanceNeeds()
        {
            if(this._history != null)
            {
                // With history, a reissue is needed only when the hash differs, ignoring case.
                return !this.dataHashValue.Equals(this._history.HashValue, StringComparison.OrdinalIgnoreCase);
            }

            // Without history, issuance follows whether CreateFile produced pages.
            return this.pageCount > 0;
        }

        public override string GetImagePath()
        {
            // Returns the single path as is, empty if creation never set it.
            return imagePath;
        }
        #endregion
    }
}
