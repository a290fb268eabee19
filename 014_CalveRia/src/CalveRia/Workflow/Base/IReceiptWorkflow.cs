using System;
using System.Collections.Generic;
using System.Text;
using LanmeVia.CommonType;
using QuadeRo.EMRModel;

namespace CalveRia.Workflow.Base
{
    /// <summary>
    /// 접수 workflow
    /// </summary>
    public interface IReceiptWorkflow : IBusinessWorkflow
    {
        /// <summary>
        /// The answer depends on the PC id as well as the patient number, so the same patient can
        /// give different results on different PCs.
        /// </summary>
        bool CheckHaveReception(string patientNumber, string pcID);

        /// <summary>
        /// 접수 절차 수행 (대시보드, 음성, 문자)
        /// </summary>
        /// <param name="receipt"></param>
        /// <param name="chart"></param>
        /// <param name="isUsingAuth"></param>
        /// <returns></returns>
        AlromexReceiptResultTypes DoReceipt(Receipt receipt, Chart chart, bool isUsingAuth);

        /// <summary>
        /// 접수완료영수증/모바일위치검색리스트 순번 접수 절차 수행 (대시보드, 음성, 문자)
        /// </summary>
        /// <param name="rKey"></param>
        /// <param name="rTime"></param>
        /// <param name="receipt"></param>
        /// <param name="chart"></param>
        /// <param name="isUsingAuth"></param>
        /// <param name="wno">접수대호출시 필요</param>
        /// <param name="jsyear">접수대호출시 필요</param>
        /// <returns></returns>
        AlromexReceiptResultTypes DoReceiptRsv(string rKey, string rTime, Receipt receipt, Chart chart, bool isUsingAuth, StringBuilder wno, StringBuilder jsyear);

        /// <summary>
        /// 차트번호(검진예약차트리스트) 순번 접수 절차 수행 (대시보드, 음성, 문자)
        /// </summary>
        /// <param name="rTime"></param>
        /// <param name="receipt"></param>
        /// <param name="chart"></param>
        /// <param name="isUsingAuth"></param>
        /// <param name="wno">접수대호출시 필요</param>
        /// <param name="waitRank">접수대호출시 필요</param>
        /// <param name="jsyear">접수대호출시 필요</param>
        /// <returns></returns>
        AlromexReceiptResultTypes DoReceiptSched(string rTime, Receipt receipt, Chart chart, bool isUsingAuth, StringBuilder wno, StringBuilder waitRank, StringBuilder jsyear);

        IEnumerable<Receipt> GetReceipts(Chart chart, DateTime jsDateTime);
        void UpdateJsTimeToVisitTime(string jKey);
        /// <summary>
        /// The state is a raw string here, while UpdateReservationStatus takes an enum. Both calls
        /// also carry the receipt type.
        /// </summary>
        bool UpdateReceiptStatus(string jKey, string state, AlromexZalrarenReceiptTypes receiptType);
        void UpdateReservationStatus(string rKey, AlromexReceiptStatusTypes stateType, AlromexZalrarenReceiptTypes receiptType);
        void SendVisitRequestMsg(Receipt receipt);
        void SendMakeNewWaitingMsg(Hospital hospital, Receipt receipt, Chart chart);
        /// <summary>
        /// wno, waitRank and jsyear are passed as plain strings. They have the same names as the
        /// StringBuilder buffers that DoReceiptSched fills and that its docs mark as needed for
        /// calls from the reception desk.
        /// </summary>
        void SendMakeNewWaitingMsgSched(Hospital hospital, string cno, string wno, string waitRank, string jsyear, string patientBirth);
        /// <summary>
        /// Keyed only by the uuid string, with no receipt or chart.
        /// </summary>
        void SendWaitingEndMsg(string uuid);
        bool IsUseAutoMappingChartForSubject(); //자동으로 담당차트 배정하는 부서(진료실)인지 확인하는 메서드

        #region FINALE - 접수창구 접수처리

        /// <summary>
        /// 검색한 환자가 당일 예약이 되어 있는지 확인
        /// </summary>
        /// <param name="chart"></param>
        /// <param name="pcID"></param>
        /// <returns></returns>

        Chart FindChartForConsultingRoom(Chart chart, string pcID);

        #endregion

        /// <summary>
        /// 접수대에서 중간진료 했을 시, 예약정보 저장
        /// </summary>
        /// <param name="receipt"></param>
        /// <param name="chart"></param>
        /// <param name="receiptOption"></param>
        /// <returns></returns>
 
        bool SaveReceiptionInfo(Receipt receipt, Chart chart, ReceiptOption receiptOption);

        /// <summary>
        /// 예약일 변경시 예약정보 저장
        /// </summary>
        /// <param name="receipt"></param>
        /// <param name="chart"></param>
        /// <param name="receiptOption"></param>
        /// <param name="sno"></param>
        /// <returns></returns>
        bool SaveRsvInfo(Receipt receipt, Chart chart, ReceiptOption receiptOption, int sno);


        /// <summary>
        /// 환자의 의료급여 수급권 효력이 있는지 확인(EMR, SsnFguncode DB)
        /// 상이, 산재, 공상환자도 확인함
        /// </summary>
        /// <param name="patientNumber"></param>
        /// <param name="jsDate"></param>
        /// <param name="visitNumber"></param>
        /// <param name="consultationRoomId"></param>
        AlromexUpdatePatientInsuranceQualificationResultType UpdatePatientInsuranceQualification(string patientNumber, DateTime jsDate, int visitNumber, string consultationRoomId);

        /// <summary>
        /// Takes the same arguments as UpdatePatientInsuranceQualification plus an int
        /// ignorePolicy, and returns the same result type.
        /// </summary>
        AlromexUpdatePatientInsuranceQualificationResultType UpdatePatientInsuranceQualification2(string patientNumber, DateTime jsDate, int visitNumber, string consultationRoomId, int ignorePolicy);

        /// <summary>
        /// Takes the user and PC ids along with the QR code, so the check is tied to who scans it
        /// and where.
        /// </summary>
        CheckPatientQRResult CheckPatientQRCode(string qrcode, string userID, string pcID);

    }
}
