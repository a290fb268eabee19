/*
 * Registers outpatient receipts for a kiosk or consultation-room PC through
 * AlromexMobileSelfCounterMethods, writes receipt and reservation states to the store behind
 * IZalraRenService, and starts outbound notifications. The counter-facing methods share one
 * pattern: find the PC by ID in GetAllPcs, pass its PcID and SubManagerUserID with an input string
 * joined by SplitChar2, then read a JSON reply whose FailReason selects the result type.
 * DoReceiptRsv then links the reservation through UpdateReservationJsStatus. Both waiting-message
 * methods hand their data to PostMobileReceiptDataWithoutWaiting, which starts a separate sender
 * process. Other notifications go through tasks queued on ZalrarenTaskManager or through
 * GlobalUtil's sender call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using AutoMapper;
using Newtonsoft.Json;
using CalveRia.AutoMapperProfile;
using CalveRia.DI;
using CalveRia.Model;
using CalveRia.Service.Base;
using CalveRia.Util;
using CalveRia.Workflow.Base;
using LanmeVia.CommonType;
using LanmeVia.Constant;
using LanmeVia.Helper;
using LanmeVia.Log;
using LanmeVia.Util;
using NorveTix.Model;
using QuadeRo.EMRModel;
using PatientClasses = LanmeVia.CommonType.PatientClasses;
using AlromexReceiptResultTypes = LanmeVia.CommonType.AlromexReceiptResultTypes;
using ZalraRenReceipt = CalveRia.Model.ZalraRenReceipt;
using ZalraRenRsv = CalveRia.Model.ZalraRenRsv;

namespace CalveRia.Workflow
{
    /// <summary>
    /// 접수 업무 흐름
    /// </summary>
    public class ReceiptWorkflow : IReceiptWorkflow
    {
        /// <summary>
        /// Each service is resolved from KernelFactory when the instance is constructed, so one
        /// workflow object keeps the same service instances for all its calls. The empty
        /// constructor below relies entirely on these initializers.
        /// </summary>
        private readonly IZalraRenService _zalraRenService = KernelFactory.GetInstance<IZalraRenService>();
        private readonly IEncounterService _encounterService = KernelFactory.GetInstance<IEncounterService>();
        private readonly IPcService _pcService = KernelFactory.GetInstance<IPcService>();
        private readonly IRouteService _routeService = KernelFactory.GetInstance<IRouteService>();
        private readonly IOptionService _optionService = KernelFactory.GetInstance<IOptionService>();
        private readonly IPatientService _patientService = KernelFactory.GetInstance<IPatientService>();
        private readonly ISchedService _schedService = KernelFactory.GetInstance<ISchedService>();

        // Rx 접수
        private readonly IMapper rMapper = new Mapper(new MapperConfiguration(cfg =>
        {
            // Each mapper has its own configuration holding a single profile. rMapper maps
            // encounters and charts onto Receipt in GetReceipts, dMapper builds ZalraRenReceipt in
            // SaveReceiptionInfo, and drMapper builds ZalraRenRsv in SaveRsvInfo.
            cfg.AddProfile<ReceiptProfile>();
        }));

        // D.Doc.Doc 접수 등록
        private readonly IMapper dMapper = new Mapper(new MapperConfiguration(cfg =>
        {
            cfg.AddProfile<ZalraRenReceiptProfile>();
        }));

        // D.Doc.Doc 예약 등록
        private readonly IMapper drMapper = new Mapper(new MapperConfiguration(cfg =>
        {
            cfg.AddProfile<ZalraRenRsvProfile>();
        }));

        public ReceiptWorkflow()
        {
        }

        /// <summary>
        /// 진료접수 등록 여부 조회
        /// </summary>
        /// <param name="patientNumber"></param>
        /// <param name="pcID"></param>
        /// <returns></returns>
        public bool CheckHaveReception(string patientNumber, string pcID)
        {
            // The start and end log lines carry the method name and local time. The finally block
            // writes the end line even when a service call throws.
            LogService.Instance.Info(string.Format("========={0} 시작: {1}===========", nameof(CheckHaveReception), DateTime.Now));
            try
            {
                bool isApply = false;
                var pcs = _pcService.GetAllPcs();
                // Only a PC flagged as a consultation room can match, and IDs are compared
                // case-insensitively. A null pcID gives a null comparison value, so nothing
                // matches and the method returns false without calling the counter.
                var pc = pcs.FirstOrDefault(x => x.PcID.ToUpper().Equals(pcID?.ToUpper()) && x.IsConsultationRoom);
                if (pc != null)
                {
                    string outputData = string.Empty;
                    // The PC's Subject enum value is sent as a two-digit string, so subject 3
                    // becomes "03". The boolean from the counter is returned as-is, and outputData
                    // is not read.
                    isApply = AlromexMobileSelfCounterMethods.CheckHaveReception(patientNumber, ((int)pc.Subject).ToString("D2"), ref outputData);
                }
                return isApply;
            }
            finally
            {
                LogService.Instance.Info(string.Format("========={0} 종료: {1}===========", nameof(CheckHaveReception), DateTime.Now));
            }
        }



        /// <summary>
        /// 진료접수 등록
        /// <para>bit OP_RegistReceipt(string patno, string kioskid, string submanagerid, string userinput, ByRef string ouployload);</para>
        /// </summary>
        /// <param name="receipt">접수 정보</param>
        /// <param name="chart">차트 정보</param>
        /// <param name="isUsingAuth">인증 대상인지 여부</param>
        /// <returns>성공 여부(result == 0 : 성공, result == 1 : PC 등록 안되어있음, result == 2 : 이미 오늘 접수 함)</returns>
        public AlromexReceiptResultTypes DoReceipt(Receipt receipt, Chart chart, bool isUsingAuth)
        {
            LogService.Instance.Info(string.Format("========={0} 시작: {1}===========", nameof(DoReceipt), DateTime.Now));
            try
            {
                var pcs = _pcService.GetAllPcs();
                // Unlike CheckHaveReception, any PC whose ID matches receipt.key qualifies,
                // whether or not it is a consultation room. Its PcID and SubManagerUserID identify
                // the kiosk to the counter call.
                var pc = pcs.FirstOrDefault(x => x.PcID.ToUpper().Equals(receipt.key.ToUpper()));
                if (pc != null)
                {
                    string outputData = string.Empty;
                    // The counter input is the symptom text and the auth flag joined with
                    // SplitChar2, with the flag written as 1 or 0 by Convert.ToInt32. For example,
                    // symptom "cough" with auth on gives "cough", the separator, then "1".
                    string inputData = string.Join(LanmeVia.Constant.Constants.Literals.Symbols.SplitChar2.ToString(), LanmeVia.Helper.StringHelper.ToEmptyString(receipt.symptomText), Convert.ToInt32(isUsingAuth));
                    bool isSucceed = AlromexMobileSelfCounterMethods.Receipt(chart.chartNo, pc.PcID, pc.SubManagerUserID, inputData, ref outputData);
                    LogService.Instance.Info($"[{nameof(DoReceipt)} outputData]: {outputData}");
                    // The reply JSON is parsed into an anonymous type with string fields Wno,
                    // WaitRank and FailReason. On success those fields are read directly, while
                    // the failure path checks obj for null before reading FailReason.
                    var obj = JsonConvert.DeserializeAnonymousType(outputData, new { Wno = "", WaitRank = "", FailReason = "" });
                    if (isSucceed)
                    {
                        receipt.id = obj.Wno;
                        // Convert.ToInt32 turns a null WaitRank into 0 and throws FormatException
                        // on non-numeric text. The caller's receipt object is updated in place
                        // with the issued number and queue rank.
                        receipt.treatWaiting = Convert.ToInt32(obj.WaitRank);

                        LogService.Instance.Info("[UpdateDefaultPcId] Prepare");
                        LogService.Instance.Info("[UpdateDefaultPcId] Done");
                    }
                    else
                    {
                        if (obj != null)
                        {
                            // FailReason "2" maps to AlreadyHasTreatWaiting and "3" maps to
                            // DoNotHaveRoute. Any other reason, or output that parses to null,
                            // falls through to FailAuth.
                            if (obj.FailReason == "2")
                            {
                                return AlromexReceiptResultTypes.AlreadyHasTreatWaiting;
                            }
                            else if (obj.FailReason == "3")
                            {
                                return AlromexReceiptResultTypes.DoNotHaveRoute;
                            }
                        }
                        return AlromexReceiptResultTypes.FailAuth;
                    }
                    return AlromexReceiptResultTypes.Success;
                }
                else
                {
                    // This is returned without any counter call when no PC ID matches receipt.key.
                    return AlromexReceiptResultTypes.NotHaveRightPc;
                }
            }
            finally
            {
                LogService.Instance.Info(string.Format("========={0} 종료: {1}===========", nameof(DoReceipt), DateTime.Now));
            }
        }

        public AlromexReceiptResultTypes DoReceiptRsv(string rKey, string rTime, Receipt receipt, Chart chart, bool isUsingAuth, StringBuilder wno, StringBuilder jsyear)
        {
            // Unlike DoReceipt there is no try/finally here. The END line is written only on the
            // success path, so failure returns, the missing-PC return and exceptions leave only
            // the START line in the log.
            LogService.Instance.Info("========================================DoReceiptRsv START========================================");
            var pcs = _pcService.GetAllPcs();
            var pc = pcs.FirstOrDefault(x => x.PcID.ToUpper().Equals(receipt.key.ToUpper()));
            if (pc != null)
            {
                string outputData = string.Empty;
                // The input adds the reservation time rTime as a third field, after the symptom
                // text and the 1/0 auth flag, with every field separated by SplitChar2.
                string inputData = string.Join(LanmeVia.Constant.Constants.Literals.Symbols.SplitChar2.ToString(), LanmeVia.Helper.StringHelper.ToEmptyString(receipt.symptomText), Convert.ToInt32(isUsingAuth), rTime);
                bool isSucceed = AlromexMobileSelfCounterMethods.ReceiptRsv(chart.chartNo, pc.PcID, pc.SubManagerUserID, inputData, ref outputData);
                var obj = JsonConvert.DeserializeAnonymousType(outputData, new { Wno = "", WaitRank = "", FailReason = "", JsYear = "" });
                if (isSucceed)
                {
                    receipt.id = obj.Wno;
                    receipt.treatWaiting = Convert.ToInt32(obj.WaitRank);

                    // On success the reservation rKey is linked to the issued number and year
                    // before they are appended to the caller's builders. Wno and JsYear must be
                    // numeric here, or Convert.ToInt32 throws before anything is appended.
                    UpdateReservationJsStatus(rKey, Convert.ToInt32(obj.Wno), Convert.ToInt32(obj.JsYear));
                    // Values are appended, not assigned, so callers must pass empty builders to
                    // read only this call's results.
                    wno.Append(obj.Wno);
                    jsyear.Append(obj.JsYear);
                }
                else
                {
                    if (obj != null)
                    {
                        if (obj.FailReason == "2")
                        {
                            return AlromexReceiptResultTypes.AlreadyHasTreatWaiting;
                        }
                        else if (obj.FailReason == "3")
                        {
                            return AlromexReceiptResultTypes.DoNotHaveRoute;
                        }
                    }
                    return AlromexReceiptResultTypes.FailAuth;
                }

                // The logged name is DoReceipt, so this line looks the same as DoReceipt's own
                // output log.
                LogService.Instance.Info($"[{nameof(DoReceipt)} outputData]: {outputData}");
                LogService.Instance.Info("========================================DoReceiptRsv END========================================");
                return AlromexReceiptResultTypes.Success;
            }
            else
            {
                return AlromexReceiptResultTypes.NotHaveRightPc;
            }
        }

        public AlromexReceiptResultTypes DoReceiptSched(string rTime, Receipt receipt, Chart chart, bool isUsingAuth, StringBuilder wno, StringBuilder waitRank, StringBuilder jsyear)
        {
            LogService.Instance.Info("========================================DoReceiptSched START========================================");
            var pcs = _pcService.GetAllPcs();
            var pc = pcs.FirstOrDefault(x => x.PcID.ToUpper().Equals(receipt.key.ToUpper()));
            if (pc != null)
            {
                string outputData = string.Empty;
                // The builders are cleared only after the PC is found, so on NotHaveRightPc they
                // keep whatever the caller put in them.
                wno.Clear();
                waitRank.Clear();
                jsyear.Clear();

                string inputData = string.Join(LanmeVia.Constant.Constants.Literals.Symbols.SplitChar2.ToString(), LanmeVia.Helper.StringHelper.ToEmptyString(receipt.symptomText), Convert.ToInt32(isUsingAuth), rTime);
                // The input layout is the same as in DoReceiptRsv, but this path updates no
                // reservation record. It also returns WaitRank through its own builder.
                bool isSucceed = AlromexMobileSelfCounterMethods.ReceiptSched(chart.chartNo, pc.PcID, pc.SubManagerUserID, inputData, ref outputData);
                var obj = JsonConvert.DeserializeAnonymousType(outputData, new { Wno = "", WaitRank = "", FailReason = "", JsYear = "" });
                if (isSucceed)
                {
                    receipt.id = obj.Wno;
                    receipt.treatWaiting = Convert.ToInt32(obj.WaitRank);

                    wno.Append(obj.Wno);
                    waitRank.Append(obj.WaitRank);
                    jsyear.Append(obj.JsYear);
                }
                else
                {
                    if (obj != null)
                    {
                        if (obj.FailReason == "2")
                        {
                            return AlromexReceiptResultTypes.AlreadyHasTreatWaiting;
                        }
                        else if (obj.FailReason == "3")
                        {
                            return AlromexReceiptResultTypes.DoNotHaveRoute;
                        }
                    }
                    return AlromexReceiptResultTypes.FailAuth;
                }

                LogService.Instance.Info($"[{nameof(DoReceipt)} outputData]: {outputData}");
                LogService.Instance.Info("========================================DoReceiptSched END========================================");
                return AlromexReceiptResultTypes.Success;
            }
            else
            {
                return AlromexReceiptResultTypes.NotHaveRightPc;
            }
        }

        /// <summary>
        /// 특정 환자의 특정일의 진료 접수 목록 조회
        /// </summary>
        /// <param name="chart">차트</param>
        /// <param name="jsDateTime">접수일자</param>
        /// <returns>진료 접수 목록을 담은 <see cref="System.Collections.Generic.IEnumerable{Receipt}">IEnumerable&lt;Receipt&gt;</see></returns>
        public IEnumerable<Receipt> GetReceipts(Chart chart, DateTime jsDateTime)
        {
            // Encounters are fetched for a single day, with jsDateTime as both start and end, and
            // kept only for this chart when a consultation room is set. Each is mapped to a
            // Receipt, then the chart is mapped onto that same Receipt, so chart values overwrite
            // encounter values where both are mapped.
            var receipts = _encounterService.GetEncounters(PatientClasses.Outpatient, jsDateTime, jsDateTime)
                .Where(x => x.PatientNumber.Equals(chart.chartNo) && !string.IsNullOrEmpty(x.ConsultationRoom))
                .Select(src => rMapper.Map<Receipt>(src)).Select(src => rMapper.Map(chart, src));
            // GetEncounters runs immediately, but the filter and both mappings are deferred and
            // run again on every enumeration of the returned sequence.
            return receipts;
        }

        /// <summary>
        /// 진료 대기 번호 등록 후, 진료 대기 병원 정보에 진료 시간을 업데이트
        ///  - D.Doc.Doc의 경우 진료 대기 병원 정보를 보여줄 때, 진료 대기 목록이 JS_TIME (접수 일시)가 아닌 
        ///    VISIT_TIME(진료 대기 시작 일시)순으로 정렬됨
        /// </summary>
        /// <param name="jKey"></param>
        public void UpdateJsTimeToVisitTime(string jKey)
        {
            // The stored receipt's Jsyear and Wno strings are converted to int to key both
            // updates, and a null string becomes 0.
            var work1 = _zalraRenService.GetZalraRenReceipt(jKey);
            // D.Doc.Doc에서는 VISIT_TIME을 기준으로 진료 대기 정렬
            _encounterService.UpdateJsTime(PatientClasses.Outpatient, Convert.ToInt32(work1.Jsyear), Convert.ToInt32(work1.Wno), GlobalUtil.GetOperatingDatetime());
            // The encounter row and the route row are both stamped with the operating date-time,
            // each call asking GlobalUtil separately.
            _routeService.UpdateJsTIme(PatientClasses.Outpatient, Convert.ToInt32(work1.Jsyear), Convert.ToInt32(work1.Wno), GlobalUtil.GetOperatingDatetime());
        }

        /// <summary>
        /// 진료 대기 번호 상태에 따른 D.Doc.Doc 상태변화
        /// </summary>
        /// <param name="jKey"></param>
        /// <param name="state"></param>
        /// <param name="receiptType"></param>
        public bool UpdateReceiptStatus(string jKey, string state, AlromexZalrarenReceiptTypes receiptType)
        {
            // The status is written to the store synchronously before the notification is queued.
            // The stored state is therefore in place whatever happens to the worker call.
            var receipt = new ZalraRenReceipt
                          {
                              Jkey = jKey,
                              StatusStr = state,
                              ReceiptType = receiptType
                          };
            _zalraRenService.UpdateReceiptStatus(receipt);

            try
            {
                // The Task is constructed unstarted, so when it runs is up to ZalrarenTaskManager.
                // Exceptions from queueing are discarded, and the method returns true whenever the
                // store update does not throw.
                ZalrarenTaskManager.Set(new System.Threading.Tasks.Task(() =>
                {
                    CalveRia.Util.ZalrarenImplMethods.ExecuteZalrarenWorker(LanmeVia.Constant.Constants.Literals.Commands.PoststausWithJKey, jKey);
                }));
            }
            catch (Exception)
            {
            }
             
            return true;
        }

        /// <summary>예약 접수 시 예약 소켓 업데이트</summary>
        public void UpdateReservationJsStatus(string rKey, int rWNo, int rJsYear)
        {
            // The reservation record receives the receipt number and year issued by the counter,
            // keyed by rKey.
            var jsRsv = new ZalraRenRsv
                        {
                            Rkey = rKey,
                            Wno = rWNo,
                            Jsyear = rJsYear
                        };
            _zalraRenService.UpdateRsvWno(jsRsv);
            // Unlike UpdateReservationStatus, the sender runs inline here, with the PutRsvState
            // command and rKey separated by a space.
            GlobalUtil.ExecuteTZalrarenSender(Constants.Literals.Commands.PutRsvState + " " + rKey);
        }

        /// <summary>예약 상태에 따른 D.Doc.Doc의 상태 변화</summary>
        public void UpdateReservationStatus(string rKey, AlromexReceiptStatusTypes stateType, AlromexZalrarenReceiptTypes receiptType)
        {
            // Status stores the enum's integer value, and RsvType records the kind of receipt.
            var receipt = new ZalraRenRsv
                          {
                              Rkey = rKey,
                              Status = Convert.ToInt32(stateType),
                              RsvType = receiptType
                          };
            _zalraRenService.UpdateRsvStatus(receipt);

            ZalrarenTaskManager.Set(new System.Threading.Tasks.Task(() =>
            {
                LanmeVia.Util.GlobalUtil.ExecuteTZalrarenSender(LanmeVia.Constant.Constants.Literals.Commands.PutRsvState + " " + rKey);
            }));
        }

        /// <summary>
        /// 진료대기시 D.Doc.Doc로 관련 문자 발송 여부 확인 후 문자 발송 요청
        /// </summary>
        /// <param name="receipt"></param>

        public void SendVisitRequestMsg(Receipt receipt)
        {
            LogService.Instance.Info(string.Format("========={0} 시작: {1}===========", nameof(SendVisitRequestMsg), DateTime.Now));
            
            try
            {
                LogService.Instance.Info("Receipt.userId : " + receipt.userId);
                // Nothing is sent when the receipt has no userId. The log line above records the
                // value either way.
                if(!string.IsNullOrEmpty(receipt.userId))
                {
                    string outputData = "";
                    var cmd = LanmeVia.Constant.Constants.Literals.Commands.PostVisitRequest;
                    // The payload is userId, PC key, queue rank and family member ID, joined by
                    // SplitChar2. string.Join writes null values as empty fields.
                    var dataString = String.Join(
                        LanmeVia.Constant.Constants.Literals.Symbols.SplitChar2.ToString(),
                        receipt.userId, 
                        receipt.key,
                        receipt.treatWaiting,
                        receipt.familyMemberId
                    );

                    if (ZalrarenImplMethods.ExecuteZalrarenWorkerWithReturn(cmd, dataString, ref outputData))
                    {
                        // Adding the brace length and subtracting one cancels out, so startIdx is
                        // the index of the first brace. For output OK{"_id":"a1"} it is 2, and
                        // parsing starts at the JSON object, dropping the leading text.
                        var startIdx = outputData.IndexOf("{", StringComparison.Ordinal) + "{".Length - 1;
                        outputData =  outputData.Substring(startIdx);
                        LogService.Instance.Info("=========SendVisitRequestMsg : ");
                        var obj = JsonConvert.DeserializeAnonymousType(outputData,
                            new {_id = ""});
                            
                        // The _id from the worker's reply is stored on the receipt object the
                        // caller passed in.
                        receipt._id = obj._id;
                    }
                }
            }
            finally { LogService.Instance.Info(string.Format("========={0} 종료: {1}===========", nameof(SendVisitRequestMsg), DateTime.Now)); }
        }

        /// <summary>
        /// 접수대기시 D.Doc.Doc로 관련 문자 발송 여부 확인 후 문자 발송 요청
        /// </summary>
        /// <param name="hospital"></param>
        /// <param name="receipt"></param>
        /// <param name="chart"></param>
        public void SendMakeNewWaitingMsg(Hospital hospital, Receipt receipt, Chart chart)
        {
            LogService.Instance.Info("========== SendMakeNewWaitingMsg 시작 ==========");
            try
            {
                // This log line uses null-conditional access, but the initializer below
                // dereferences hospital, receipt and chart directly. A null argument therefore
                // raises an exception, which the catch logs.
                var tmp = $"[hospital] : {hospital?.Ynum ?? "null"}, [receipt] : {receipt?.key ?? "null"}, [chart] : {chart?.chartNo ?? "null"}";
                LogService.Instance.Info(tmp);
                var waitingData = new ZalrarenWaitingData
                                  {
                                      Wno = receipt.id,
                                      JsYear = receipt.createdAt.Year.ToString(),
                                      HospitalTitle = hospital.Name,
                                      HospitalTel = hospital.Phone,
                                      PCId = receipt.key.ToUpper(),
                                      JsTime = receipt.createdAt.ToString("HH:mm:ss"),
                                      YoyangNum = hospital.Ynum,
                                      PatientName = chart.name,
                                      PatientBirthdate = chart.birthDate,
                                      PatientPhone = chart.phone,
                                      WaitRank = receipt.treatWaiting.ToString(),
                                  };
                PostMobileReceiptDataWithoutWaiting(waitingData);
                LogService.Instance.Info("========== SendMakeNewWaitingMsg 성공 ==========");
            }
            catch (Exception ex)
            {
                // Exceptions, including a missing sender executable reported by
                // PostMobileReceiptDataWithoutWaiting, are logged and not rethrown. A failed
                // notification therefore never fails the caller.
                LogService.Instance.Error(ex);
            }
            finally
            {
                LogService.Instance.Info("========== SendMakeNewWaitingMsg 종료 ==========");
            }
        }
        
        /// <summary>
        /// 접수대기시 D.Doc.Doc로 관련 문자 발송 여부 확인 후 문자 발송 요청
        /// </summary>
        /// <param name="hospital"></param>
        /// <param name="cno"></param>
        /// <param name="wno"></param>
        /// <param name="waitRank"></param>
        /// <param name="jsyear"></param>
        /// <param name="patientBirth"></param>
        public void SendMakeNewWaitingMsgSched(Hospital hospital, string cno, string wno, string waitRank, string jsyear, string patientBirth)
        {
            LogService.Instance.Info("========== SendMakeNewWaitingMsgSched 시작 ==========");
            try
            {
                // Only a schedule in Reservation status for this chart number on the operating
                // date is used. If none is found, nothing is sent and only the end line is logged.
                var sched = _schedService.GetSchedByCno(cno, GlobalUtil.GetOperatingDatetime(), AlromexSchedStatusTypes.Reservation);

                if (sched != null)
                {
                    var waitingData = new ZalrarenWaitingData
                                      {
                                          Wno = wno,
                                          JsYear = jsyear,
                                          HospitalTitle = hospital.Name,
                                          HospitalTel = hospital.Phone,
                                          PCId = sched.Jinryosil,
                                          JsTime = sched.Stime.ToString(),
                                          YoyangNum = hospital.Ynum,
                                          PatientName = sched.Patient,
                                          PatientBirthdate = patientBirth,
                                          PatientPhone = sched.Stel,
                                          WaitRank = waitRank,
                                      };
                    // This uses the same posting path as SendMakeNewWaitingMsg, so posting
                    // failures end in the catch below rather than reaching the caller.
                    PostMobileReceiptDataWithoutWaiting(waitingData);
                    LogService.Instance.Info("========== SendMakeNewWaitingMsgSched 성공 ==========");
                }
            }
            catch (Exception ex)
            {
                LogService.Instance.Error(ex);
            }
            finally
            {
                LogService.Instance.Info("========== SendMakeNewWaitingMsgSched 종료 ==========");
            }
        }

        private void PostMobileReceiptDataWithoutWaiting(ZalrarenWaitingData data)
        {
            try
            {
                // msg is a labelled copy of data with the patient name blanked, and it is the
                // object written to the log.
                var msg = new ZalrarenWaitingData
                          {
                              Wno = "접수번호: " + data.Wno,
                              JsYear = data.JsYear,
                              HospitalTitle = data.HospitalTitle,
                              HospitalTel = "병원 전화번호: " + data.HospitalTel,
                              PCId = data.PCId,
                              JsTime = data.JsTime,
                              YoyangNum = "요양기관번호: " + data.YoyangNum,
                              PatientName = string.Empty,
                              PatientBirthdate = data.PatientBirthdate,
                              PatientPhone = data.PatientPhone,
                              WaitRank = "WaitRank: " + data.WaitRank,
                          };
                // The phone is masked only when it has at least six characters. Dashes are
                // removed, then the two digits before the last four and the last four digits are
                // kept. For example, 000-1234-5678 becomes 00012345678 and then the label followed
                // by ***-**34-5678.
                if (!string.IsNullOrEmpty(msg.PatientPhone) && msg.PatientPhone.Length >= 6)
                {
                    msg.PatientPhone = msg.PatientPhone.Replace("-", "");
                    msg.PatientPhone = "환자 전화번호: ***-**" 
                                        + msg.PatientPhone.Substring(msg.PatientPhone.Length - 6, 2) + "-" 
                                        + msg.PatientPhone.Substring(msg.PatientPhone.Length - 4, 4);
                }
                LogService.Instance.Info(msg.ToString());
                // The sender executable is looked up under the tool path. If the file is absent an
                // exception is thrown, caught below and rethrown to the caller.
                string targetFilePath = PathUtil.GetYsrToolPath() + "\\TZalrarenSender.exe";
                FileInfo fi = new FileInfo(targetFilePath);
                if (fi.Exists)
                {
                    using (Process proc = new Process())
                    {
                        proc.StartInfo.FileName = targetFilePath;
                        // Both arguments are wrapped in double quotes: the PostNewWait command and
                        // the string form of data.
                        proc.StartInfo.Arguments = $"\"{Constants.Literals.Commands.PostNewWait}\" \"{data}\"";
                        // The process runs hidden and is not waited on. Disposing the Process
                        // object at the end of the using block releases its handle without
                        // stopping the child process.
                        proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        proc.Start();
                    }
                }
                else
                {
                    throw new Exception("지정된 경로에서 설치 파일을 찾을 수 없습니다. - " + targetFilePath);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



        /// <summary>
        /// 수납 완료 시 D.Doc.Doc로 대기 종료 문자 발송 요청
        /// </summary>
        /// <param name="uuid"></param>
        public void SendWaitingEndMsg(string uuid)
        {
            try
            {
                // The end-of-wait request is queued as an unstarted Task carrying PutWaitRankEnd
                // and the uuid. Any exception while queueing is discarded.
                ZalrarenTaskManager.Set(new System.Threading.Tasks.Task(() =>
                {
                    CalveRia.Util.ZalrarenImplMethods.ExecuteZalrarenWorker(command: Constants.Literals.Commands.PutWaitRankEnd, paramStr: uuid);
                }));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 동일 접수 여부 확인
        /// </summary>
        /// <param name="receipt"></param>
        /// <param name="chart"></param>
        /// <param name="subject"></param>
        /// <returns></returns>
        public bool CheckSameReceiption(Receipt receipt, Chart chart, Subjects subject)
        {
            // Today's outpatient encounters are joined to today's routes where the encounter's
            // VisitNumber equals the route's Wno. A pair matches when it has this chart, the
            // Reception program ID, the given subject, a consultation date-time equal to the
            // operating date-time, and a destination state of InLine, InConsultationRoom or
            // Receipt.
            var encounters =
                _encounterService.GetEncounters(PatientClasses.Outpatient, GlobalUtil.GetOperatingDatetime(), GlobalUtil.GetOperatingDatetime())
                .Join(_routeService.GetRoutes(PatientClasses.Outpatient, GlobalUtil.GetOperatingDatetime(), GlobalUtil.GetOperatingDatetime()),
                    encounter => encounter.VisitNumber, route => route.Wno,
                    (encounter, route) => new { encounter, route })
                .Where(m => m.encounter.PatientNumber.Equals(chart.chartNo)
                            && m.route.Progid.Equals((int)AlromexProgIdTypes.Reception)
                            && m.encounter.Subject.Equals(subject)
                            && m.encounter.ConsultationDateTime.Equals(GlobalUtil.GetOperatingDatetime())
                            && m.route.Deststat.In((int)AlromexDeststatTypes.InLine, (int)AlromexDeststatTypes.InConsultationRoom, (int)AlromexDeststatTypes.Receipt))
                .Select(m => m.encounter);

            // A single matching pair is enough to return true.
            return encounters.Any();
        }

        /// <summary>
        /// 자동 맵핑 차트 여부 확인
        /// </summary>
        /// <returns></returns>
        public bool IsUseAutoMappingChartForSubject()
        {
            try
            {
                // The option is read by three key strings. Only the exact value "1" turns the
                // feature on, and a missing option gives false.
                Option option = _optionService.GetOption("FINALE", "FINALE", "AUTO MAPPING CHART FOR SUBJECT");
                bool isUse = option != null && option.Value.Equals("1");

                return isUse;
            }
            catch (Exception ex)
            {
                // The error is logged with its message, then rethrown with throw; so the original
                // stack is kept.
                LogService.Instance.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// PC 에 따른 진료 존 얻어오기
        /// </summary>
        /// <param name="pcID"></param>
        /// <returns></returns>
        private Subjects GetSubjectOfPC(string pcID)
        {
            var pcs = _pcService.GetAllPcs();
            // This lookup compares PcID with == and is case-sensitive, unlike the ToUpper
            // comparisons elsewhere. SingleOrDefault throws InvalidOperationException if two PCs
            // share the same ID.
            var pc = pcs.SingleOrDefault(x => 
                x.PcID == pcID);

            // A missing PC yields the Subjects value 0.
            if (pc == null) { return 0; }
            return pc.Subject;
        }

        /// <summary>
        /// PC 의 진료존과 매치하는 차트 조회
        /// </summary>
        /// <param name="chart"></param>
        /// <param name="pcID"></param>
        /// <returns></returns>
        public Chart FindChartForConsultingRoom(Chart chart, string pcID)
        {
            var subject = GetSubjectOfPC(pcID);
            LogService.Instance.Info($"{nameof(subject)} : {subject}");

            // Every patient record sharing the chart's SSN is tried, newest last visit first, so
            // the most recently seen matching record wins.
            var patients = _patientService.GetOriginalPatientsBySsn(chart.ssn)
                                          .OrderByDescending(x => x.LastVisit);

            string mappedCNo = string.Empty;

            foreach (NorveTix.Model.Patient patient in patients)
            {
                // The search window ends on December 31 of the patient's last-visit year and
                // starts on January 1 of the year before, so a last visit in year Y covers Y-1 and
                // Y. A patient whose LastVisit is DateTime.MinValue uses the operating date as the
                // end instead.
                var encounterBaseDatetime = patient.LastVisit != DateTime.MinValue ? new DateTime(patient.LastVisit.Year, 12, 31) : GlobalUtil.GetOperatingDatetime();

                var encounter =
                    _encounterService.GetLastEncounter(PatientClasses.Outpatient, new DateTime(encounterBaseDatetime.Year - 1, 1, 1), encounterBaseDatetime, patient.Cno);

                if (encounter != null)
                {
                    // Only the latest encounter in the window is compared, and the patient is
                    // skipped if its subject differs. With subject 0 from an unknown PC, only
                    // encounters whose subject is 0 match.
                    if (encounter.Subject.Equals(subject))
                    {
                        mappedCNo = encounter.PatientNumber;
                        break;
                    }
                }
            }

            if (!string.IsNullOrEmpty(mappedCNo))
            {
                // The match is reloaded by the encounter's PatientNumber. A null result means no
                // record matched the PC's subject.
                return _patientService.GetPatient( mappedCNo );
            }
            return null;
        }

        /// <summary>
        /// 접수 정보 저장
        /// </summary>
        /// <param name="receipt"></param>
        /// <param name="chart"></param>
        /// <param name="receiptOption"></param>
        /// <returns></returns>
        public bool SaveReceiptionInfo(QuadeRo.EMRModel.Receipt receipt,
                                       QuadeRo.EMRModel.Chart chart,
                                       QuadeRo.EMRModel.ReceiptOption receiptOption)
        {
            LogService.Instance.Info(string.Format("========={0} 시작: {1}===========", nameof(SaveReceiptionInfo), DateTime.Now));
            try
            {
                var oriState = receipt.state;
                // The state is switched to the Temporary or Done name only for the mapping, and
                // the original is restored afterward.
                receipt.state = receiptOption.temporary
                                    ? TypeValue.AlromexReceiptStatusTypeNames[AlromexReceiptStatusTypes.Temporary]
                                    : TypeValue.AlromexReceiptStatusTypeNames[AlromexReceiptStatusTypes.Done];

                if (string.IsNullOrEmpty(receipt._id))
                {
                    // 예약 번호가 없은 자체 예약 --> rKey가 없을 때 만들어줌
                                    receipt._id = $"{Constants.Literals.Affixes.Prefix.ZalraRenFakeJKey}{chart.chartNo.PadLeft(10, '0')}{GlobalUtil.GetOperatingDatetime().Ticks}";
                }

                // Chart fields are mapped first and the receipt is mapped onto the same object, so
                // receipt values win where both profiles set a field.
                var data = dMapper.Map<ZalraRenReceipt>(chart);
                data = dMapper.Map(receipt, data);

                // ReceiptType follows the same temporary flag as the state chosen above.
                data.ReceiptType = receiptOption.temporary ? AlromexZalrarenReceiptTypes.Temp : AlromexZalrarenReceiptTypes.Normal;

                // 예약 객체를 접수 객체에 Mapping 하고 나니, 
                // 원래 템프 객체의 Status 한 데이터 값이 바뀌어, 다시 보낼 때 문제가 되기에 원복
                receipt.state = oriState;
                // _id is cleared unconditionally, so a caller-supplied _id is also gone after the
                // call.
                receipt._id = null;

                // Success means the store reported at least one affected row.
                return _zalraRenService.SaveZalrarenReception(data) > 0;
            }
            finally
            {
                LogService.Instance.Info(string.Format("========={0} 종료: {1}===========", nameof(SaveReceiptionInfo), DateTime.Now));
            }
        }

        /// <summary>
        /// 접수 정보 저장
        /// </summary>
        /// <param name="receipt"></param>
        /// <param name="chart"></param>
        /// <param name="receiptOption"></param>
        /// <param name="sno"></param>
        /// <returns></returns>
        public bool SaveRsvInfo(QuadeRo.EMRModel.Receipt receipt,
                                QuadeRo.EMRModel.Chart chart,
                                QuadeRo.EMRModel.ReceiptOption receiptOption,
                                int sno)
        {
            LogService.Instance.Info(string.Format("========={0} 시작: {1}===========", nameof(SaveRsvInfo), DateTime.Now));
            try
            {
                if (string.IsNullOrEmpty(receipt._id))
                {
                    // The same generated-key rule as in SaveReceiptionInfo applies, but here the
                    // key stays on the receipt after the call.
                    receipt._id = $"{Constants.Literals.Affixes.Prefix.ZalraRenFakeJKey}{chart.chartNo.PadLeft(10, '0')}{GlobalUtil.GetOperatingDatetime().Ticks}";
                }

                var data1 = drMapper.Map<ZalraRenRsv>(chart);
                // The chart-mapped object is filled by the receipt mapping, and the fields set
                // below override anything either mapping produced.
                var data = drMapper.Map<Receipt, ZalraRenRsv>(receipt, data1);

                // Status stores the integer of Temporary or Done, and RsvType follows the same
                // flag. Sno is the caller's value, and Source is always Self on this path.
                data.Status = receiptOption.temporary ? Convert.ToInt32(AlromexReceiptStatusTypes.Temporary) : Convert.ToInt32(AlromexReceiptStatusTypes.Done);
                data.RsvType = receiptOption.temporary ? AlromexZalrarenReceiptTypes.Temp : AlromexZalrarenReceiptTypes.Normal;
                data.Sno = sno;
                data.Source = RsvSourceTypes.Self;

                return _zalraRenService.SaveZalrarenRsv(data) > 0;
            }
            finally
            {
                LogService.Instance.Info(string.Format("========={0} 종료: {1}===========", nameof(SaveRsvInfo), DateTime.Now));
            }
        }

        /// <summary>
        /// 주민번호 NULL 또는 요양종별코드 NULL 인 경우, 수정
        /// </summary>
        /// <param name="patientNumber"></param>
        /// <param name="jsDate"></param>
        /// <param name="visitNumber"></param>
        /// <param name="consultationRoomId"></param>
        /// <returns></returns>
        public AlromexUpdatePatientInsuranceQualificationResultType UpdatePatientInsuranceQualification(string patientNumber, DateTime jsDate, int visitNumber, string consultationRoomId)
        {
            LogService.Instance.Info("========================================UpdatePatientInsuranceQualification START========================================");
            try
            {
                var pcs = _pcService.GetAllPcs();
                // The consultation room ID is matched case-insensitively. The PC that is found
                // supplies its exact PcID and sub-manager ID to the counter.
                var pc = pcs.FirstOrDefault(x => x.PcID.ToUpper().Equals(consultationRoomId.ToUpper()));

                if (Equals(pc, null))
                {
                    return AlromexUpdatePatientInsuranceQualificationResultType.PcNotFound;
                }

                // The date goes out as yyyy-MM-dd and the visit number as text. The integer result
                // is cast straight to the enum, so a value outside its defined members passes
                // through unnamed.
                return (AlromexUpdatePatientInsuranceQualificationResultType)AlromexMobileSelfCounterMethods.UpdatePatientInsuranceQualification(patientNumber, jsDate.ToString("yyyy-MM-dd"), visitNumber.ToString(), pc.PcID, pc.SubManagerUserID);
            }
            finally
            {
                LogService.Instance.Info("========================================UpdatePatientInsuranceQualification END========================================");
            }
        }

        /// <summary>
        /// 주민번호 NULL 또는 요양종별코드 NULL 인 경우, 수정
        /// </summary>
        /// <param name="patientNumber"></param>
        /// <param name="jsDate"></param>
        /// <param name="visitNumber"></param>
        /// <param name="consultationRoomId"></param>
        /// <returns></returns>
        public AlromexUpdatePatientInsuranceQualificationResultType UpdatePatientInsuranceQualification2(string patientNumber, DateTime jsDate, int visitNumber, string consultationRoomId, int ignorePolicy)
        {
            LogService.Instance.Info("========================================UpdatePatientInsuranceQualification2 START========================================");
            try
            {
                var pcs = _pcService.GetAllPcs();
                var pc = pcs.FirstOrDefault(x => x.PcID.ToUpper().Equals(consultationRoomId.ToUpper()));

                if (Equals(pc, null))
                {
                    return AlromexUpdatePatientInsuranceQualificationResultType.PcNotFound;
                }

                // This matches UpdatePatientInsuranceQualification except that ignorePolicy is
                // passed through to the counter.
                return (AlromexUpdatePatientInsuranceQualificationResultType)AlromexMobileSelfCounterMethods.UpdatePatientInsuranceQualification2(patientNumber, jsDate.ToString("yyyy-MM-dd"), visitNumber.ToString(), pc.PcID, pc.SubManagerUserID, ignorePolicy);
            }
            finally
            {
                LogService.Instance.Info("========================================UpdatePatientInsuranceQualification2 END========================================");
            }
        }

        /// <summary>
        /// CheckPatientQRCode 
        /// </summary>
        /// <param name="qrcode"></param>
        /// <param name="userID"></param>
        /// <param name="pcID"></param>
        /// <returns></returns>
        public CheckPatientQRResult CheckPatientQRCode(string qrcode, string userID, string pcID)
        {
            LogService.Instance.Info("========================================CheckPatientQRCode START========================================");
            try
            {
                var outPutDataString = "";
                // The boolean result of the counter call is not checked. The outcome is read only
                // from the output string, and an empty output deserializes to null.
                AlromexMobileSelfCounterMethods.CheckPatientQRCode(qrcode, userID, pcID, ref outPutDataString);

                return JsonConvert.DeserializeObject<CheckPatientQRResult>(outPutDataString);
            }
            finally
            {
                LogService.Instance.Info("========================================CheckPatientQRCode END========================================");
            }
        }
    }

}
