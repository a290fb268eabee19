using System.Collections.Generic;
using QuadeRo.EMRModel;
using NorveTix.Model;

namespace CalveRia.Service.Base
{
    /// <summary>
    /// 환자 정보를 처리하는 서비스입니다.
    /// </summary>
    public interface IPatientService : IBusinessService
    {
        /// <summary>
        /// 전체 환자 목록을 가져옵니다.
        /// </summary>
        /// <returns></returns>
        IEnumerable<Chart> GetAll();

        /// <summary>
        /// 전체 환자 목록을 가져옵니다.
        /// </summary>
        /// <param name="cnoList"></param>
        /// <returns></returns>
        IEnumerable<Chart> GetAll(string[] cnoList);

        /// <summary>
        /// 환자 정보를 가져옵니다.
        /// </summary>
        /// <param name="patientNumber"></param>
        /// <returns></returns>
        Chart GetPatient(string patientNumber);

        /// <summary>
        /// 핸드폰번호로 환자정보 가져옴
        /// </summary>
        /// <param name="phoneNumbger"></param>
        /// <returns></returns>
        IEnumerable<Chart> GetPatientsByPhoneNumber(string phoneNumbger);

        /// <summary>
        /// 주민번호로 환자정보 가져옴
        /// DPCCHART
        /// </summary>
        /// <param name="ssn"></param>
        /// <returns></returns>
        IEnumerable<Chart> GetPatientsBySsn(string ssn);

        /// <summary>
        /// 주민번호로 JS_HIS_BILINF DB에서 환자정보 가져옴
        /// COM00111
        /// </summary>
        /// <param name="ssn"></param>
        /// <returns></returns>
        IEnumerable<Patient> GetOriginalPatientsBySsn(string ssn);

        /// <summary>
        /// 환자 전화번호를 변경합니다.
        /// (환자를 검색하여 환자의 주민번호를 가져와 JS_HIS_BILINF DB를 수정함 / 완료되면 Chart를 수정함 / COM00111)
        /// </summary>
        /// <param name="chart"></param>
        /// <param name="phoneNumber"></param>
        void UpdatePatientPhoneNumber(Chart chart, string phoneNumber);

        /// <summary>
        /// 환자 주민번호 변경합니다.
        /// (환자를 검색하여 환자의 주민번호를 가져와 JS_HIS_BILINF DB를 수정함 / 완료되면 Chart를 수정함 / COM00111)
        /// </summary>
        /// <param name="chart"></param>
        /// <param name="ssn"></param>
        void UpdatePatientSsn(Chart chart, string ssn);

        /// <summary>
        /// 환자 주소를 변경합니다. 
        /// (환자를 검색하여 환자의 주민번호를 가져와 JS_HIS_BILINF DB를 수정함 / 완료되면 Chart를 수정함 / COM00111)
        /// </summary>
        /// <param name="chart"></param>
        void UpdatePatientAddress(Chart chart);

        /// <summary>
        /// 새로운 환자를 등록한다.
        /// (환자를 검색하여 환자의 주민번호를 가져와 JS_HIS_BILINF DB를 수정함 / 문진표 자동입력 / 문진표 자동완료, 저장 / 완료되면 Chart를 수정함 / COM00111)
        /// </summary>
        /// <param name="chart"></param>
        void CreatePatientWithAuth(Chart chart, string consultationRoom, string jsUserId);

        /// <summary>
        /// 새로운 차트번호 생성
        /// </summary>
        /// <returns></returns>
        string GetNewChartNoByIntCno();

        /// <summary>
        /// DB에 적용
        /// (복합 관계처리) Receipt, Chart, Status, Fee, (Reservation, Schedule, MobileWaiting, MarketingInfo, MarketingPatient, Paper Chart )
        /// </summary>
        /// <param name="cno"></param>
        void UpdateChartNo(Chart chart, string cno);

        /// <summary>
        /// 기본 PC ID변경
        /// </summary>
        /// <param name="chart"></param>
        /// <param name="defaultPcId"></param>
        void UpdateDefaultPcId(Chart chart, string defaultPcId);


        /// <summary>
        /// Keyed by chart number alone. The result is a TmpCno, not a Chart, so it cannot stand in
        /// for GetPatient with the same cno.
        /// </summary>
        TmpCno GetTmpCnoByCno(string cno);

        /// <summary>
        /// Also keyed only by chart number. It returns void, so the call does not show whether any
        /// TmpCno entry existed for that cno. Use GetTmpCnoByCno first if that matters.
        /// </summary>
        void DeleteTmpCnoByCno(string cno);
    }
}
