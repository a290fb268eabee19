/*
 * Runs a hidden Windows Forms window as a local TCP agent. It reads one JSON request per
 * connection and hands it to work objects that create and send receipts, prescriptions, metadata,
 * payment-plan changes and checkup data. The constructor makes sure two history tables exist and
 * hides the form. On load the listener binds to the loopback address and starts an accept loop.
 * AcceptCallback starts an async receive for each client, and DataReceived gathers bytes until the
 * JSON parses, then routes on its "command" field, falling back to a V2 work factory.
 * connectedClients is shared by the socket callbacks and the manual send handler, and AppendText
 * moves log lines onto the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using DalviVia;
using DalviVia.Consts;
using CydeDex.Factory;
using NorveTix.DataBase;
using DalviVia.Service;
using DalviVia.Utils;
using DalviVia.Work;
using DalviVia.Work.Base;
using DalviVia.WorkForCheckup;
using DalviVia.WorkV2;
using Zalraren.EMR.DataService;
using Zalraren.EMR.DataService.Model.Metadata;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using YsrAuthDataLoader;

namespace DalviVia
{
    public partial class ViewDalviVia : Form
    {
        /// <summary>
        /// Matches AppendText's signature so AppendText can pass itself to Control.Invoke when a
        /// socket callback thread writes to the log box.
        /// </summary>
        delegate void AppendTextDelegate(Control ctrl, string s);
        AppendTextDelegate _textAppender;
        /// <summary>
        /// Holds the clients currently being served. AcceptCallback adds each one; DataReceived
        /// removes it when its request ends or fails; OnSendData iterates it and drops sockets
        /// whose send throws.
        /// </summary>
        List<Socket> connectedClients = new List<Socket>();
        /// <summary>
        /// 10,240 bytes: the starting size of each connection's receive buffer, and the amount the
        /// buffer grows by when a request fills it.
        /// </summary>
        readonly int _bufferSize = 1024 * 10;
        /// <summary>
        /// Created unbound in the constructor; StartServer binds it and starts listening when the
        /// form loads.
        /// </summary>
        Socket mainSock;
        /// <summary>
        /// Set to IPAddress.Loopback in OnFormLoaded, before StartServer uses it to build the
        /// endpoint.
        /// </summary>
        IPAddress thisAddress;

        #region Initializing Method
        public ViewDalviVia()
        {
            try
            {
                InitializeComponent();

                // The tables are checked and created before the socket exists, so a database
                // failure here skips socket creation and goes straight to the catch below.
                if (!DatabaseTableExists("DocumentIssuanceHistory"))
                    CreateDBTableDocumentIssuanceHistory();
                if (!DatabaseTableExists("ZalrarenDocumentInfo"))
                    CreateDBTableZalrarenDocumentInfo();

                // Only constructed here; Bind, Listen and BeginAccept happen later in StartServer.
                mainSock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.IP);
                _textAppender = new AppendTextDelegate(AppendText);
                
                // Hides the agent window: it stays out of the taskbar, is invisible and fully
                // transparent, so it runs with no visible UI.
                ShowInTaskbar = false;
                Visible = false;
                Opacity = 0;
                
                // The owner form gets a tool-window border and no taskbar entry; it is never shown
                // and only serves as this form's Owner.
                Form emptyForm = new Form();
                emptyForm.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                emptyForm.ShowInTaskbar = false;
                this.Owner = emptyForm;
            }
            catch (Exception err)
            {
                // Any setup failure is only logged, so the form still loads and OnFormLoaded still
                // tries to start the server.
                LogService.Instance.WriteLog(err.Message);
            }
        }
        #endregion

        #region Core Process Methods
        #region 서버 세션 수립 방식으로 처리하는 함수
        /// <summary>
        /// 보험금 청구 서류 똑닥 번들 전송
        /// </summary>
        /// <param name="asyncObj">AsyncObject 객체</param>
        /// <param name="jObj">JSON 명령 객체</param>
        private void SendDocumentsForInsuranceClaim(AsyncObject asyncObj, JObject jObj)
        {
            // The client is disconnected before any work starts, so this command sends no reply;
            // DataReceived closes the socket once this method returns.
            asyncObj.WorkingSocket.Disconnect(false);

            // The jsDate, zalrarenReceptionId and patientChargeWithoutTaxableItem keys must be
            // present and parseable; a missing key makes GetValue return null and the ToString
            // call throw.
            DateTime jsDate = DateTime.Parse(jObj.GetValue("jsDate").ToString());
            string zalrarenReceptionId = jObj.GetValue("zalrarenReceptionId").ToString();
            int patientChargeWithoutTaxableItem = int.Parse(jObj.GetValue("patientChargeWithoutTaxableItem").ToString());
            AppendText(txtHistory, string.Format("PatientChargeWithoutTaxableItem = {0}", patientChargeWithoutTaxableItem));
            AppendText(txtHistory, "ZalrarenReceptionId = " + zalrarenReceptionId);

            // 날짜 검증하기.
            if (jsDate.Date.CompareTo(DateTime.Now.Date) != 0)
            {
                // Only requests dated the local current day go further. A jsDate from any other
                // day is dropped here without a log line: the buffer is cleared, the socket is
                // closed and removed from connectedClients.
                asyncObj.ClearBuffer();
                asyncObj.WorkingSocket.Close();
                connectedClients.Remove(asyncObj.WorkingSocket);
                return;
            }
            // The pharmacy copy of the prescription is made only when the visit info reports a
            // mobile prescription for a pharmacy; otherwise its array slot is null, and every
            // later loop skips null workers.
            GetZalrarenVisitInfo zalrarenVisitInfo = new GetZalrarenVisitInfo(zalrarenReceptionId);
            SendPrescriptionWork mobilePrescriptionWork = zalrarenVisitInfo.HasMobilePrescriptionForPharmacy()
                ? new SendPrescriptionWork(jObj, isThisForPharmacy: true)
                : null;

            // Order matters: the metadata below reads index 0 as the receipt, 1 as the detailed
            // expense statement and 2 as the prescription; index 3 is the optional pharmacy
            // prescription.
            SendDocumentWork[] workers = new SendDocumentWork[]
            {
                new SendMedicalReceiptWork(jObj),
                new SendDetailedMedicalExpenseWork(jObj, EnumCareServiceType.OutPatient),
                new SendPrescriptionWork(jObj, isThisForPharmacy: false),
                mobilePrescriptionWork,
            };

            // History loading and file creation run first, so the metadata and the send step below
            // work with each worker's state after those calls.
            LoadHistoryAndCreateFiles(workers);
            // Paper counts come from the first three workers only, so the pharmacy prescription at
            // index 3 never adds to the counts. The disease-code flag comes from the non-pharmacy
            // prescription worker.
            Metadata metaData = new Metadata()
            {
                PatientAmount = patientChargeWithoutTaxableItem,
                HasDieaseCode = (workers[2] as SendPrescriptionWork)?.diseaseCodeIncluded,
                PaperCount = new PaperCount()
                {
                    Fee = workers[0].pageCount,
                    FeeDetail = workers[1].pageCount,
                    Prescription = workers[2].pageCount,
                },

            };

            // Metadata is handled before any document is sent; SendDocumentAndSaveHistory runs
            // afterwards whether or not the metadata call succeeded.
            SetZalrarenMetaData(zalrarenReceptionId, metaData, workers);
            SendDocumentAndSaveHistory(workers);
        }

        /// <summary>
        /// For each non-null worker that reports issuance is needed, sends the document and then
        /// saves its issuance history; the save runs even when the send failed. For example, a
        /// failed send with a successful save logs only the send-failure line.
        /// </summary>
        private void SendDocumentAndSaveHistory(SendDocumentWork[] workers)
        {
            foreach (SendDocumentWork worker in workers)
            {
                if (worker == null)
                    continue;

                if (!worker.DocumentIssuanceNeeds())
                    continue;

                bool isSent = worker.SendToZalraren();
                bool isSaved = worker.SaveDocumentIssuanceHistory();
                // Identifies the worker in the log by its Name and wno, so each failure or success
                // line can be traced to one document.
                string wkInfo = "종류:" + worker.Name + ", 접수 번호:" + worker.wno.ToString();

                if (!isSent)
                    LogService.Instance.WriteLog("똑닥 전송 실패 - " + wkInfo);

                if (!isSaved)
                    LogService.Instance.WriteLog("서류 발급내역 저장 실패 - " + wkInfo);

                if (isSent && isSaved)
                    LogService.Instance.WriteLog("똑닥 전송 & 서류 발급내역 저장 성공 - " + wkInfo);
            }
        }


        // 서버 세션 수립 방식의 작업 - 사용 '실제' MetaData C/U
        private void SetZalrarenMetaData(string zalrarenReceptionId, Metadata metaData, SendDocumentWork[] workers)
        {
            bool isFirstTime = true;
            if (isFirstTime)
            {
                // Metadata goes out only when at least one of the three page counts is positive;
                // counts of 0, 0 and 0 send nothing. isFirstTime is passed as true, so
                // SendMetadata creates rather than changes the metadata.
                if (metaData.PaperCount.Fee > 0 || metaData.PaperCount.Prescription > 0 || metaData.PaperCount.FeeDetail > 0)
                    SendMetadata(zalrarenReceptionId, metaData, isFirstTime);

                return;
            }
            
            bool needToSendMetaData = false;
            foreach (SendDocumentWork worker in workers)
            {
                if (worker != null && worker.DocumentIssuanceNeeds ())
                {
                    worker.DeleteIssuedDocumentOnZalraren();
                    needToSendMetaData = true;
                }
            }

            if (needToSendMetaData)
                SendMetadata(zalrarenReceptionId, metaData, isFirstTime);
        }

        /// <summary>
        /// Builds a fresh API manager on every call, loads the access token, and must call Init
        /// with the reception id before SetMetadata or ChangeMetadata. isFirstTime chooses between
        /// create and change, and the returned id is written to the history box.
        /// </summary>
        private void SendMetadata(string zalrarenReceptionId, Metadata metaData, bool isFirstTime)
        {
            try
            {
                ZalrarenDataServiceApiManager dataServiceApiManager = new ZalrarenDataServiceApiManager(ApiUrl.ServerType);
                string accessToken = YsrAuthDataLoader.YsrAuthDataLoader.LoadAccessToken();

                dataServiceApiManager.Init(accessToken, zalrarenReceptionId);
                string result = isFirstTime ? dataServiceApiManager.SetMetadata(metaData) : dataServiceApiManager.ChangeMetadata(metaData);

                AppendText(txtHistory, "MetaData Id : " + result);
            }
            catch (Exception err)
            {
                // Failures here go only to the on-screen history box, not to LogService, and they
                // do not stop the document sends that follow.
                AppendText(txtHistory, "Exception : " + err.Message);
            }
        }
        #endregion
        #endregion

        #region Facilitate Methods
        /// <summary>
        /// For each non-null worker, loads its history and creates its files only when IsVerified
        /// is true afterwards; each creation result is logged with its image, data and pdf paths,
        /// page count and error message.
        /// </summary>
        private void LoadHistoryAndCreateFiles(SendDocumentWork[] workers)
        {
            foreach (SendDocumentWork worker in workers)
            {
                worker?.LoadHistory();

                if (worker?.IsVerified == true)
                {
                    bool result = worker.CreateFile();
                    AppendTextOfFileCreation(worker.Name, worker.GetImagePath(), worker.dataPath, worker.pdfPath, worker.pageCount, worker.errorMessage, result);
                }
            }
        }

        /// <summary>
        /// 파일(이미지, pdf, json) 생성시 로그 txt 내용
        /// </summary>
        /// <param name="title">타이틀</param>
        /// <param name="ImagePaths">이미지 파일 경로</param>
        /// <param name="dataPath">json데이터 파일 경로</param>
        /// <param name="pdfPath">pdf파일 경로</param>
        /// <param name="pageCnt">페이지수</param>
        /// <param name="err">오류</param>
        /// <param name="isSucceeded">성공/실패 여부</param>
        private void AppendTextOfFileCreation(string title, string ImagePaths, string dataPath, string pdfPath, int pageCnt, string err, bool isSucceeded)
        {
            // Builds a multi-line block starting with a blank line, so each creation report stands
            // apart from the entries around it.
            string test = "\r\n" + title + " : " + isSucceeded.ToString() + " > " + "\r\n" +
                                                "Image Path : " + ImagePaths + "\r\n" +
                                                "Data Path : " + dataPath + "\r\n" +
                                                "Pdf Path : " + pdfPath + "\r\n" +
                                                "Page Count : " + pageCnt.ToString() + "\r\n" +
                                                "Error Message : " + err + "\r\n";
            AppendText(txtHistory, test);
        }

        /// <summary>
        /// 로그 텍스트박스에 내용 추가
        /// </summary>
        private void AppendText(Control ctrl, string s)
        {
            // Socket callbacks run off the UI thread, so the call is re-run on the control's
            // thread through _textAppender; Invoke blocks the calling thread until the UI thread
            // has appended the text.
            if (ctrl.InvokeRequired)
            {
                ctrl.Invoke(_textAppender, new object[] { ctrl, s });
            }
            else
            {
                // The whole text is reassigned with the new entry after a newline, so the box
                // keeps growing for as long as the agent runs.
                string source = ctrl.Text;
                ctrl.Text = source + Environment.NewLine + s;
            }
        }

        /// <summary>
        /// 테이블 존재여부 체크
        /// </summary>
        /// <param name="tableName">체크 테이블명</param>
        /// <returns></returns>
        private bool DatabaseTableExists(string tableName)
        {
            // Counts catalog rows matching the table name. The PostgreSQL branch lowercases the
            // name, because unquoted identifiers are stored in lowercase, and looks only at
            // ordinary tables (relkind 'r') in any schema. The other branch queries sys.systable
            // by exact name.
            string chkSQL;
            if (ConnectionStringFactory.UsingPostgreSql)
            {
                tableName = tableName.ToLower();
                chkSQL = "\r\n" +
                         "select count(*) as cnt from pg_catalog.pg_class WHERE relkind = 'r' and relname = " + CommonUtil.QuotedString (tableName) + "\r\n";
            }
            else
            {
                chkSQL = "SELECT" +
                                        "   count(*) as cnt " +
                                        "FROM" +
                                        "   sys.systable " +
                                        "WHERE" +
                                        "   table_name = " + CommonUtil.QuotedString(tableName) + "; ";
            }
            // Any count above zero means the table exists; a zero count makes the constructor call
            // the matching create method.
            return Convert.ToInt32(QueryFactory.GetScalar(chkSQL)) > 0 ? true : false;
        }

        /// <summary>
        /// DocumentIssuanceHistory 테이블 생성
        /// </summary>
        private bool CreateDBTableDocumentIssuanceHistory()
        {
            // Both variants define the same sixteen columns with an identity primary key Id. The
            // PostgreSQL one creates it in schema dba with IF NOT EXISTS; the other has no such
            // guard and relies on the prior existence check.
            string createPhotoSQL;
            if (ConnectionStringFactory.UsingPostgreSql)
            {
                createPhotoSQL =
                    "\r\nCREATE TABLE IF NOT EXISTS dba.documentissuancehistory\r\n(\r\n    id bigint NOT NULL GENERATED BY DEFAULT AS IDENTITY(INCREMENT 1 START 1 MINVALUE 1 MAXVALUE 9223372036854775807 CACHE 1),\r\n    cno character varying(10) COLLATE pg_catalog.\"C\",\r\n    admopd smallint,\r\n    receiptid integer,\r\n    issuetype smallint,\r\n    title character varying(100) COLLATE pg_catalog.\"C\",\r\n    begindate date,\r\n    enddate date,\r\n    issueat timestamp without time zone,\r\n    deleteat timestamp without time zone,\r\n    isdeleted smallint NOT NULL,\r\n    cabinetfileid integer,\r\n    ubrssavepath character varying(250) COLLATE pg_catalog.\"C\",\r\n    hashvalue character varying(250) COLLATE pg_catalog.\"C\",\r\n    issueuserid character varying(10) COLLATE pg_catalog.\"C\",\r\n    billno bigint,\r\n    CONSTRAINT pk_documentissuancehistory_id PRIMARY KEY(id)\r\n)\r\n";
            }
            else
            {
                createPhotoSQL = "CREATE TABLE DocumentIssuanceHistory (" +
                                    "   Id bigint not null default autoincrement," +
                                    "   Cno varchar(10)," +
                                    "   AdmOpd tinyint," +
                                    "   ReceiptId integer," +
                                    "   IssueType tinyint," +
                                    "   Title varchar(100)," +
                                    "   BeginDate date," +
                                    "   EndDate date," +
                                    "   IssueAt datetime," +
                                    "   DeleteAt datetime," +
                                    "   IsDeleted bit," +
                                    "   CabinetFileId integer," +
                                    "   UBRSSavePath varchar(250)," +
                                    "   HashValue varchar(250)," +
                                    "   IssueUserId char(10)," +
                                    "   BillNo bigint," +
                                    "   PRIMARY KEY(Id) " +
                                    "); ";
            }

            // Returns true only when Execute returns 0; the constructor does not read this result.
            return QueryFactory.Execute(createPhotoSQL) == 0 ? true : false;
        }

        /// <summary>
        /// ZalrarenDocumentInfo 테이블 생성
        /// </summary>
        private bool CreateDBTableZalrarenDocumentInfo()
        {
            // Links a DocumentIssuanceHistory row to a document id of up to 50 characters; both
            // variants follow the same existence-check pattern as the table above.
            string createPhotoSQL;
            if (ConnectionStringFactory.UsingPostgreSql)
            {
                createPhotoSQL =
                    "\r\nCREATE TABLE IF NOT EXISTS dba.zalrarendocumentinfo\r\n(\r\n    id bigint NOT NULL GENERATED BY DEFAULT AS IDENTITY ( INCREMENT 1 START 1 MINVALUE 1 MAXVALUE 9223372036854775807 CACHE 1 ),\r\n    documentissuancehistoryid bigint NOT NULL,\r\n    zalrarendocumentid character varying(50) COLLATE pg_catalog.\"C\",\r\n    CONSTRAINT pk_zalrarendocumentinfo_id PRIMARY KEY(id)\r\n)\r\n";
            }
            else
            {
                createPhotoSQL = "CREATE TABLE ZalrarenDocumentInfo(" +
                                    "   Id bigint not null default autoincrement," +
                                    "   DocumentIssuanceHistoryId bigint not null," +
                                    "   ZalrarenDocumentId varchar(50)," +
                                    "   PRIMARY KEY(Id) " +
                                    "); ";
            }
            return QueryFactory.Execute(createPhotoSQL) == 0 ? true : false;
        }


        #endregion

        #region Event Handler
        /// <summary>
        /// Standard designer disposal: releases the component container, then lets the base Form
        /// dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void OnFormLoaded(object sender, EventArgs e)
        {
            // Binding to loopback means only processes on the same machine can connect. The
            // address must be set before StartServer builds its endpoint.
            this.thisAddress = IPAddress.Loopback;
            this.txtAddress.Text = this.thisAddress.ToString();
            StartServer();
            AppendText(txtHistory, string.Format("API URL : {0}", ApiUrl.zalrarenReceptionApiUrl) );
        }

        /// <summary>
        /// Takes the port from the text box, shows an error and selects the text when it is not an
        /// integer, then binds, listens and starts accepting the same way StartServer does.
        /// </summary>
        private void BeginStartServer(object sender, EventArgs e)
        {
            int portNo;
            if (!int.TryParse(this.txtPort.Text, out portNo))
            {
                MsgBoxHelper.Error("포트 번호가 잘못 입력되었거나 입력되지 않았습니다.", MessageBoxButtons.OK);
                this.txtPort.Focus();
                this.txtPort.SelectAll();
                return;
            }
            var endPoint = new IPEndPoint(this.thisAddress, portNo);
            this.mainSock.Bind(endPoint);
            this.mainSock.Listen(10);
            this.mainSock.BeginAccept(new AsyncCallback(AcceptCallback), null);
        }

        private void StartServer()
        {
            // The port comes from ServerSetting and is shown in the port box. Listen(10) lets up
            // to ten pending connections wait, and BeginAccept starts the accept loop that
            // AcceptCallback keeps going.
            int port = ServerSetting.port;
            this.txtPort.Text = port.ToString();
            var endPoint = new IPEndPoint(this.thisAddress, port);
            this.mainSock.Bind(endPoint);
            this.mainSock.Listen(10);
            this.mainSock.BeginAccept(new AsyncCallback(AcceptCallback), null);
            string logMessage = string.Format("에이전트 시작, Port : {0}", port);
            // The on-screen line says the server started, while the file log records the agent
            // start and the API URL.
            AppendText(txtHistory, "서버 시작, Port : " + port.ToString());

            LogService.Instance.WriteLog(logMessage);
            LogService.Instance.WriteLog("API URL : " + ApiUrl.zalrarenReceptionApiUrl);
        }

        private void AcceptCallback(IAsyncResult ar)
        {
            // Completes this accept and at once re-arms BeginAccept, so new clients can connect
            // while this one is being served.
            Socket joiningSocket = mainSock.EndAccept(ar);
            mainSock.BeginAccept(AcceptCallback, null);

            // Each connection gets its own AsyncObject with a fresh 10,240-byte buffer, so
            // requests from different clients never share buffer state.
            AsyncObject asyncObj = new AsyncObject(_bufferSize);
            asyncObj.WorkingSocket = joiningSocket;
            connectedClients.Add(joiningSocket);
            AppendText(txtHistory, string.Format("클라이언트 (@ {0})가 연결되었습니다.", joiningSocket.RemoteEndPoint));

            // Receives into the whole buffer from offset 0; DataReceived continues from the
            // result.
            asyncObj.WorkingSocket.BeginReceive(asyncObj.Buffer, 0, asyncObj.Buffer.Length, SocketFlags.None, DataReceived, asyncObj);
        }
        
        private void DataReceived(IAsyncResult ar)
        {
            // 서버에서 받은 데이터의 처리
            AsyncObject obj = (AsyncObject)ar.AsyncState;
            // A count of zero means the peer closed the connection, so the buffer is cleared, the
            // socket is closed and it is dropped from the client list.
            int received = obj.WorkingSocket.EndReceive(ar);
            if (received <= 0)
            {
                obj.ClearBuffer();
                obj.WorkingSocket.Close();
                connectedClients.Remove(obj.WorkingSocket);
                return;
            }

            StringBuilder strData = new StringBuilder();
            // Decodes the whole buffer rather than just the received count and trims trailing
            // NULs, so bytes past the data must still be zero. Each call decodes from offset 0, so
            // data gathered over several receives is parsed as one string.
            strData.Append(Encoding.Default.GetString(obj.Buffer).TrimEnd('\0'));
            LogService.Instance.WriteLog(string.Format("Data Recived from {0}>{1}{2}", obj.WorkingSocket.RemoteEndPoint, Environment.NewLine, strData.ToString()));
            AppendText(txtHistory, strData.ToString());
            LogService.Instance.WriteLog("Received Data : " + Environment.NewLine + strData.ToString());

            // Json오브젝트 변환
            JObject jObj;
            try
            {
                jObj = JObject.Parse(strData.ToString());
            }
            catch (Exception err)
            {
                // 요청이 버퍼보다 길거나 여러 조각으로 나뉘어 와서 JSON 이 아직 끝나지 않았으면 이어지는 데이터를 마저 받는다
                int receivedLength = Array.IndexOf(obj.Buffer, (byte)0) < 0 ? obj.Buffer.Length : Array.IndexOf(obj.Buffer, (byte)0);
                // Keeps receiving only for a JSON syntax error when the socket becomes readable
                // within one second (1,000,000 microseconds) and has bytes available; any other
                // failure is logged and the connection is closed.
                if (err is JsonReaderException && obj.WorkingSocket.Poll(1000000, SelectMode.SelectRead) && obj.WorkingSocket.Available > 0)
                {
                    if (receivedLength == obj.Buffer.Length)
                        Array.Resize(ref obj.Buffer, obj.Buffer.Length + _bufferSize);
                    obj.WorkingSocket.BeginReceive(obj.Buffer, receivedLength, obj.Buffer.Length - receivedLength, SocketFlags.None, DataReceived, obj);
                    return;
                }
                LogService.Instance.WriteLog("Received Data Converting Error : " + Environment.NewLine + err.Message);
                obj.ClearBuffer();
                obj.WorkingSocket.Close();
                connectedClients.Remove(obj.WorkingSocket);
                return;
            }

            // Command 구분
            JToken command = jObj.GetValue("command");
            // Every request needs a "command" key; without it, command is null and the ToString
            // calls throw.
            LogService.Instance.WriteLog("Identified Command : " + command.ToString());
            if (command.ToString() == "ChangeZalrarenPaymentPlan")
            {
                // 'ChangeZalrarenPaymentPlan' 처리
                string hospitalId = jObj.GetValue("hospitalId").ToString();
                string zalrarenReceptionId = jObj.GetValue("zalrarenReceptionId").ToString();
                // Plan and reason arrive as integers and are cast to the enums without a range
                // check.
                EnumPaymentPlan zalrarenPaymentPlan = (EnumPaymentPlan)(int.Parse(jObj.GetValue("zalrarenPaymentPlan").ToString()));
                EnumPaymentPlanChangeReason reason = (EnumPaymentPlanChangeReason)(int.Parse(jObj.GetValue("zalrarenPaymentPlanChangeReason").ToString()));

                // 수납계획 변경 작업
                // 에러가 났을 시 1번 더 실행한다.
                ChangeZalrarenPaymentPlanWork dWork = new ChangeZalrarenPaymentPlanWork(hospitalId, zalrarenReceptionId, zalrarenPaymentPlan, reason);
                // The work runs at most twice: a second time only when the first attempt reports
                // failure.
                dWork.Work();
                if (!dWork.workResult)
                    dWork.Work();

                JObject returnJson = JObject.FromObject(new
                {
                    isSuccess = dWork.workResult,
                    message = dWork.errorMessage
                });

                AppendText(txtHistory, "ResponseJSON > " + Environment.NewLine + returnJson.ToString());

                // Send
                byte[] byData = Encoding.Default.GetBytes(returnJson.ToString());
                // Replies with isSuccess and message as JSON in Encoding.Default, then closes the
                // socket.
                obj.WorkingSocket.Send(byData);
                obj.WorkingSocket.Close();
            }
            else if (command.ToString() == "SendMedicalReceipt")
            {
                // Disconnects before working, so the client gets no reply for this command.
                obj.WorkingSocket.Disconnect(false);
                SendMedicalReceiptWork sendMRWork = new SendMedicalReceiptWork(
                    jObj.GetValue("hospitalId").ToString(),
                    jObj.GetValue("zalrarenReceptionId").ToString(),
                    jObj.GetValue("chartNo").ToString(),
                    DateTime.Parse(jObj.GetValue("jsDate").ToString()),
                    int.Parse(jObj.GetValue("wno").ToString()),
                    jObj.GetValue("jinryosilPcId").ToString(),
                    jObj.GetValue("doctorId").ToString(),
                    true);
                // Tries at most three times and stops at the first attempt whose Work returns
                // true; each attempt's paths, document id and error are logged.
                for (int reExe = 0; reExe < 3; reExe++)
                {
                    if (!sendMRWork.Work())
                    {
                        AppendText(txtHistory,
                            "SendMecialReceiptWork Return : False > " + Environment.NewLine +
                            "Image Path : " +
                            sendMRWork.imagePath + Environment.NewLine + "Data Path : " + sendMRWork.dataPath +
                            Environment.NewLine + "Document Id : " + sendMRWork.documentId + Environment.NewLine +
                            "Error Message : " +
                            sendMRWork.errorMessage);
                    }
                    else
                    {
                        AppendText(txtHistory,
                            "SendMecialReceiptWork Return : True > " + Environment.NewLine +
                            "Image Path : " +
                            sendMRWork.imagePath + Environment.NewLine + "Data Path : " + sendMRWork.dataPath +
                            Environment.NewLine + "Document Id : " + sendMRWork.documentId + Environment.NewLine +
                            "Error Message : " +
                            sendMRWork.errorMessage);
                        break;
                    }
                }

                // The saved status depends on whether a document id was obtained, not on Work's
                // return value; for example, three failed attempts that leave documentId empty
                // save Fail.
                if (string.IsNullOrEmpty(sendMRWork.documentId))
                {
                    sendMRWork.SaveResult(EnumTrasmitToZalrarenStatus.Fail);
                }
                else
                {
                    sendMRWork.SaveResult(EnumTrasmitToZalrarenStatus.Success);
                }
                obj.WorkingSocket.Close();
            }
            else if (command.ToString() == "SendDocumentsForInsuranceClaim")
            {
                SendDocumentsForInsuranceClaim(obj, jObj);
                obj.WorkingSocket.Close();
            }
            else if (command.ToString() == "CreateZalrarenCheckupReservation")
            {
                LogService.Instance.WriteLog("Begin Command : " + command.ToString());
                // The checkup work objects receive the AsyncObject and the raw JSON text, so they
                // read their own fields and can answer on the connection themselves.
                CreateZalrarenCheckupReservationWork dWork = new CreateZalrarenCheckupReservationWork(obj, strData.ToString());
                dWork.Work();
                obj.WorkingSocket.Close();
                LogService.Instance.WriteLog("End Command : " + command.ToString());
            }
            else if (command.ToString() == "SendCheckupQuestionnaire")
            {
                LogService.Instance.WriteLog("Begin Command : " + command.ToString());
                SendCheckupQuestionnaireWork dWork = new SendCheckupQuestionnaireWork(obj, strData.ToString());
                dWork.Work();
                LogService.Instance.WriteLog("End Command : " + command.ToString());
            }
            else if (command.ToString() == "GetCheckupQuestionnaireFillOutStatus")
            {
                LogService.Instance.WriteLog("Begin Command : " + command.ToString());
                GetCheckupQuestionnaireFillOutStatusWork dWork = new GetCheckupQuestionnaireFillOutStatusWork(obj, strData.ToString());
                dWork.Work();
                LogService.Instance.WriteLog("End Command : " + command.ToString());
            }
            else if (command.ToString() == "GetCheckupQuestionnaireFillOutStatusInBatches")
            {
                LogService.Instance.WriteLog("Begin Command : " + command.ToString());
                GetCheckupQuestionnaireFillOutStatusInBatchesWork dWork = new GetCheckupQuestionnaireFillOutStatusInBatchesWork(obj, strData.ToString());
                dWork.Work();
                obj.WorkingSocket.Close();
                LogService.Instance.WriteLog("End Command : " + command.ToString());
            }
            else if (command.ToString() == "GetCheckupQuestionnaireResult")
            {
                LogService.Instance.WriteLog("Begin Command : " + command.ToString());
                GetCheckupQuestionnaireResultWork dWork = new GetCheckupQuestionnaireResultWork(obj, strData.ToString());
                dWork.Work();
                obj.WorkingSocket.Close();
                LogService.Instance.WriteLog("End Command : " + command.ToString());
            }
            else if (command.ToString() == "SendCheckupResult")
            {
                LogService.Instance.WriteLog("Begin Command : " + command.ToString());
                SendCheckupResultWork dWork = new SendCheckupResultWork(obj, strData.ToString());
                dWork.Work();
                obj.WorkingSocket.Close();
                LogService.Instance.WriteLog("End Command : " + command.ToString());
            }
            else
            {
                // 업데이트 된 타입의 에이전트 일감
                // 위에 기존에 구성한 일감에 대한 식별이 이루어진 뒤에만 아래의 작업이 일어나야 합니다.
                WorkFactoryV2 workFactory = new WorkFactoryV2();
                BaseWorkV2 workV2 = workFactory.CreateWork(strData.ToString());
                if (workV2 == null)
                {
                    LogService.Instance.WriteLog("유효한 Operator 없음 : " + command.ToString());
                    obj.ClearBuffer();
                    obj.WorkingSocket.Close();
                    connectedClients.Remove(obj.WorkingSocket);
                    return;
                }

                // The V2 work gets the client socket before Execute, so it can write its own
                // response.
                workV2.SetClientSocket(obj.WorkingSocket);
                workV2.Execute();
            }
            // No new receive is started after a command, so each connection carries a single
            // request; its buffer is cleared and its socket leaves the client list.
            obj.ClearBuffer();
            
            connectedClients.Remove(obj.WorkingSocket);
        }
        
        private void OnSendData(object sender, EventArgs e)
        {
            // Sending needs a bound listener; IsBound stays false until StartServer or
            // BeginStartServer has called Bind.
            if (!this.mainSock.IsBound)
            {
                MsgBoxHelper.Warn("서버가 실행되고 있지 않습니다!");
                return;
            }

            string str = txtTTS.Text.Trim();
            if (string.IsNullOrEmpty(str))
            {
                MsgBoxHelper.Warn("텍스트가 입력되지 않았습니다!");
                this.txtTTS.Focus();
                return;
            }

            byte[] bDts = Encoding.Default.GetBytes(this.thisAddress.ToString() + "\u0001" + str);
            

            // Iterates backwards so RemoveAt on a failed socket does not shift the clients still
            // to be visited; a socket whose send throws is disposed, with errors ignored, and then
            // removed.
            for (int i = this.connectedClients.Count - 1; i >= 0; i--)
            {
                Socket sckt = this.connectedClients[i];
                try
                {
                    sckt.Send(bDts);
                }
                catch
                {
                    try { sckt.Dispose(); }
                    catch { }
                    this.connectedClients.RemoveAt(i);
                }
            }

            // Echoes what was sent into the history box and clears the input box for the next
            // message.
            AppendText(txtHistory, string.Format("[보냄]{0}: {1}", this.thisAddress.ToString(), str));
            this.txtTTS.Clear();
        }
        #endregion

    }
}
