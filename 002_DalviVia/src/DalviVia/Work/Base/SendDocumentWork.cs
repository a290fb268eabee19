/*
 * Base class for a document issuance job. It holds the visit identifiers: hospital, reception,
 * chart, visit date, wno, doctor and office. It also holds the file paths, page count, hash and
 * last error that derived jobs fill in. It declares the steps each document type implements, from
 * building the file and checking history to uploading, recording and deleting on Zalraren. Its two
 * constructors take the identifiers either as arguments or from a JSON object.
 */
using System;
using Newtonsoft.Json.Linq;

namespace DalviVia.Work.Base
{
    public abstract class SendDocumentWork
    {
        public string hospitalNo { get; set; }
        public string zalrarenReceptionId { get; set; }
        public string chartNo { get; set; }
        public DateTime jsDate { get; set; }
        public int wno { get; set; }
        public string doctorOfficeId { get; set; }
        public string doctorId { get; set; }
        public int pageCount { get; set; }
        /// <summary>
        /// Path, hash and error strings start empty rather than null, so derived code can test
        /// their Length without a null check.
        /// </summary>
        public string dataPath { get; set; } = string.Empty;
        public string pdfPath { get; set; } = string.Empty;
        public string dataHashValue { get; set; } = string.Empty;
        public string errorMessage { get; set; } = string.Empty;
        public bool IsVerified { get; set; }
        public string Name { get; set; }
        public abstract void SetName();
        public abstract bool IssuanceHistoryExists();
        public abstract bool CreateFile();
        public abstract bool SendToZalraren();
        public abstract bool SaveDocumentIssuanceHistory();
        public abstract void LoadHistory();
        public abstract bool DeleteIssuedDocumentOnZalraren();
        public abstract bool DocumentIssuanceNeeds();
        public abstract string GetImagePath();

        public SendDocumentWork(string hospitalNo, string zalrarenReceptionId, string chartNo, DateTime jsDate, int wno, string doctorOfficeId, string doctorId, bool isVerified)
        {
            this.hospitalNo = hospitalNo;
            this.zalrarenReceptionId = zalrarenReceptionId;
            this.chartNo = chartNo;
            this.jsDate = jsDate;
            this.wno = wno;
            this.doctorOfficeId = doctorOfficeId;
            this.doctorId = doctorId;
            IsVerified = isVerified;
            return;
        }

        /// <summary>
        /// Key names differ from the properties: hospitalId fills hospitalNo and jinryosilPcId
        /// fills doctorOfficeId. Only jinryosilPcId may be absent, which gives null; any other
        /// missing key makes ToString throw. IsVerified is not set here.
        /// </summary>
        public SendDocumentWork(JObject jObj)
        {
            this.hospitalNo = jObj.GetValue("hospitalId").ToString();
            this.zalrarenReceptionId = jObj.GetValue("zalrarenReceptionId").ToString();
            this.chartNo = jObj.GetValue("chartNo").ToString();
            this.jsDate = DateTime.Parse(jObj.GetValue("jsDate").ToString());
            this.wno = Int32.Parse(jObj.GetValue("wno").ToString());
            this.doctorOfficeId = jObj.GetValue("jinryosilPcId")?.ToString();
            this.doctorId = jObj.GetValue("doctorId").ToString();
        }
    }
}
