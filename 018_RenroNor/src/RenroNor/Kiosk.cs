namespace RenroNor
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing.Printing;
    using System.IO;
    using System.Linq;
    using System.Text;

    using CalveRia.DI;
    using CalveRia.Service.Base;
    using CalveRia.Util;
    using CalveRia.Workflow.Base;

    using LanmeVia;
    using LanmeVia.CommonType;
    using LanmeVia.Constant;
    using LanmeVia.Log;
    using LanmeVia.Util;

    using QuadeRo.EMRModel;
    using QuadeRo.Zalraren;

    using AlromexKiosk_EMRHelper_Interface;

    using Model = CalveRia.Model;
    using Dao = NorveTix;
    using Zalraren = QuadeRo.Zalraren;
    using ZalrarenPaymentType = LanmeVia.ZalrarenPaymentType;

    /// <summary>
    ///     키오스크 EMR 연계 모듈의 Kiosk body를 담당하는 class
    /// </summary>
    public class Kiosk : IEMR
    {
        private readonly IZalraRenService _zalraRenService =
            KernelFactory.GetInstance<IZalraRenService>();

        private readonly IOptionService _optionService =
            KernelFactory.GetInstance<IOptionService>();

        private readonly IPatientService _patientService =
            KernelFactory.GetInstance<IPatientService>();

        private readonly IPcService _pcService =
            KernelFactory.GetInstance<IPcService>();

        private readonly IEncounterService _encounterService =
            KernelFactory.GetInstance<IEncounterService>();

        private readonly IRouteService _routeService =
            KernelFactory.GetInstance<IRouteService>();

        private readonly ISchedService _schedService =
            KernelFactory.GetInstance<ISchedService>();

        private readonly IPatientHistoryService _patientHistoryService =
            KernelFactory.GetInstance<IPatientHistoryService>();

        private readonly ICardApprovalService _cardApprovalService =
            KernelFactory.GetInstance<ICardApprovalService>();

        private readonly IDBSchemaService _dbSchemaService =
            KernelFactory.GetInstance<IDBSchemaService>();

        private readonly ICertificateService _certificateService =
            KernelFactory.GetInstance<ICertificateService>();

        private readonly ICertificationHistoryService _certificationHistoryService =
            KernelFactory.GetInstance<ICertificationHistoryService>();

        private readonly ICardApprovalWorkflow _cardApprovalWorkflow =
            KernelFactory.GetInstance<ICardApprovalWorkflow>();

        private readonly IHospitalInfoWorkflow _hospitalInfoWorkflow =
            KernelFactory.GetInstance<IHospitalInfoWorkflow>();

        private readonly IPrintWorkflow _printWorkflow =
            KernelFactory.GetInstance<IPrintWorkflow>();

        private readonly IReceiptWorkflow _receiptWorkflow =
            KernelFactory.GetInstance<IReceiptWorkflow>();

        private readonly IReceiveFeeWorkflow _receiveFeeWorkflow =
            KernelFactory.GetInstance<IReceiveFeeWorkflow>();

        private readonly IGnNetWorkflow _gnnetWorkflow =
            KernelFactory.GetInstance<IGnNetWorkflow>();

        private VanTypes _vanType = VanTypes.None;

        public Kiosk()
        {
            _dbSchemaService.DBScriptUpdate();

            // 밴사 즉시입금 동의서 작성여부 확인
            GlobalUtil.ExecuteDalviVia();

            // gnnet aci+ 꾸준히 삭제되는 오류 관련 TGnAci 존재 체크
            GlobalUtil.ExecuteTGnAciAgent();

            try
            {
                LiveUpdateUtil.WriteUsageInformationByLs4(UsageInformationTypes.Initial);
            }
            catch (Exception e)
            {
                LogService.Instance.Error(e.Message);
            }
            

            _dbSchemaService.DeleteDuplicateCardAppData();

            // 인증서 정보 갱신
            _certificateService.UpdateCertificate();

            // 모바일 Debug(테스트용) DirectoryInfo 삭제(ysrautoupdater로 인한 배포 용량 증가방지)
            DeleteMobileDebugDir();
        }

        /// <summary>
        /// 병원정보 조회 기능
        /// </summary>
        /// <returns>병원정보</returns>
        public IResponse GetHospital()
        {
            IResponse response = new IResponse { Result = true };
            try
            {
                try
                {
                    LiveUpdateUtil.WriteUsageInformationByLs4(UsageInformationTypes.GetHospital);
                }
                catch (Exception e)
                {
                    LogService.Instance.Error(e.Message);
                }

                Hospital registedHospital = _hospitalInfoWorkflow.GetHospital();

                LogService.Instance.Info("Ynum : " + registedHospital.Ynum);
                SetVanMode();
                response.Hospital = registedHospital;
            }
            catch (Exception ex)
            {
                LogService.Instance.Error(ex.Message, ex);
                response.Result = false;
                response.Message = "EXCEPTION" + ex.Message;
            }

            return response;
        }

        /// <summary>
        /// 의원접수 상태 처리 기능
        /// </summary>
        /// <param name="_id">접수 ID</param>
        /// <param name="ssn">주민번호</param>
        /// <param name="state">접수 상태</param>
        /// <param name="option">PrintForm 필요정보</param>
        /// <returns>접수 상태 요청 결과</returns>
        public IResponse UpdateReceiptStatus(string _id, string ssn, string state, ReceiptOption option)
        {
            bool isOver14yearsOldForWnoIssued = false;
            IResponse response = new IResponse { Result = true };
            try
            {
                Hospital registedHospital = _hospitalInfoWorkflow.GetHospital();
                LogService.Instance.Info("Ynum : " + registedHospital.Ynum);

                LogService.Instance.Info("_id: " + _id + ", state: " + state + ", ssn: " + global::System.Text.RegularExpressions.Regex.Replace(ssn ?? string.Empty, "[0-9]", "*"));
                Model.ZalraRenReceipt zalraRenReceipt = _zalraRenService.GetZalraRenReceipt(_id);
                if (zalraRenReceipt == null)
                {
                    throw new Exception($"똑닥 접수정보가 존재하지 않습니다.(접수키: {_id})");
                }

                Chart chart = _patientService.GetPatient(zalraRenReceipt.Cno);
                if (chart == null)
                {
                    throw new Exception($"차트가 존재하지 않습니다.(차트번호: {zalraRenReceipt.Cno})");
                }

                if (zalraRenReceipt.Isnewpatient == 1)
                {
                    string formattedSsn = ssn.Replace("-", "").Trim();
                    if (!string.IsNullOrEmpty(formattedSsn))
                    {
                        formattedSsn = formattedSsn.Insert(6, "-");
                    }

                    // 신환이면 저장된 주민등록번호기 없기 때문에, 입력한 주민등록번호로 업데이트 하고 차트가 등록됨
                    _patientService.UpdatePatientSsn(chart, ssn);

                    // 차트번호가 변경되기 전 의사랑마스터(EMR)에 미리 진료로를 업데이트 해준다.
                    // 진료로에 AI 시밀러의 plugin에서 주민등록번호를 사용하기 때문에, 기존에 저장된 주민등록번호가 없을 경우 주민등록번호를 못찾게 되는 오류를 해결하기 위함
                    _routeService.UpdateSsn(PatientClasses.External, int.Parse(zalraRenReceipt.Jsyear), zalraRenReceipt.Wno.HasValue ? zalraRenReceipt.Wno.Value : 0, formattedSsn);

                    _schedService.UpdateSsn(chart.chartNo, formattedSsn, GlobalUtil.GetOperatingDatetime());
                    
                    if (GlobalUtil.SkipInsuranceQualification() == false)
                    {
                        var result = _receiptWorkflow.UpdatePatientInsuranceQualification2(
                            chart.chartNo,
                            DateTime.Now,
                            zalraRenReceipt.Wno.HasValue ? zalraRenReceipt.Wno.Value : 0,
                            zalraRenReceipt.Jinryosil, 1);

                        if (result != AlromexUpdatePatientInsuranceQualificationResultType.Success)
                        {
                            response.Result = false;
                            response.Message = TypeValue.AlromexUpdatePatientInsuranceQualificationResultTypeNames[result];
                            return response;
                        }
                        isOver14yearsOldForWnoIssued = true;
                        chart = _patientService.GetPatient(zalraRenReceipt.Cno);
                    }

                    string newCno = _patientService.GetNewChartNoByIntCno();
                    LogService.Instance.Info($"newCno: {newCno}");

                    _patientService.UpdateChartNo(chart, newCno);
                    _encounterService.UpdateChartNo(PatientClasses.External, int.Parse(zalraRenReceipt.Jsyear), zalraRenReceipt.Wno.HasValue ? zalraRenReceipt.Wno.Value : 0, newCno);
                    _routeService.UpdateChartNo(PatientClasses.External, int.Parse(zalraRenReceipt.Jsyear), zalraRenReceipt.Wno.HasValue ? zalraRenReceipt.Wno.Value : 0, newCno);
                    _encounterService.UpdateChartNoOnRelatedData(chart.chartNo, newCno);
                    _zalraRenService.UpdateChartNo(chart.chartNo, newCno, GlobalUtil.GetOperatingDatetime());
                    _schedService.UpdateChartNo(chart.chartNo, newCno, GlobalUtil.GetOperatingDatetime());
                    chart.chartNo = newCno;
                }

                // 주민등록번호기 유효해질 경우 자격조회 수행한다.
                if (GlobalUtil.SkipInsuranceQualification() == false && isOver14yearsOldForWnoIssued == false)
                {
                    // 신환일 때 wno는 null이기 때문에, 0 처리해줌.
                    var result = _receiptWorkflow.UpdatePatientInsuranceQualification(
                        chart.chartNo,
                        DateTime.Now,
                        zalraRenReceipt.Wno.HasValue ? zalraRenReceipt.Wno.Value : 0,
                        zalraRenReceipt.Jinryosil);

                    if (result != AlromexUpdatePatientInsuranceQualificationResultType.Success)
                    {
                        response.Result = false;
                        response.Message = TypeValue.AlromexUpdatePatientInsuranceQualificationResultTypeNames[result];
                        return response;
                    }
                }

                var nextState = option.temporary
                    ? TypeValue.AlromexReceiptStatusTypeNames[AlromexReceiptStatusTypes.TempArriving] 
                    : state;

                AlromexZalrarenReceiptTypes zalrarenStateType = nextState.Equals("TEMP") ? AlromexZalrarenReceiptTypes.TempVisitComplete : AlromexZalrarenReceiptTypes.Receipt;

                if (!_receiptWorkflow.UpdateReceiptStatus(_id, nextState, zalrarenStateType))
                {
                    response.Result = false;
                    response.Message = $"방문상태로 변경하지 못했습니다.(접수키: {_id})";
                    return response;
                }

                Model.Option feeOrder = _optionService.GetOption("FINALE", "FINALE", "WAIT PATIENT ORDER");
                if (feeOrder != null && feeOrder.Value.Equals("1"))
                {
                    _receiptWorkflow.UpdateJsTimeToVisitTime(_id);
                }

                // 어플에 메세지 전송
                if (zalraRenReceipt != null)
                {
                    string isWaitingPatientshare = IsWaitPatientShare() ? "-1" : "0";

                    string arguments = TypeValue.AlromexMobileMsgClietCallKindNames[AlromexMobileMsgClientCallKinds.Arriving] + " " +
                                       registedHospital.Ynum + " " +
                                       zalraRenReceipt.Name + " " +
                                       zalraRenReceipt.Jinryosil + " " +
                                       isWaitingPatientshare + " " +
                                       _pcService.GetAuthenticatedIp();
                    LogService.Instance.Info($"[ExecuteYsrMobileMsgClient] arguments: {arguments}");
                    GlobalUtil.ExecuteYsrMobileMsgClient(arguments);
                }

                return response;
            }
            catch (Exception ex)
            {
                LogService.Instance.Error(ex.Message, ex);
                response.Result = false;
                response.Message = "EXCEPTION" + ex.Message;
                return response;
            }
        }

        /// <summary>
        /// 의원접수 생성 기능
        /// </summary>
        /// <param name="chart">차트정보</param>
        /// <returns>차트 생성 결과</returns>
        public IResponse CreateChart(Chart chart)
        {
            IResponse response = new IResponse { Result = true };
            try
            {
                var consultationRoom = _pcService.GetAllPcs().First(x => x.IsConsultationRoom);

                // 본인인증 제거로 인한 첫번째 진료실로 def 처리
                _patientService.CreatePatientWithAuth(chart, consultationRoom.PcID, consultationRoom.SubManagerUserID);

                if (string.IsNullOrWhiteSpace(chart.chartNo))
                {
                    response.Result = false;
                    response.Message = Constants.Messages.ReceiptMessages.CannotVerifyInsuranceQualifications;
                    return response;
                }

                response.Chart = new[] { chart };
                return response;
            }
            catch (Exception ex)
            {
                LogService.Instance.Error(ex.Message, ex);
                response.Result = false;
                response.Message = "EXCEPTION" + ex.Message;
                return response;
            }
        }

        /// <summary>
        /// 의원접수 방문 승인 기능
        /// </summary>
        /// <param name="receipt">접수정보</param>
        /// <param name="chart">차트정보</param>
        /// <param name="option">PrintForm 필요정보</param>
        /// <returns>접수 방금 승인 결과</returns>
        public IResponse CreateVisitedReceipt(Receipt receipt, Chart chart, ReceiptOption option)
        {
            LogService.Instance.Info("========== CreateVisitedReceipt 시작 ==========");
            IResponse response = new IResponse { Result = true };
            try
            {
                Hospital registedHospital = _hospitalInfoWorkflow.GetHospital();
                LogService.Instance.Info("Ynum : " + registedHospital.Ynum);
                LogService.Instance.Info("chartNo : " + chart.chartNo);
                LogService.Instance.Info(string.Format("{0} : {1}", nameof(option.temporary), option.temporary));

                var ssn = chart.ssn.Replace("-", "").Trim();

                // 14세 이상 성인일 경우 자격조회(의료급여수급권 조회)를 하면 주민등록번호를 업데이트 하도록 변경
                if (!CheckValidationOfSsn(chart.chartNo, ssn))
                {
                    // 이전에 주민등록번호가 없었을 경우
                    // 차트번호가 변경되기 전 의사랑마스터(EMR)에 미리 진료로를 업데이트 해준다.
                    // 진료로에 AI 시밀러의 plugin에서 주민등록번호를 사용하기 때문에, 기존에 저장된 주민등록번호가 없을 경우 주민등록번호를 못찾게 되는 오류를 해결하기 위함
                    ssn = ssn.Insert(6, "-");
                    _patientService.UpdatePatientSsn(chart, ssn);
                    _patientService.UpdatePatientAddress(chart);
                }

                bool useCheckExaminee =
                    GlobalUtil.SkipInsuranceQualification() == false;
                LogService.Instance.Info($"{nameof(useCheckExaminee)} : {useCheckExaminee}");

                LogService.Instance.Info($"{nameof(receipt.newPatient)} : {receipt.newPatient}");

                AlromexReceiptResultTypes receiptResult;
                
                Chart registedChart = chart;

                LogService.Instance.Info("===CreateVisitedReceipt _receiptWorkflow.IsUseAutoMappingChartForSubject 전 ===");
                if (!receipt.newPatient && _receiptWorkflow.IsUseAutoMappingChartForSubject() == true)
                {
                    LogService.Instance.Info("Auto Mapping Chart for Subject IN USE");

                    // NOTE: 메니페스트를 통해 차트번호를 불러와서 해당 차트에 접수를 하고, 만약 메니페스트의 차트번호 자격조회가 실패할 경우
                    //       자격조회가 성공하는 차트번호로 접수 및 의사랑에 Flag를 표기해 주도록 한다.
                    registedChart = _receiptWorkflow.FindChartForConsultingRoom(chart, receipt.key);
                    LogService.Instance.Info($"chartNo : {registedChart?.chartNo}");
                }

                // NOTE: 현재 pc의 진료실 특이사항에 따라서 접수되어야 할 차트정보가 달라짐. 예를 들어 현재 pc가 소아과 진료실인 경우 입력한 주민등록번호의 환자가 존재해도 성인 환자는 접수 불가하도록 한다.
                if (registedChart == null)
                {
                    response.Message = Constants.Messages.ReceiptMessages.ReceiptAtReceptionDesk;
                    response.Result = false;
                    return response;
                }

                // 순서를 바꾸면 안됨.. 문제생기면 확인요
                LogService.Instance.Info("===CreateVisitedReceipt _receiptWorkflow.CheckHaveReception 전 ===");
                if (_receiptWorkflow.CheckHaveReception(registedChart.chartNo, receipt.key.ToUpper()))
                {
                    LogService.Instance.Info("이미 존재하는 접수 내역입니다.");
                    response.Message = "이미 존재하는 접수 내역입니다.";
                    response.Result = false;
                    return response;
                }

                LogService.Instance.Info("===CreateVisitedReceipt _receiptWorkflow.DoReceipt 전 ===");
                receiptResult = _receiptWorkflow.DoReceipt(receipt, registedChart, useCheckExaminee);
                LogService.Instance.Info($"{nameof(receiptResult)} : {receiptResult}");
                if (receiptResult != AlromexReceiptResultTypes.Success)
                {
                    response.Message = string.Format(TypeValue.AlromexReceiptResultTypeNames[receiptResult], receipt.key);
                    response.Result = false;
                    LogService.Instance.Info(response.Message + "");
                    return response;
                }

                LogService.Instance.Info("===CreateVisitedReceipt _receiptWorkflow.SendVisitRequestMsg 전 ===");
                _receiptWorkflow.SendVisitRequestMsg(receipt);

                LogService.Instance.Info("===CreateVisitedReceipt _receiptWorkflow.SaveReceiptionInfo 전 ===");
                _receiptWorkflow.SaveReceiptionInfo(receipt, registedChart, option);

                LogService.Instance.Info("===CreateVisitedReceipt ZalrarenImplMethods.ExecuteZalrarenWorker 전 ===");
                ZalrarenImplMethods.ExecuteZalrarenWorker(Constants.Literals.Commands.PostWaitingNum, string.Empty);

                if (IsUseZalraRenWaiting())
                {
                    LogService.Instance.Info("IsUseZalraRenWaiting : True");

                    LogService.Instance.Info("===CreateVisitedReceipt _receiptWorkflow.SendMakeNewWaitingMsg 전 ===");
                    _receiptWorkflow.SendMakeNewWaitingMsg(registedHospital, receipt, registedChart);
                }

                receipt._id = null;
                response.Receipt = receipt;

                return response;
            }
            catch (Exception ex)
            {
                LogService.Instance.Error(ex.Message, ex);
                response.Result = false;
                response.Message = "EXCEPTION" + ex.Message;
                return response;
            }
            finally
            {
                LogService.Instance.Info("========== CreateVisitedReceipt 종료 ==========");
            }
        }

        /// <summary>
        /// 요약정보 획득(진료실명: 진단대기중인 환자수) 기능
        /// </summary>
        /// <param name="consultingRooms">진료실명</param>
        /// <returns>요약정보</returns>
        public IResponse GetPatientCountWaitingDiagnosis(string[] consultingRooms)
        {
            IResponse response = new IResponse {Result = true};

            try
            {
                LogService.Instance.Info("========== GetPatientCountWaitingDiagnosis 시작 ==========");
                response.DictionaryValue = _routeService.GetPatientCountWaitingDiagnosis(consultingRooms);
            }
            catch (Exception ex)
            {
                response.Result = false;

                var msgBuilder = new StringBuilder($"Exception : {ex.Message}");
                if (ex.InnerException != null)
                {
                    msgBuilder.Append($"\nInner Exception : {ex.InnerException.Message}");
                }

                response.Message = msgBuilder.ToString();
                LogService.Instance.Error(response.Message, ex.InnerException ?? ex);
            }
            finally
            {
                LogService.Instance.Info("========== GetPatientCountWaitingDiagnosis 종료 ==========");
            }

            return response;
        }

        public IResponse ChangeZalrarenPaymentPlanFromMobileToOnSite(Chart chart)
        {
            IResponse response = new IResponse {Result = false};

            try
            {
                bool isCorrectChart = chart != null;
                if (isCorrectChart &&
                    chart.zalraRenVisitorInfo.VisitType != ZalrarenVisitType.None)
                {
                    var zalrarenToken = _zalraRenService.GetZalrarenToken();
                    _zalraRenService.WebRequestToChangePaymentPlan(chart,
                                                                  zalrarenToken,
                                                                  chart.zalraRenVisitorInfo.Key,
                                                                  ZalrarenPaymentType.ZalrarenPaymentTypeValue.PaymentPlanNames
                                                                                    [ZalrarenPaymentType.EnumPaymentPlan.OnSiteSettlement],
                                                                  ZalrarenPaymentType
                                                                      .ZalrarenPaymentTypeValue.PaymentPlanChangeReasonNames[ZalrarenPaymentType
                                                                          .EnumPaymentPlanChangeReason.OnSiteResponse]);

                    if (chart.zalraRenVisitorInfo.VisitType == ZalrarenVisitType.OnSite)
                    {
                        Model.ZalraRenReceipt zalraRenReceipt = _zalraRenService.GetZalraRenReceipt(chart.zalraRenVisitorInfo.Key);
                        zalraRenReceipt.PaymentPlan = ZalrarenPaymentType.EnumPaymentPlan.OnSiteSettlement;
                        _zalraRenService.UpdateReceiptPaymentPlan(zalraRenReceipt);
                    }
                    else
                    {
                        Model.ZalraRenRsv zalraRenRsv = _zalraRenService.GetZalraRenRsv(chart.zalraRenVisitorInfo.Key);
                        zalraRenRsv.PaymentPlan = ZalrarenPaymentType.EnumPaymentPlan.OnSiteSettlement;
                        _zalraRenService.UpdateRsvPaymentPlan(zalraRenRsv);
                    }

                    response.Result = true;
                }
                else
                {
                    throw new Exception("[ChangeZalrarenPaymentPlanFromMobileToOnSite]-" +
                                        (isCorrectChart ? "똑닥 방문 타입이 아닙니다." : "차트 정보가 없습니다."));
                }
            }
            catch (Exception ex)
            {
                response.Message = ex.InnerException?.Message ?? ex.Message;
                LogService.Instance.Error(response.Message, ex.InnerException ?? ex);
            }

            return response;
        }

        /// <summary>
        /// 네이티브앱을 통한 차트 조회 기능
        /// </summary>
        /// <param name="userPhone">환자 핸드폰 번호</param>
        /// <returns>차트정보</returns>
        public IResponse GetChartsByPhone(string userPhone)
        {
            try
            {
                LogService.Instance.Info("========== GetChartsByPhone 시작 ==========");
                return GetChart(userPhone, true);
            }
            finally
            {
                LogService.Instance.Info("GetChartsByPhone 종료");
            }
        }

        /// <summary>
        /// 키오스크를 통한 차트 조회 기능
        /// </summary>
        /// <param name="ssn">환자 주민번호</param>
        /// <returns>차트정보</returns>
        public IResponse GetChartBySSN(string ssn)
        {
            try
            {
                LogService.Instance.Info("========== GetChartBySSN 시작 ==========");
                return GetChart(ssn, false);
            }
            finally
            {
                LogService.Instance.Info("========== GetChartBySSN 종료 ==========");
            }
        }

        private IResponse GetChart(string key, bool isPhoneNumber)
        {
            IResponse response = new IResponse { Result = true };
            DateTime now = GlobalUtil.GetOperatingDatetime();
            try
            {
                var registeredCharts = isPhoneNumber
                    ? _patientService.GetPatientsByPhoneNumber(key)
                    : _patientService.GetPatientsBySsn(key);
                var chartList = new List<Chart>();
                StringBuilder substitutedChartNoBuilder = new StringBuilder();
                foreach (Chart chart in registeredCharts)
                {
                    if (_patientHistoryService.FindSubstituteChartInfo(chart.chartNo, substitutedChartNoBuilder))
                    {
                        string substitutedChartNo = substitutedChartNoBuilder.ToString();
                        if (string.IsNullOrEmpty(substitutedChartNo) == false &&
                            chartList.Exists(x => x.chartNo.Equals(substitutedChartNo)) == false)
                        {
                            Chart substitutedChart = _patientService.GetPatient(substitutedChartNo);
                            chartList.Add(substitutedChart);
                        }
                    }
                    else
                    {
                        if (chartList.Exists(x => x.chartNo.Equals(chart.chartNo)) == false)
                        {
                            chartList.Add(chart);
                        }
                    }
                }

                foreach (Chart chart in chartList)
                {
                    // NOTE: 작년 1월 1일부터 한번에 조회해서 가저오도록 한다
                    DateTime employYear = new DateTime(now.Year - 1, 1, 1);
                    var treatmentData = _encounterService.GetLastEncounter(PatientClasses.External, employYear, now, chart.chartNo);
                    if (string.IsNullOrEmpty(treatmentData?.ConsultationRoom) == false)
                    {
                        chart.LatestTreatmentData = new TreatmentData(treatmentData.ConsultationRoom, treatmentData.ConsultationRoom, treatmentData.RegisteredDateTime);
                    }

                    Dao.Model.Sched oneSched = _schedService.GetSchedByCno(
                        chart.chartNo,
                        GlobalUtil.GetOperatingDatetime(),
                        AlromexSchedStatusTypes.NotAccepted);

                    if (oneSched != null)
                    {
                        Model.ZalraRenRsv rsvInfo = _zalraRenService.GetZalraRenRsvBySno(
                            oneSched.Sno,
                            GlobalUtil.GetOperatingDatetime());

                        chart.IsOfflineReservation = (rsvInfo == null);
                    }
                }

                foreach (Chart chart in chartList)
                {
                    Zalraren.ZalrarenVisitorInfo zalraRenVisitorInfo = _zalraRenService.GetZalraRenVisitorInfo(chart.chartNo);
                    chart.zalraRenVisitorInfo = zalraRenVisitorInfo;
                }

                foreach (Chart chart in chartList)
                {
                    DateTime birthDate = Convert.ToDateTime(chart.birthDate);
                    DateTime now2 = DateTime.Now;
                    now2 = Convert.ToDateTime(now2.ToString("yyyy-MM-dd"));

                    // 19세 미만인 경우(현재년도 - 19 < 출생년도) 인증체크 X
                    if (birthDate > now2.AddYears(-19))
                    {
                        chart.needCertification = false;
                    }
                    else
                    {
                        DateTime certificationLastTime = _certificationHistoryService.GetCheckExpireDate(chart.chartNo);

                        // 본인인증 만료일 체크해서 만료되었으면 인증 필요
                        chart.needCertification = (certificationLastTime <= DateTime.Now);

                    }
                }

                Chart[] registeredChartInfo = null;
                var isNoRegisteredChartInfo = chartList.Any() == false;
                if (isNoRegisteredChartInfo == false)
                {
                    registeredChartInfo = chartList.ToArray();
                }
                else
                {
                    response.Result = false;
                    response.Message = "해당 정보로 검색된 환자정보가 존재하지 않습니다.";
                }

                response.Chart = registeredChartInfo;
                return response;

            }
            catch (Exception ex)
            {
                LogService.Instance.Error(ex.Message, ex);
                response.Result = false;
                response.Message = "EXCEPTION" + ex.Message;
                return response;
            }
        }


        public IResponse UpdatePhoneOnChart(Chart chart, string userPhone)
        {
            IResponse response = new IResponse { Result = true };

            try
            {
                _patientService.UpdatePatientPhoneNumber(chart, userPhone);
                response.Chart = new[] { chart };
                return response;
            }
            catch (Exception ex)
            {
                LogService.Instance.Error(ex.Message, ex);
                response.Result = false;
                response.Message = "EXCEPTION" + ex.Message;
                return response;
            }
        }

        /// <summary>
        /// 모바일 접수 사용여부 확인 기능
        /// </summary>
        /// <returns>모바일 접수 사용여부</returns>
        public IResponse IsUseMobileReceipt()
        {
            IResponse response = new IResponse { Result = true };

            try
            {
                Model.Option option = _optionService.GetOption("FINALE", "FINALE", "USE ZALRAREN");
                response.Result = option != null && option.Value.Equals("1");
                return response;
            }
            catch (Exception ex)
            {
                LogService.Instance.Error(ex.Message);
                response.Result = false;
                response.Message = "EXCEPTION" + ex.Message;
                return response;
            }
        }

        /// <summary>
        /// 출력물 Base64 문자열 획득 기능(NOTE: 보류)
        /// </summary>
        /// <param name="chart">차트정보</param>
        /// <param name="receipt">접수코드</param>
        /// <param name="documentType">출력물 종류</param>
        /// <returns>접수코드</returns>
        public IResponse GetDocument(Chart chart, Receipt receipt, DocumentType documentType, string prescriptionPrintingPaper)
        {
            IResponse response = new IResponse { Result = true };

            try
            {
                return response;
            }
            catch (Exception ex)
            {
                LogService.Instance.Error(ex.Message, ex);
                response.Result = false;
                response.Message = "EXCEPTION" + ex.Message;
                return response;
            }
        }

        /// <summary>
        /// 출력 기능
        /// </summary>
        /// <param name="chart">차트정보</param>
        /// <param name="receipt">접수정보</param>
        /// <param name="documentType">출력물 종류</param>
        /// <param name="printName">프린터 명</param>
        /// <param name="paperType">용지 종류</param>
        /// <returns>출력 요청 결과</returns>
        public IResponse Print(Chart chart, Receipt receipt, DocumentType documentType, string printName, PaperSourceKind printerTray, string paperType)
        {
            LogService.Instance.Info($@"========={System.Reflection.MethodBase.GetCurrentMethod().Name} 시작: {DateTime.Now}===========");

            IResponse response = new IResponse
            {
                Message = string.Empty
            };

            try
            {
                switch (documentType)
                {
                    case DocumentType.PrintSticker:
                    case DocumentType.ForDocumentPrint:
                        {
                            var isForDocumentPrint = false;
                            if (documentType == DocumentType.ForDocumentPrint)
                            {
                                isForDocumentPrint = true;
                            }

                            LogService.Instance.Info("paperType: " + paperType);
                            var isFormPrinting = paperType.ToUpper().Equals(Constants.Literals.FormPrinting);

                            response.Result = _printWorkflow.PrintPrescription(chart, receipt, isFormPrinting, printName, printerTray, response, isForDocumentPrint);

                            goto case DocumentType.FeeReceiptPrint;
                        }

                    case DocumentType.CostSlip:
                        {
                            response.Result = _printWorkflow.PrintReceiptPayment(chart, receipt, printName, printerTray, response);

                            goto case DocumentType.FeeReceiptPrint;
                        }

                    case DocumentType.TotalCostSheet:
                        {
                            response.Result = _printWorkflow.PrintReceiptDetail(chart, receipt, printName, printerTray, response);
                            goto case DocumentType.FeeReceiptPrint;
                        }

                    case DocumentType.FeeReceiptPrint:
                    case DocumentType.Prescription:
                    case DocumentType.PharmacyPrescription:
                    case DocumentType.MedicalCertificate:
                    case DocumentType.Diagnosis:
                    case DocumentType.ConfirmationOfTreatment:
                    case DocumentType.OpinionNote:
                    case DocumentType.ReferralLetter:
                    case DocumentType.VaccinationCertificate:
                    case DocumentType.TestResult:
                    case DocumentType.DetailedStatement:
                    case DocumentType.PaymentCertificate:
                        {
                            LogService.Instance.Info($@"========={System.Reflection.MethodBase.GetCurrentMethod().Name} 종료: {DateTime.Now}===========");
                            return response;
                        }

                    default:
                        {
                            throw new ArgumentOutOfRangeException(nameof(documentType), documentType, null);
                        }
                }
            }
            catch (Exception ex)
            {
                LogService.Instance.Error(ex.Message, ex);
                response.Result = false;
                response.Message = "EXCEPTION" + ex.Message;
                return response;
            }
        }

        /// <summary>
        /// 수납정보 획득 기능
        /// </summary>
        /// <param name="chart">차트정보</param>
        /// <returns>수납정보 획득 요청 결과</returns>
        public IResponse GetPaymentInformation(Chart chart)
        {
            //10. 수납 정보 조회
            LogService.Instance.Info($@"========={System.Reflection.MethodBase.GetCurrentMethod().Name} 시작: {DateTime.Now}===========");

            IResponse response = new IResponse();

            try
            {
                //10. GetPaymentInformation
                Hospital registedHospital = _hospitalInfoWorkflow.GetHospital();
                LogService.Instance.Info($@"registedHospital : {registedHospital.Ynum}");

                var feeList = _receiveFeeWorkflow.GetFees(chart, GlobalUtil.GetOperatingDatetime()).ToList();

                if (feeList.Any(x => x.PaymentReadyState == FeeState.NotExist))
                {
                    response.DetailFeeArray = new[]
                    {
                        feeList.First(x => x.PaymentReadyState == FeeState.NotExist)
                    };

                    response.Result = true;
                    response.Message = Constants.Messages.ReceiveFeeMessages.NotExistReceiveFee;

                    LogService.Instance.Info($@"[NotExistReceiveFee]{Environment.NewLine}차트번호: {chart.chartNo}, 진료일:{DateTime.Now}");
                    LogService.Instance.Info($@"========={System.Reflection.MethodBase.GetCurrentMethod().Name} 종료: {DateTime.Now}===========");
                    return response;
                }

                foreach (var feeStates in feeList.Where(x => x.ReceiveFeeCheck != AlromexReceiveFeeCheckTypes.None))
                {
                    LogService.Instance.Info($@"==============================[getPaymentInformation]==============================
                             차트번호: {chart.chartNo}, 진료일:{GlobalUtil.GetOperatingDatetime()}, Wno:{feeStates.receipt.id}, ReceiveFeeCheck:{feeStates.ReceiveFeeCheck}, HasTaxableItem:{feeStates.HasTaxableItem}, 상태:{feeStates.PaymentReadyState}");
                }

                //12. NOTE: 요양기관 정보가 다른 경우도 찾는다
                var overlapFeeList = feeList.Where(x => x.PaymentReadyState == FeeState.PaymentRequired || x.PaymentReadyState == FeeState.ReCalculationRequired || x.PaymentReadyState == FeeState.ReCalc);
                foreach (var item in overlapFeeList)
                {
                    var feeHospital = _hospitalInfoWorkflow.GetHospital(item.receipt.key);
                    if (!registedHospital.Ynum.Equals(feeHospital.Ynum))
                    {
                        item.PaymentReadyState = FeeState.PaymentChangedYnum;
                        LogService.Instance.Info($"차트번호: {chart.chartNo}, Wno:{item.receipt.id}, 진료실:{item.receipt.key}, {Constants.Messages.ReceiveFeeMessages.NotBelongToKioskRegisteredHospital}");
                    }
                }

                response.Message = string.Empty;
                if (feeList.All(x => x.PaymentReadyState == FeeState.PaymentNotReady))
                {
                    response.Message = TypeValue.AlromexReceiveFeeCheckTypeNames[AlromexReceiveFeeCheckTypes.PaymentNotReady];
                    LogService.Instance.Info("FeeState.PaymentNotReady");
                }
                else if (feeList.All(x => x.PaymentReadyState == FeeState.PaymentNotRequired))
                {
                    response.Message = TypeValue.AlromexReceiveFeeCheckTypeNames[AlromexReceiveFeeCheckTypes.PaymentNotRequired];
                    LogService.Instance.Info("FeeState.PaymentNotRequired");
                }
                else if (feeList.All(x => x.PaymentReadyState == FeeState.PaymentComplete))
                {
                    response.Message = TypeValue.AlromexReceiveFeeCheckTypeNames[AlromexReceiveFeeCheckTypes.PaymentComplete];
                    LogService.Instance.Info("FeeState.PaymentComplete");
                }
                // NOTE: PaymentNotReady와 PaymentComplete가 같이 있을 경우도 조회
                else if (feeList.Any(x => x.PaymentReadyState == FeeState.PaymentNotReady) &&
                         feeList.Any(x => x.PaymentReadyState == FeeState.PaymentComplete))
                {
                    response.Message = TypeValue.AlromexReceiveFeeCheckTypeNames[AlromexReceiveFeeCheckTypes.PaymentNotReady];
                    LogService.Instance.Info("FeeState.PaymentNotReady && FeeState.PaymentComplete");
                }
                else if (feeList.All(x => x.PaymentReadyState == FeeState.ExamineeCheckFail))
                {
                    response.Message = TypeValue.AlromexReceiveFeeCheckTypeNames[AlromexReceiveFeeCheckTypes.ExamineeCheckFail];
                    LogService.Instance.Info("FeeState.ExamineeCheckFail");
                }
                else if (feeList.All(x => x.PaymentReadyState == FeeState.InvalidData))
                {
                    response.Message = Constants.Messages.ReceiveFeeMessages.CantGetReceiveFee;
                    LogService.Instance.Info("FeeState.InvalidData");
                }
                else if (feeList.All(x => x.PaymentReadyState == FeeState.Exception))
                {
                    response.Message = Constants.Messages.ReceiveFeeMessages.CantGetReceiveFee;
                    LogService.Instance.Info("FeeState.Exception");
                }

                response.DetailFeeArray = feeList.Select(x => (DetailFee)x).ToArray();
                response.Result = true;

                LogService.Instance.Info($@"========={System.Reflection.MethodBase.GetCurrentMethod().Name} 종료: {DateTime.Now}===========");
                LogService.Instance.Info(Newtonsoft.Json.JsonConvert.SerializeObject(response));
                return response;
            }
            catch (Exception ex)
            {
                LogService.Instance.Error(ex.Message, ex);
                response.Result = false;
                response.Message = "EXCEPTION" + ex.Message;
                return response;
            }
        }

        public IResponse SetPaymentResult(Fee[] fee, int kioskVanType)
        {
            LogService.Instance.Info($@"========={System.Reflection.MethodBase.GetCurrentMethod().Name} 시작: {DateTime.Now}===========");

            IResponse response = new IResponse { Result = true, Message = string.Empty };

            bool paymentResult = true;
            string failMessage = string.Empty;
            string nPossCardCompanyNames = string.Empty;
            List<string> successSaveWno = new List<string>();

            try
            {
                /************************case A 방문(기본환자)*************************/
                //17. SetPaymentResult
                Hospital registedHospital = _hospitalInfoWorkflow.GetHospital();
                LogService.Instance.Info("Ynum : " + registedHospital.Ynum);

                //NOTE: PC 정보가 비정상적으로 넘어오는 경우 요양기관번호가 없어 이상응답을 하는 경우가 있음. 따라서 초기에 Ynum을 저장하도록 수정.
                LogService.Instance.Info($@"fee.Count() : {fee.Count()}");
                foreach (var oneFee in fee)
                {
                    LogService.Instance.Info($@"요양기관번호 할당 Wno : {oneFee.receipt.id}");
                    oneFee.yNum = registedHospital.Ynum;
                }

                _cardApprovalService.InsertZalrarenPaymentApprovalWithKioskVanType(fee, _vanType, kioskVanType);
                LogService.Instance.Info($@"카드승인내역 저장 완료");

                //15. GetCurrentPcInf_SetPaymentResult
                var pcList = _pcService.GetAllPcs();
                List<Model.Pc> consultationRoom = pcList
                                                  .Where(x => x.IsConsultationRoom)
                                                  .ToList();

                //14. ValidationRegexp_SetPaymentResult
                Fee[] unregisteredFeeList =
                    fee.Where(oneFee =>
                           registedHospital.Ynum.Equals(
                               consultationRoom.FirstOrDefault(x => x.PcID == oneFee.receipt.key)?.HospitalID
                               ) == false).ToArray();

                // NOTE: pc정보 다른 경우 오진료실에 표기하는 것 방지(내 요양기관의 검사관리, 수술, 기타수가 pc정보 또한 수찾로 처리되는 데이터 때문에 수가 전체 수납 막게 처리함)
                if (unregisteredFeeList.Any())
                {
                    response.Result = false;
                    response.Message = $"키오스크가 등록된 요양기관의 진료건이 아닙니다. : {unregisteredFeeList.First().receipt.userName}";
                    LogService.Instance.Info($"타 요양기관 진료건 수납 불가 Wno : {unregisteredFeeList.First().receipt.id}, PcId : {unregisteredFeeList.First().receipt.key}");
                    return response;
                }

                //13. GetCurrentPcInf_SetPaymentResult
                // NOTE: PC정보가 없으면 결제후 결제 정보를 DB에 저장하지 못하기 때문에 진료실이 다 다른 병원의 건이 된다
                //       따라서 진료실이 접수실인 경우는 없으니 에러 처리하도록 한다(2021년 8월 PC정보를 못불러오는 케이스가 꾸준히 발생함으로 인해)
                var currentPc = _pcService.GetPcsByIpAddress(_pcService.GetAuthenticatedIp())
                                          .FirstOrDefault();

                if (currentPc == null)
                {
                    response.Result = false;
                    LogService.Instance.Info($@"현재 PC 정보를 불러오지 못했습니다.");
                    return response;
                }

                var managerId = string.IsNullOrWhiteSpace(currentPc.SubManagerUserID) ? currentPc.MainManagerUserID : currentPc.SubManagerUserID;
                LogService.Instance.Info($@"managerId: {managerId}");

                foreach (var fees in fee)
                {
                    LogService.Instance.Info($@"수납처리 시작 Wno : {fees.receipt.id}");
                    //12. ReceiveFee_SetPaymentResult
                    if (_receiveFeeWorkflow.ReceiveFee(fees, managerId, ref failMessage))
                    {
                        LogService.Instance.Info($@"수납성공 Wno : {fees.receipt.id}");
                        successSaveWno.Add(fees.receipt.id);

                        if (string.IsNullOrEmpty(fees.receipt.id) == false)
                        {
                            Model.ZalraRenReceipt receiptInfo = _zalraRenService.GetZalraRenReceipt(fees.receipt.createdAt.Year.ToString(), fees.receipt.id);

                            if (receiptInfo != null)
                            {
                                _receiptWorkflow.UpdateReceiptStatus(receiptInfo.Jkey, TypeValue.AlromexReceiptStatusTypeNames[AlromexReceiptStatusTypes.Done], receiptInfo.ReceiptType);

                                LogService.Instance.Info($@"똑닥 접수 진료완료 상태변경 완료 Wno : {fees.receipt.id}");
                            }
                        }

                        //NOTE: 예약으로 온 환자일 경우 예약현황도 완료로 변경
                        var rsvInfo = _zalraRenService.GetZalraRenRsv(fees.receipt.createdAt.Year.ToString(), fees.receipt.id, fees.chart.chartNo);
                        if (rsvInfo != null)
                        {
                            _receiptWorkflow.UpdateReservationStatus(rsvInfo.Rkey, AlromexReceiptStatusTypes.Done, rsvInfo.RsvType);

                            LogService.Instance.Info($@"똑닥 예약 진료완료 상태변경 완료 Wno : {fees.receipt.id}");
                        }

                        if (IsUseZalraRenWaiting())
                        {
                            var zalrarenWaitingInfo = _zalraRenService.GetZalraRenWaitState(fees.receipt.createdAt.Year.ToString(), fees.receipt.id);
                            if (string.IsNullOrEmpty(zalrarenWaitingInfo?.Uuid) == false)
                            {
                                _receiptWorkflow.SendWaitingEndMsg(zalrarenWaitingInfo?.Uuid);
                                LogService.Instance.Info($@"똑닥 대기현황판 전송 완료 Wno : {fees.receipt.id}");
                            }
                        }

                        continue;
                    }

                    paymentResult = false;
                    nPossCardCompanyNames = failMessage;
                    LogService.Instance.Info($@"수납실패 Wno : {fees.receipt.id}");
                    break;
                }

                response.Result = paymentResult;

                if (paymentResult == false)
                {
                    response.Message += $" {nPossCardCompanyNames}";
                }

                LogService.Instance.Info($@"========={System.Reflection.MethodBase.GetCurrentMethod().Name} 종료: {DateTime.Now}===========");
                return response;
            }
            catch (Exception ex)
            {
                LogService.Instance.Error(ex.Message, ex);
                response.Result = false;
                response.Message = $"EXCEPTION{ex.Message}";
                return response;
            }
            finally
            {
                if (response.Result)
                {
                    _gnnetWorkflow.RequestReceiveFeeDataGeneration(fee);
                }

                if (!response.Result)
                {
                    _cardApprovalService.UpdateApprovalToCancel(fee, _vanType);

                    LogService.Instance.Info("수납실패 카드승인내역 취소처리 완료");

                    foreach (var oneFee in fee.Where(item => successSaveWno.Contains(item.receipt.id)))
                    {
                        AlromexCancelPaymentResultTypes result = AlromexCancelPaymentResultTypes.FailureToResetOrCancel;
                        string lastPaymentResultFailMessage = string.Empty;

                        result = _receiveFeeWorkflow.CancelLastPayment(oneFee,
                                                                       "kiosk",
                                                                       ref lastPaymentResultFailMessage);

                        LogService.Instance.Info($@"직전 수납내역 초기화 Wno : {oneFee.receipt.id}, Result : {TypeValue.AlromexCancelPaymentResultTypeNames[result]}, FailMsg : {lastPaymentResultFailMessage}");
                    }

                    LogService.Instance.Info("직전 수납내역 초기화 완료");
                }
            }
        }

        public IResponse GetRefundPaymentInformation(Chart chart, DateTime startDate, DateTime endDate)
        {
            IResponse response = new IResponse
            {
                Result = true
            };

            try
            {
                response.Fee =
                    _cardApprovalWorkflow.GetCardApprovals(chart, startDate, endDate, _vanType)
                                         .ToArray();

                response.Result = true;
                return response;
            }
            catch (Exception ex)
            {
                LogService.Instance.Error(ex.Message, ex);
                response.Result = false;
                response.Message = "EXCEPTION" + ex.Message;
                return response;
            }
        }

        public IResponse GetRefundPaymentInformation2(Chart chart, DateTime startDate, DateTime endDate, int kioskVanType)
        {
            IResponse response = new IResponse
            {
                Result = true
            };

            try
            {
                response.Fee =
                    _cardApprovalWorkflow.GetCardApprovalsByKiosk(chart, startDate, endDate, _vanType, kioskVanType)
                                         .ToArray();

                response.Result = true;
                return response;
            }
            catch (Exception ex)
            {
                LogService.Instance.Error(ex.Message, ex);
                response.Result = false;
                response.Message = "EXCEPTION" + ex.Message;
                return response;
            }
        }

        public IResponse SetRefundPaymentResult(Fee[] fee)
        {
            IResponse response = new IResponse();

            string cantCancelMessage = string.Empty;
            string successMessage = string.Empty;
            string failMessage = string.Empty;

            try
            {
                _cardApprovalWorkflow.SaveCardApproval(fee, _vanType);

                response.Result = true;

                foreach (var oneFee in fee)
                {
                    successMessage = string.Empty;
                    failMessage = string.Empty;
                    var result = _receiveFeeWorkflow.CancelPayment(oneFee, "kiosk", ref failMessage);
                    LogService.Instance.Info($@"수납내역 초기화 결과 : {result}, {failMessage}");
                    LogService.Instance.Info($@"승인번호 : {oneFee.authorizationNumber}");
                    switch (result)
                    {
                        case AlromexCancelPaymentResultTypes.CanNotCancelSuccessPayment:
                        case AlromexCancelPaymentResultTypes.CanNotCancelMemoList:
                        case AlromexCancelPaymentResultTypes.CanNotCancelHospitalMaterialPurchaseHistory:
                        case AlromexCancelPaymentResultTypes.CanNotCancelSpecimenOrderingHistory:
                        case AlromexCancelPaymentResultTypes.CanNotCancelLongTermCareInsuranceHistory:
                        case AlromexCancelPaymentResultTypes.CanNotCancelImplantHistory:
                        case AlromexCancelPaymentResultTypes.CanNotCancelChargingReceiptHistory:
                        case AlromexCancelPaymentResultTypes.CanNotCancelClosing:
                            cantCancelMessage += TypeValue.AlromexCancelPaymentResultTypeNames[result];
                            break;
                        case AlromexCancelPaymentResultTypes.Success:
                            successMessage = TypeValue.AlromexCancelPaymentResultTypeNames[result];
                            break;
                        default:
                            cantCancelMessage += failMessage;
                            break;
                    }
                }

                if (!string.IsNullOrEmpty(cantCancelMessage))
                {
                    response.Result = false;
                    response.Message = "수납내역 초기화 실패" + Environment.NewLine + cantCancelMessage;
                }

                if (!string.IsNullOrEmpty(successMessage))
                {
                    response.Message += Environment.NewLine + successMessage;
                }

                return response;
            }
            catch (Exception ex)
            {
                LogService.Instance.Error(ex.Message, ex);
                response.Result = false;
                response.Message = $@"EXCEPTION{ex.Message}";
                return response;
            }
        }

        /// <summary>
        /// 상태 확인 기능
        /// </summary>
        /// <returns></returns>
        public IResponse Check()
        {
            LogService.Instance.Info("========== Check 시작 ==========");
            IResponse response = new IResponse();

            try
            {
                response.Result = DbUtil.CheckDbAlive();
                return response;
            }

            catch (Exception ex)
            {
                LogService.Instance.Error(ex.Message, ex);
                response.Result = false;
                response.Message = "EXCEPTION" + ex.Message;
                return response;
            }
            finally
            {
                LogService.Instance.Info("========== Check 종료 ==========");
            }
        }

        private bool IsUseZalraRenWaiting()
        {
            try
            {
                Model.Option option = _optionService.GetOption("FINALE", "FINALE", "USE ZALRAREN WAITING");
                return option != null && option.Value.Equals("1");
            }
            catch (Exception ex)
            {
                LogService.Instance.Error(ex.Message, ex);
                throw;
            }
        }

        private bool IsWaitPatientShare()
        {
            try
            {
                Model.Option option = _optionService.GetOption("FINALE", "FINALE", "WAIT PATIENT SHARE");
                return option != null && option.Value.Equals("1");
            }
            catch (Exception ex)
            {
                LogService.Instance.Error(ex.Message, ex);
                throw;
            }
        }

        private void SetVanMode()
        {
            try
            {
                var selfCounterDllVersion =
                    GlobalUtil.GetFileVersion(Path.Combine(PathUtil.GetYsrMobilePath(), Constants.Uris.AlromexMobileSelfCounterDllFile) ?? "");

                // KCP 벤더 버전이 아직 젠 아닐때는 카드제어 지원안함(협의 2022-03-17)
                if (GlobalUtil.CompareVersion(selfCounterDllVersion, Constants.AlromexMobileSelfCounterVanModeVersion) < 0)
                {
                    _vanType = VanTypes.Kicc;
                }
            }
            catch (Exception ex)
            {
                LogService.Instance.Error(ex.Message);
            }
        }

        private Hospital CloneHospital(Hospital hospital)
        {
            try
            {
                return new Hospital(
                    hospital.Ynum,
                    hospital.Name,
                    hospital.Phone,
                    hospital.Address,
                    hospital.Representative,
                    hospital.EmrProvider
                );
            }
            catch (Exception ex)
            {
                LogService.Instance.Error(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// 예약 상태 처리 기능
        /// </summary>
        /// <param name="_id">접수 ID</param>
        /// <param name="ssn">주민번호</param>
        /// <param name="state">접수 상태</param>
        /// <param name="option">PrintForm 필요정보</param>
        /// <returns>접수 상태 요청 결과</returns>
        public IResponse UpdateReservationStatus(string _id, string ssn, string state, ReceiptOption option)
        {
            IResponse response = new IResponse { Result = true };

            DateTime now = GlobalUtil.GetOperatingDatetime();
            Hospital registedHospital;
            try
            {
                registedHospital = _hospitalInfoWorkflow.GetHospital();
                LogService.Instance.Info("Ynum: " + registedHospital.Ynum + ", _id: " + _id + ", state: " + state + ", ssn: " + global::System.Text.RegularExpressions.Regex.Replace(ssn ?? string.Empty, "[0-9]", "*"));
                Model.ZalraRenRsv rsvInfo = _zalraRenService.GetZalraRenRsv(_id);
                if (rsvInfo == null)
                {
                    throw new Exception($"똑닥 예약정보가 존재하지 않습니다.(예약키: {_id})");
                }

                Chart chart = _patientService.GetPatient(rsvInfo.Cno);
                if (chart == null)
                {
                    throw new Exception($"차트가 존재하지 않습니다.(차트번호: {rsvInfo.Cno})");
                }

                StringBuilder wnoBuilder = new StringBuilder();
                StringBuilder yearBuilder = new StringBuilder();

                // 접수번호, 접수연도가 없을 경우 글로벌 설정에 따라 오프라인 예약 접수처리를 하고 있으면
                // 오프라인 예약으로 오는 경우 wno가 비어져 있어 지속적인 오류가 발생했었고, 접수 데이터를 못만들어 SetPaymentResult에서 최종 처리를 못해주고 있었음
                // 따라서 리턴처리를 제거하고 SaveReservationInfo 로직을 재활용 하여 wno, jsyear 대신 Out 파라미터로 전달해 주도록 하여, 접수 데이터를 생성해 주도록 한다.
                // 또한 이 건은 이미 없는 차트로 변경되는 증상이 있었기 때문에, 때문에 주민번호는 기존에 저장되어있던 주민등록번호를 사용하고, 신규 차트의 경우에만 업데이트를 해준다
                // 또한, 차트번호 변경 로직이 spSaveReceiptionInfoRsv 실행보다 뒤에 있기 때문에 오류가 있었음. 처리를 변경함(caltavo 차트번호 변경 -> spSaveReceiptionInfoRsv 실행순으로)
                // 또한, 예약접수의 경우 의사랑에서 자격조회를 한번 수행했기 때문에 별도로 자격조회를 할 필요가 없음(자격조회에서 사용하는 주민등록번호를 입력 받지 못하는 경우도 있다(sched.Ssn이 저장되지 않음)
                if (rsvInfo.Wno == null)
                {
                    if (rsvInfo.Isnewpatient == 1)
                    {
                        string formattedSsn = string.IsNullOrEmpty(ssn) || ssn.Contains("-") ? ssn : ssn.Insert(6, "-");

                        // 신환이면 저장된 주민등록번호기 없기 때문에, 입력한 주민등록번호로 업데이트 하고 차트가 등록됨
                        _patientService.UpdatePatientSsn(chart, ssn);
                        _schedService.UpdateSsn(chart.chartNo, formattedSsn, now);
                    }

                    Receipt receipt = new Receipt
                    {
                        key = rsvInfo.Jinryosil,
                        userId = rsvInfo.UserKey,
                        userName = rsvInfo.Name,
                        userPhone = rsvInfo.Phone,
                        newPatient = false,
                        createdAt = now, //oneRecipt.접수일시(소수점 잘림 발생)
                        gender = rsvInfo.Gender,
                        birthDate = $"{rsvInfo.Birthday}",
                        symptomText = rsvInfo.Memo
                    };

                    //NOTE: spSaveReceiptionInfoRsv에서 wno, jsyear을 Out으로 처리하여 내부에서 접수정보를 추가하고 외부에서 추가된 접수정보를 찾아서 예약정보를 UPDATE한다
                    //      따라서 예약에 SS가 왔을 경우 이부분이 보완 됨
                    //NOTE: 예약접수의 경우 자격조회는 진료실에서 했으니 여기서 다시 하진 않는다
                    AlromexReceiptResultTypes receiptResult = _receiptWorkflow.DoReceiptRsv(_id, rsvInfo.Stime.ToString(), receipt, chart, true, wnoBuilder, yearBuilder);
                    if (receiptResult == AlromexReceiptResultTypes.NoRecipient)
                    {
                        LogService.Instance.Error($@"데스크로 방문해 주세요.(진료실 미존재, 예약키: {_id}, 진료실: {rsvInfo.Jinryosil})");
                        response.Result = false;
                        response.Message = "데스크로 방문해 주세요.";
                        return response;
                    }

                    if (receiptResult == AlromexReceiptResultTypes.NullBirthday || receiptResult == AlromexReceiptResultTypes.NoTreatmentRoom)
                    {
                        LogService.Instance.Error(TypeValue.AlromexReceiptResultTypeNames[receiptResult] ?? "");
                        response.Result = false;
                        response.Message = TypeValue.AlromexReceiptResultTypeNames[receiptResult] ?? "";
                        return response;
                    }

                    if (receiptResult != AlromexReceiptResultTypes.Success)
                    {
                        LogService.Instance.Error(TypeValue.AlromexReceiptResultTypeNames[receiptResult] ?? "");
                        response.Result = false;
                        response.Message = $"접수 정보가 생성되지 않습니다.(예약키: {_id})";
                        return response;
                    }
                }
                else
                {
                    int wno = rsvInfo.Wno.Value;
                    int jsyear = rsvInfo.Jsyear.Value;
                    string ssnFormatted = string.IsNullOrEmpty(ssn) || ssn.Contains("-") ? ssn : ssn.Insert(6, "-");
                    if (rsvInfo.Isnewpatient == 1)
                    {
                        // 신환이면 저장된 주민등록번호기 없기 때문에, 입력한 주민등록번호로 업데이트 하고 차트가 등록됨
                        _patientService.UpdatePatientSsn(chart, ssn);
                        _routeService.UpdateSsn(PatientClasses.External, jsyear, wno, ssnFormatted);
                        _schedService.UpdateSsn(chart.chartNo, ssnFormatted, now);
                    }

                    // NOTE: 현재 pc의 진료실 특이사항에 따라서 접수되어야 할 차트정보가 달라짐. 예를 들어 키오스크 현재 pc가 소아과 진료실인 경우 입력한 주민등록번호의 환자가 존재해도 성인 환자는 접수 불가하도록 한다.
                    var result = _receiptWorkflow.UpdatePatientInsuranceQualification(
                        chart.chartNo,
                        GlobalUtil.GetOperatingDatetime(),
                        wno,
                        rsvInfo.Jinryosil);

                    if (result != AlromexUpdatePatientInsuranceQualificationResultType.Success)
                    {
                        response.Result = false;
                        response.Message = TypeValue.AlromexUpdatePatientInsuranceQualificationResultTypeNames[result];
                        return response;
                    }
                }

                // sched.CheckSsnYn 조건은 contains를 사용하는 시와 하지 않는 시가 둘 다 존재하니 하이픈 처리하지 않는다
                _schedService.UpdateReceiptScheck(rsvInfo.Sno.GetValueOrDefault(), AlromexSchedStatusTypes.Done);

                //NOTE: 신규환자일 경우는 여기서 차트번호 변경 작업 처리 같이 처리
                if (rsvInfo.Isnewpatient == 1)
                {
                    // NOTE: wno, jsyear이 null일 경우LastTreatmentTime == null 이어서 오류 발생하여 체크처리
                    int newWno = rsvInfo.Wno ?? Convert.ToInt32(wnoBuilder.ToString());
                    int newJsyear = rsvInfo.Wno != null ? rsvInfo.Jsyear.Value : Convert.ToInt32(yearBuilder.ToString());
                    string ssnFormatted = string.IsNullOrEmpty(ssn) || ssn.Contains("-") ? ssn : ssn.Insert(6, "-");
                    _patientService.UpdatePatientSsn(chart, ssn);
                    _routeService.UpdateSsn(PatientClasses.External, newJsyear, newWno, ssnFormatted);
                    _schedService.UpdateSsn(chart.chartNo, ssnFormatted, now);

                    string newCno = _patientService.GetNewChartNoByIntCno();

                    LogService.Instance.Info($"newCno: {newCno}");
                    _patientService.UpdateChartNo(chart, newCno);
                    _encounterService.UpdateChartNo(PatientClasses.External, newJsyear, newWno, newCno);
                    _routeService.UpdateChartNo(PatientClasses.External, newJsyear, newWno, newCno);
                    _encounterService.UpdateChartNoOnRelatedData(chart.chartNo, newCno);

                    _zalraRenService.UpdateChartNo(chart.chartNo, newCno, now);
                    _schedService.UpdateChartNo(chart.chartNo, newCno, now);
                    chart.chartNo = newCno;
                }

                AlromexReceiptStatusTypes nextState = option.temporary ?
                                  AlromexReceiptStatusTypes.TempArriving :
                                  AlromexReceiptStatusTypes.Arriving;
                AlromexZalrarenReceiptTypes zalrarenStateType = nextState == AlromexReceiptStatusTypes.TempArriving ? AlromexZalrarenReceiptTypes.TempVisitComplete : AlromexZalrarenReceiptTypes.Receipt;

                //신규 환자는 spSaveReceiptionInfoRsv에서 이미 처리됨
                _receiptWorkflow.UpdateReservationStatus(_id, nextState, zalrarenStateType);
                LogService.Instance.Info($"똑닥 예약 접수완료 상태변경 완료 (예약키: {_id})");

                string isWaitingPatientshare = IsWaitPatientShare() ? "-1" : "0";

                string arguments = TypeValue.AlromexMobileMsgClietCallKindNames[AlromexMobileMsgClientCallKinds.Arriving] + " " +
                                   registedHospital.Ynum + " " +
                                   rsvInfo.Name + " " +
                                   rsvInfo.Jinryosil + " " +
                                   isWaitingPatientshare + " " +
                                   _pcService.GetAuthenticatedIp();
                LogService.Instance.Info($"[ExecuteYsrMobileMsgClient] arguments: {arguments}");
                GlobalUtil.ExecuteYsrMobileMsgClient(arguments);

                return response;
            }
            catch (Exception ex)
            {
                response.Result = false;
                response.Message = ex.InnerException?.Message ?? ex.Message;
                LogService.Instance.Error(response.Message, ex.InnerException ?? ex);
                return response;
            }
        }

        /// <summary>
        /// QR코드 저장 기능
        /// </summary>
        /// <param name="chart">차트정보</param>
        /// <param name="receipt">접수정보</param>
        /// <param name="kioskDataID">QR코드 값</param>
        /// <param name="options">기타</param>
        /// <returns>QR코드 저장 결과</returns>
        public bool UpdateReceipt(Chart chart, Receipt receipt, string kioskDataID, params string[] options)
        {
            try
            {
                _zalraRenService.UpdateKioskDataKey(receipt.id, kioskDataID, GlobalUtil.GetOperatingDatetime());
                return true;
            }
            catch (Exception ex)
            {
                LogService.Instance.Error(ex.Message, ex);
                return false;
            }
        }

        /// <summary>
        /// 의원접수 생성 기능
        /// 원내예약 접수 처리 기능
        /// </summary>
        /// <param name="chart">차트정보</param>
        /// <param name="option">PrintForm 필요정보</param>
        /// <returns>원내접수 생성 결과</returns>
        public Receipt UpdateOfflineReservationStatus(Chart chart, ReceiptOption option)
        {
            Receipt receipt = new Receipt();
            try
            {
                LogService.Instance.Info($@"========={System.Reflection.MethodBase.GetCurrentMethod().Name} 시작: {DateTime.Now} {nameof(chart.chartNo)}: {chart.chartNo} ===========");
                Hospital registedHospital = _hospitalInfoWorkflow.GetHospital();
                LogService.Instance.Info("Ynum : " + registedHospital.Ynum);

                Chart registedChart = _patientService.GetPatient(chart.chartNo);
                if (registedChart == null)
                {
                    throw new Exception($"차트가 존재하지 않습니다.(차트번호: {chart.chartNo})");
                }

                // 오프라인 예약 건 추가
                var targetSched = _schedService.GetSchedByCno(chart.chartNo, GlobalUtil.GetOperatingDatetime(), AlromexSchedStatusTypes.NotAccepted);
                if (targetSched == null)
                {
                    throw new Exception($"caltavo 예약정보가 존재하지 않습니다.(차트번호: {chart.chartNo})");
                }
                if (string.IsNullOrEmpty(targetSched.Jinryosil))
                {
                    LogService.Instance.Error($"데스크로 방문해 주세요.(진료실 미지정, 예약키: {targetSched.Sno})");
                    throw new Exception("데스크로 방문해 주세요.");
                }

                StringBuilder wnoBuilder = new StringBuilder(1);
                StringBuilder yearBuilder = new StringBuilder(1);
                StringBuilder birthdayBuilder = new StringBuilder(1);

                string ssn = chart.ssn.Replace("-", "").Trim();

                // 14세 이상 성인일 경우 자격조회(의료급여수급권 조회)를 하면 주민등록번호를 업데이트 하도록 변경
                bool hadSsn = CheckValidationOfSsn(chart.chartNo, ssn);
                if (!hadSsn)
                {
                    // 이전에 주민등록번호가 없었을 경우
                    // 차트번호가 변경되기 전 의사랑마스터(EMR)에 미리 진료로를 업데이트 해준다.
                    // 진료로에 AI 시밀러의 plugin에서 주민등록번호를 사용하기 때문에, 기존에 저장된 주민등록번호가 없을 경우 주민등록번호를 못찾게 되는 오류를 해결하기 위함
                    ssn = ssn.Insert(6, "-");
                    _patientService.UpdatePatientSsn(chart, ssn);
                    _patientService.UpdatePatientAddress(chart);
                    _schedService.UpdateSsn(chart.chartNo, ssn, GlobalUtil.GetOperatingDatetime());
                }

                if (targetSched != null)
                {
                    receipt.key = targetSched.Jinryosil;
                    receipt.userId = targetSched.Sno.ToString();
                    receipt.userName = targetSched.Patient;
                    receipt.userPhone = targetSched.Stel;
                    receipt.newPatient = chart.IsNewPatient;
                    receipt.createdAt = GlobalUtil.GetOperatingDatetime(); //oneRecipt.접수일시(소수점 잘림 발생)
                    receipt.gender = registedChart.gender;
                    receipt.birthDate = $"{registedChart.birthDate}";
                    receipt.symptomText = targetSched.Smemo.Replace("\r", "").Replace('\n', ' ');

                    AlromexReceiptResultTypes receiptResult =
                        _receiptWorkflow.DoReceiptSched(targetSched.Stime.ToString(), receipt, registedChart, true, wnoBuilder, yearBuilder, birthdayBuilder);

                    if (receiptResult == AlromexReceiptResultTypes.NoRecipient)
                    {
                        LogService.Instance.Error($"데스크로 방문해 주세요.(진료실 미존재, 예약키: {targetSched.Sno}, 진료실: {targetSched.Jinryosil})");
                        throw new Exception("데스크로 방문해 주세요.");
                    }

                    if (receiptResult == AlromexReceiptResultTypes.NullBirthday)
                    {
                        LogService.Instance.Error(TypeValue.AlromexReceiptResultTypeNames[receiptResult] ?? "");
                        throw new Exception(TypeValue.AlromexReceiptResultTypeNames[receiptResult] ?? "");
                    }

                    if (receiptResult == AlromexReceiptResultTypes.NoTreatmentRoom)
                    {
                        LogService.Instance.Error(TypeValue.AlromexReceiptResultTypeNames[receiptResult] ?? "");
                        throw new Exception(TypeValue.AlromexReceiptResultTypeNames[receiptResult] ?? "");
                    }

                    if (receiptResult != AlromexReceiptResultTypes.Success)
                    {
                        throw new Exception($"접수 정보가 생성되지 않습니다.(예약키: {targetSched.Sno})");
                    }
                }

                string wno = wnoBuilder.ToString();
                string jsyear = yearBuilder.ToString();
                string birthday = birthdayBuilder.ToString();

                ssn = chart.ssn.Replace("-", "").Trim();

                // 신환일 경우 차트번호 변경을 위해 의사랑마스터에 주민등록번호 업데이트
                // Sched의 키오스크 예약 환자의 주민등록번호 저장(신환일 경우만)
                if (!hadSsn)
                {
                    ssn = ssn.Insert(6, "-");
                    _routeService.UpdateSsn(PatientClasses.External, Convert.ToInt32(birthday), Convert.ToInt32(wno), ssn);
                }

                if (_patientService.GetTmpCnoByCno(chart.chartNo) != null)
                {
                    string newCno = _patientService.GetNewChartNoByIntCno();

                    LogService.Instance.Info($"newCno: {newCno}");
                    _patientService.UpdateChartNo(chart, newCno);
                    _encounterService.UpdateChartNo(PatientClasses.External, Convert.ToInt32(birthday), Convert.ToInt32(wno), newCno);
                    _routeService.UpdateChartNo(PatientClasses.External, Convert.ToInt32(birthday), Convert.ToInt32(wno), newCno);
                    _encounterService.UpdateChartNoOnRelatedOfflineRrvData(chart.chartNo, newCno);

                    _schedService.UpdateChartNo(chart.chartNo, newCno, GlobalUtil.GetOperatingDatetime());
                    _patientService.DeleteTmpCnoByCno(chart.chartNo);
                    chart.chartNo = newCno;
                }

                //4. Sched.CheckSsnYn / Contains(-)랑 하지 않는 쿼리가 섞여 있으니 하이픈을 추가하지 않는다
                _schedService.UpdateReceiptScheck(targetSched.Sno, AlromexSchedStatusTypes.Done);

                LogService.Instance.Info($"오프라인 예약 접수완료 상태변경 완료 (예약키: {targetSched.Sno})");

                _receiptWorkflow.SaveRsvInfo(receipt, chart, option, targetSched.Sno);
                if (IsUseZalraRenWaiting())
                {
                    _receiptWorkflow.SendMakeNewWaitingMsgSched(
                                                                registedHospital,
                                                                chart.chartNo,
                                                                wno,
                                                                jsyear,
                                                                birthday,
                                                                registedChart.birthDate);
                }

                if (targetSched != null)
                {
                    string isWaitingPatientshare = IsWaitPatientShare() ? "-1" : "0";

                    string arguments = TypeValue.AlromexMobileMsgClietCallKindNames[AlromexMobileMsgClientCallKinds.Arriving] + " " +
                                       registedHospital.Ynum + " " +
                                       targetSched.Patient + " " +
                                       targetSched.Jinryosil + " " +
                                       isWaitingPatientshare + " " +
                                       _pcService.GetAuthenticatedIp();
                    LogService.Instance.Info($"[ExecuteYsrMobileMsgClient] arguments: {arguments}");
                    GlobalUtil.ExecuteYsrMobileMsgClient(arguments);
                }
                return receipt;
            }
            catch (Exception ex)
            {
                LogService.Instance.Error(ex.Message, ex);
                throw new Exception(ex.Message ?? "");
            }
            finally
            {
                LogService.Instance.Info($@"========={System.Reflection.MethodBase.GetCurrentMethod().Name} 종료: {DateTime.Now} {nameof(chart.chartNo)}: {chart.chartNo} ===========");
            }
        }
        private bool CheckValidationOfSsn(string chartNo, string receivedSsn)
        {
            bool result = true;
            string oldSsn = _patientService.GetPatient(chartNo).ssn.Replace("-", "").Trim();
            if (oldSsn.Length != 13)
            {
                result = false;
                if (receivedSsn.Length != 13)
                {
                    throw new Exception("주민등록번호 미등록 환자");
                }
            }
            return result;
        }
        public IResponse CheckPatientQR(string qrcode)
        {
            IResponse response = new IResponse();
            Model.Pc consultationRoom = _pcService
                                        .GetAllPcs()
                                        .First(x => x.IsConsultationRoom);
            CheckPatientQRResult checkPatientQRResult = _receiptWorkflow
                                                        .CheckPatientQRCode(qrcode,
                                                                            consultationRoom.SubManagerUserID,
                                                                            consultationRoom.PcID);
            try
            {
                LogService.Instance.Info($"CheckPatienQRCode - Result\n" +
                                            $"name:" + "".PadLeft(checkPatientQRResult.name.Length - 1, '*') + "\n" +
                                          $"preg:{(global::System.Text.RegularExpressions.Regex.Replace(checkPatientQRResult.preg, "[0-9]", "*"))}\n" +
                                          $"resultcode:{checkPatientQRResult.resultcode}\n" +
                                          $"resultmessage:{checkPatientQRResult.resultmessage}");
            }
            catch (Exception ex)
            {
                LogService.Instance.Error(ex);
            }

            response.CheckPatientQRResult = checkPatientQRResult;
            response.Result = true;
            return response;
        }

        public void UpdatePatientQRCheckResult(string cno, bool isSuccess)
        {
            try
            {
                if (isSuccess == false)
                {
                    return;
                }

                Model.Pc consultationRoom = _pcService
                                            .GetAllPcs()
                                            .First(x => x.IsConsultationRoom);

                _certificationHistoryService.UpdatePatientQRCheckResult(cno,
                                               DateTime.Now.ToString("yyyy-MM-dd"),
                                               DateTime.Now.AddMonths(6).ToString("yyyy-MM-dd"),
                                               consultationRoom.PcID,
                                               "",
                                               Process.GetCurrentProcess().ProcessName,
                                               (byte)CertifiedType.Emr);
            }
            catch (Exception)
            {
                LogService.Instance.Error($"QR 본인확인 결과 업데이트 실패");
            }
        }

        public bool CheckIsCertExcepted(string cno)
        {
            DateTime now = DateTime.Now;
            Model.Encounter targetEncounter = _encounterService
                    .GetLastEncounter(
                            PatientClasses.External,
                            new DateTime(now.Year - 1, 1, 1),
                            DateTime.Now,
                            cno);
            return targetEncounter?.CertType == 1;
        }

        public void UpdateJsoCertType(string cno, int certType)
        {
            try
            {
                Model.Pc consultationRoom = _pcService
                                            .GetAllPcs()
                                            .First(x => x.IsConsultationRoom);
                _encounterService.UpdateJsoCertType(PatientClasses.External, DateTime.Now.Year, cno, certType);
            }
            catch (Exception)
            {
                LogService.Instance.Error($"JSO CertType 업데이트 실패");
            }
        }

        private void DeleteMobileDebugDir()
        {
            DirectoryInfo debugDirectoryInfo = new DirectoryInfo(PathUtil.GetYsrMobilePath() + "\\Debug(테스트용)");
            if (debugDirectoryInfo.Exists == true)
            {
                debugDirectoryInfo.Delete(true);
            }
        }
    }
}
