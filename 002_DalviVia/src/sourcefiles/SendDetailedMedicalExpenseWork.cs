/*
 * Builds a detailed medical expense statement for one visit through a helper call, uploads its
 * page images and JSON data to the Zalraren data service, and records the issuance in local
 * tables. CreateFile parses the helper's JSON result into imagePaths, dataPath, pdfPath, pageCount
 * and dataHashValue. SendToZalraren uploads those files and keeps the returned document ids.
 * SaveDocumentIssuanceHistory then stores the ids under a new history row. LoadHistory caches the
 * last history row and its document ids, and IssuanceHistoryExists, DeleteIssuedDocumentOnZalraren
 * and DocumentIssuanceNeeds read that cache, so it must run before them. DocumentIssuanceNeeds
 * also compares against the hash CreateFile computes.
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
    internal class SendDetailedMedicalExpenseWork : Base.SendDocumentWork
    {
        /// <summary>
        /// Last issuance history row for this chart, date and wno under this document's title, set
        /// by LoadHistory; null when none was found or LoadHistory has not run.
        /// </summary>
        private DocumentIssuanceHistory _history;

        /// <summary>
        /// Zalraren document ids linked to _history; left null when LoadHistory finds no history,
        /// which DeleteIssuedDocumentOnZalraren treats as nothing to remove.
        /// </summary>
        private List<ZalrarenDocumentInfo> _zalrarenDocumentInfoList;

        public string command { get; set; }

        /// <summary>
        /// Care service type handed to CreateDetailedMedicalExpense in CreateFile.
        /// </summary>
        public EnumCareServiceType admOpd { get; set; }

        public string applicantName { get; set; }

        /// <summary>
        /// Free-text relationship, matched case-insensitively against the values of
        /// ZalrarenTypeValueOfRelationshipWithPatient to find the key passed to the helper.
        /// </summary>
        public string relationship { get; set; }

        /// <summary>
        /// Text of the "message" field from the helper's JSON result; stays empty when the field is
        /// absent.
        /// </summary>
        public string returnMessage { get; set; } = string.Empty;

        /// <summary>
        /// Return value of the helper call; CreateFile stores it but decides success from the
        /// parsed paths and count instead.
        /// </summary>
        public bool dllCallResult { get; set; }

        /// <summary>
        /// One entry per "path" member of the result's "imagePaths" array; SendToZalraren expects
        /// one returned document id per entry.
        /// </summary>
        public string[] imagePaths { get; set; }

        /// <summary>
        /// Ids returned by PaymentFeeDetailUpload; SaveDocumentIssuanceHistory writes one
        /// ZalrarenDocumentInfo row per id.
        /// </summary>
        public string[] documentId { get; set; }

        public SendDetailedMedicalExpenseWork(
            string hospitalNo, string zalrarenReceptionId, string chartNo,
            EnumCareServiceType admOpd, DateTime jsDate, int wno,
            string doctorOfficeId, string doctorId,
            string applicantName, string relationship, bool isVerified = true)
        : base(hospitalNo, zalrarenReceptionId, chartNo, jsDate, wno, doctorOfficeId, doctorId, isVerified)
        {
            this.admOpd = admOpd;
            this.applicantName = applicantName;
            this.relationship = relationship;
            this.SetName();
        }

        public SendDetailedMedicalExpenseWork(JObject jObj , EnumCareServiceType admOpd)
            : base(jObj)
        {

            this.admOpd = admOpd;
            this.applicantName = jObj.GetValue("applicantName").ToString();
            this.relationship = jObj.GetValue("relationship").ToString();
            this.SetName();
            // Name must be set before this line, because the verification flag is read from the
            // property named after it; a missing property or a non-boolean value throws here.
            this.IsVerified = bool.Parse(jObj.GetValue(this.Name).ToString());
        }

        public override void SetName()
        {
            this.Name = "sendDetailedMedicalExpense";
        }

        #region DocumentCreatorWork implementation
        public override bool CreateFile()
        {
            List<String> imgPathList = new List<string>();
            try
            {
                String result = string.Empty;
                string relationKey = string.Empty;

                try
                {
                    // Reverse lookup: FirstOrDefault finds the entry whose value equals
                    // relationship ignoring case, and its key is mapped through
                    // RelationshipWithPatient. With no match the default key is null, TryGetValue
                    // throws, and the catch leaves relationKey empty, just as an unmapped key
                    // does.
                    var kvr = Consts.TypeValue.ZalrarenTypeValueOfRelationshipWithPatient.FirstOrDefault(x => string.Compare(relationship, x.Value, true) == 0);
                    if (!Consts.TypeValue.RelationshipWithPatient.TryGetValue(kvr.Key, out relationKey))
                    {
                        relationKey = string.Empty;
                    }
                }
                catch
                {
                    relationKey = string.Empty;
                }

                // The helper writes a JSON document into result through the ref parameter, and
                // everything below is parsed from it; doctorId is passed both as the authoring
                // doctor and as the user id.
                dllCallResult = Utils.DetailedMedicalExpenseImplMethods.CreateDetailedMedicalExpense(chartNo,
                                                                                                    this.admOpd,
                                                                                                    this.jsDate, // 이슈일자
                                                                                                    wno,
                                                                                                    doctorId, // 작성의사
                                                                                                    this.applicantName, // 신청명
                                                                                                    relationKey, // 관계
                                                                                                    this.doctorId, // 사용자 아이디
                                                                                                    ref result);

                // A result that is not valid JSON, including an empty string, throws here and is
                // reported through errorMessage by the outer catch.
                JObject jo = JObject.Parse(result);
                JToken jt;
                if (jo.TryGetValue("imagePaths", out jt))
                {
                    // Each array element is cast to JObject, so a non-object element throws;
                    // elements without a "path" member are skipped.
                    foreach (var item in jt.ToArray())
                    {
                        JToken jp;
                        if (((JObject)item).TryGetValue("path", out jp))
                        {
                            imgPathList.Add(jp.ToString());
                        }
                    }
                }
                // Always assigned, possibly as an empty array, so the Length check below and
                // GetImagePath never see a null from this method.
                this.imagePaths = imgPathList.ToArray();

                if (jo.TryGetValue("dataPath", out jt))
                {
                    this.dataPath = jt.ToString();
                }

                if (jo.TryGetValue("pdfPath", out jt))
                {
                    pdfPath = jt.ToString();
                }

                // The page count comes from "itemCount" in this result; a non-integer value makes
                // int.Parse throw into the outer catch.
                if (jo.TryGetValue("itemCount", out jt))
                {
                    this.pageCount = int.Parse(jt.ToString());
                }

                if (jo.TryGetValue("message", out jt))
                {
                    this.returnMessage = jt.ToString();
                }


                String hashValue = string.Empty;
                // Hashes the data file; when the hash cannot be computed, dataHashValue keeps its
                // earlier value.
                if (CommonUtil.CalcSHA256HashValue(this.dataPath, ref hashValue))
                {
                    this.dataHashValue = hashValue;
                }
                // All four must hold: at least one image, non-empty data and PDF paths, and a
                // count of at least 1. Resetting pageCount to 0 makes SendToZalraren refuse to
                // upload and makes DocumentIssuanceNeeds return false when there is no history.
                if (this.imagePaths.Length == 0 || this.dataPath.Length == 0 || this.pdfPath.Length == 0 || pageCount < 1)
                {
                    pageCount = 0;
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
            // pageCount is left at 0 by a failed or skipped CreateFile, so nothing is uploaded
            // without a complete statement.
            if(this.pageCount < 1)
            {
                return false;
            }

            try
            {
                // API호출 초기화
                ZalrarenDataServiceApiManager api = new ZalrarenDataServiceApiManager(ApiUrl.ServerType);
                String token = YsrAuthDataLoader.YsrAuthDataLoader.LoadAccessToken();
                api.Init(token, this.zalrarenReceptionId);

                // 진료비 세부내역서 업로드
                var ddocDataObj = JsonConvert.DeserializeObject<Zalraren.EMR.DataService.Model.PaymentFeeDetail.FeeDetail>(File.ReadAllText(this.dataPath, Encoding.UTF8));

                String msg = JsonConvert.SerializeObject(ddocDataObj);
                
                // At most two uploads happen. The first is retried once when it returns null or a
                // count that differs from the image count. It is also retried once when it throws.
                // An exception from that retry escapes to the outer catch.
                try
                {
                    this.documentId = api.PaymentFeeDetailUpload(this.imagePaths, ddocDataObj, false);
                    if (this.documentId == null || this.documentId.Length != this.imagePaths.Length)
                    {
                        this.documentId = api.PaymentFeeDetailUpload(this.imagePaths, ddocDataObj, false);
                    }
                }
                catch(Exception)
                {
                    this.documentId = api.PaymentFeeDetailUpload(this.imagePaths, ddocDataObj, false);
                }

                // Success needs exactly one id per image; for example, 3 images with 2 returned
                // ids yields false.
                return this.documentId == null || this.documentId.Length != this.imagePaths.Length ? false : true;
            }
            catch (Exception ex)
            {
                this.errorMessage = ex.Message;
                return false;
            }

        }

        public override bool SaveDocumentIssuanceHistory()
        {
            // Only a successful upload leaves ids to record.
            if(this.documentId == null || documentId.Length == 0)
            {
                return false;
            }
            // ReceiptId holds wno, AdmOpd and IssueType are written as 1, and BeginDate and
            // EndDate are both jsDate. HashValue is what DocumentIssuanceNeeds later compares
            // against a fresh hash.
            StringBuilder historyInsertSql = new StringBuilder();
            historyInsertSql.AppendLine("INSERT INTO DocumentIssuanceHistory ");
            historyInsertSql.AppendLine(" (");
            historyInsertSql.AppendLine("     Cno,");
            historyInsertSql.AppendLine("     AdmOpd,");
            historyInsertSql.AppendLine("     ReceiptId,");
            historyInsertSql.AppendLine("     IssueType,");
            historyInsertSql.AppendLine("     Title,");
            historyInsertSql.AppendLine("     BeginDate,");
            historyInsertSql.AppendLine("     EndDate,");
            historyInsertSql.AppendLine("     IssueAt,");
            historyInsertSql.AppendLine("     DeleteAt,");
            historyInsertSql.AppendLine("     IsDeleted,");
            historyInsertSql.AppendLine("     CabinetFileId,");
            historyInsertSql.AppendLine("     UBRSSavePath,");
            historyInsertSql.AppendLine("     HashValue,");
            historyInsertSql.AppendLine("     IssueUserId,");
            historyInsertSql.AppendLine("     BillNo");
            historyInsertSql.AppendLine("  )");
            historyInsertSql.AppendLine("  Values");
            historyInsertSql.AppendLine("  (");
            historyInsertSql.AppendLine("     " + CommonUtil.QuotedString(chartNo) + ",");
            historyInsertSql.AppendLine(string.Format("     {0}, ", 1));
            historyInsertSql.AppendLine(string.Format("     {0}, ", this.wno));
            historyInsertSql.AppendLine(string.Format("     {0}, ", 1));
            // This title must match the one LoadHistory passes to GetLast, or the row will not be
            // found later.
            historyInsertSql.AppendLine("     " + CommonUtil.QuotedString("진료비 세부내역서") + ",");
            historyInsertSql.AppendLine("     " + CommonUtil.QuotedString(jsDate.ToString("yyyy-MM-dd")) + ",");
            historyInsertSql.AppendLine("     " + CommonUtil.QuotedString(jsDate.ToString("yyyy-MM-dd")) + ",");
            historyInsertSql.AppendLine("     " + CommonUtil.QuotedString(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) + ",");
            historyInsertSql.AppendLine("     NULL,");
            historyInsertSql.AppendLine("     0,");
            historyInsertSql.AppendLine("     0,");
            historyInsertSql.AppendLine("     " + CommonUtil.QuotedString("") + ",");
            historyInsertSql.AppendLine("     " + CommonUtil.QuotedString(dataHashValue) + ",");
            historyInsertSql.AppendLine("     NULL,");
            historyInsertSql.AppendLine("     0");
            historyInsertSql.AppendLine("  )");

            long historyId = 0;
            // The value the query helper returns for the "id" column links every
            // ZalrarenDocumentInfo row below to this history row.
            historyId = QueryFactory.ExecuteBigInt(historyInsertSql.ToString(), "id");
            StringBuilder infoInsertSql = new StringBuilder();

            // One INSERT per document id, each ending in a semicolon, is concatenated into a
            // single batch that runs in one call.
            foreach (string docId in documentId)
            {
                infoInsertSql.AppendLine("INSERT INTO ZalrarenDocumentInfo ");
                infoInsertSql.AppendLine(" (");
                infoInsertSql.AppendLine("     DocumentIssuanceHistoryId,");
                infoInsertSql.AppendLine("     ZalrarenDocumentId");
                infoInsertSql.AppendLine("  )");
                infoInsertSql.AppendLine("  Values");
                infoInsertSql.AppendLine("  (");
                infoInsertSql.AppendLine(string.Format("     {0}, ", historyId));
                infoInsertSql.AppendLine("     " + CommonUtil.QuotedString(docId));
                infoInsertSql.AppendLine("  ); ");
            }

            return QueryFactory.ExecuteBigInt(infoInsertSql.ToString()) > 0;
        }

        public override void LoadHistory()
        {
            DocumentIssuanceHistoryDao historyDao = new DocumentIssuanceHistoryDao();
            // Only the most recent history for this chart, date, wno and title is considered.
            this._history = historyDao.GetLast(chartNo, jsDate, wno, "진료비 세부내역서");
            if (this._history != null)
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
            // No cached list means no history was loaded, which counts as success.
            if (this._zalrarenDocumentInfoList == null)
                return true;

            try
            {
                // API호출 초기화
                ZalrarenDataServiceApiManager api = new ZalrarenDataServiceApiManager(ApiUrl.ServerType);
                String token = YsrAuthDataLoader.YsrAuthDataLoader.LoadAccessToken();
                api.Init(token, zalrarenReceptionId);

                // Documents are removed one by one; the first failing removal ends the loop and
                // returns false, and removals already made are not undone.
                if (this._zalrarenDocumentInfoList.Any())
                {
                    foreach (ZalrarenDocumentInfo item in this._zalrarenDocumentInfoList)
                    {
                        api.DocumentRemove(item.ZalrarenDocumentId);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                this.errorMessage = ex.Message;
                return false;
            }
        }

        public override bool DocumentIssuanceNeeds()
        {
            if (this._history != null)
            {
                // With prior history, a new issuance is needed only when the data hash changed;
                // for example, stored "AB12" and fresh "ab12" compare equal and give false.
                return !this.dataHashValue.Equals(this._history.HashValue, StringComparison.OrdinalIgnoreCase);
            }

            // Without history, issuance is needed whenever CreateFile produced at least one page.
            return this.pageCount > 0;
        }

        public override string GetImagePath()
        {
            // For example, two images "a.png" and "b.png" give "a.png, b.png".
            return string.Join(", ", imagePaths);
        }
        #endregion
    }
}
