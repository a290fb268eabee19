using System;
using System.Collections.Generic;
using CalveRia.Model;
using LanmeVia.CommonType;

namespace CalveRia.Service.Base
{
    /// <summary>
    /// 진료경로(환자상태) 서비스
    /// </summary>
    public interface IRouteService : IBusinessService
    {
        /// <summary>
        /// 진료경로(환자상태) 가져옴
        /// SORDER
        /// </summary>
        /// <param name="patientClass"></param>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        IEnumerable<Route> GetRoutes(PatientClasses patientClass, DateTime begin, DateTime end);

        /// <summary>
        /// 진료경로(환자상태)를 특정 키로 검색해서 1개만 가져옴
        /// SORDER
        /// </summary>
        /// <param name="patientClass"></param>
        /// <param name="year"></param>
        /// <param name="visitNumber"></param>
        /// <returns></returns>
        Route GetRoute(PatientClasses patientClass, int year, int visitNumber);

        /// <summary>
        /// 진료경로(환자상태)를 특정 키로 검색한 후 진료경로(환자상태) 테이블의 JS시간을 수정함
        /// SORDER
        /// </summary>
        /// <param name="patientClass"></param>
        /// <param name="year"></param>
        /// <param name="visitNumber"></param>
        /// <returns></returns>
        void UpdateJsTIme(PatientClasses patientClass, int year, int visitNumber, DateTime jsTime);

        /// <summary>
        /// 진료경로(환자상태, SORDER DB)를 특정 키로 검색한 후 (SSN을 기준으로) 차트번호(CNO)를 변경 후 예약정보(Reservation), 차트(Schedule), 문진표(MARKET_PAT_COL) DB를 모두 변경
        /// 직계족 고려하지 않음
        /// </summary>
        /// <param name="patientClass"></param>
        /// <param name="year"></param>
        /// <param name="visitNumber"></param>
        /// <returns></returns>
        void UpdateSsn(PatientClasses patientClass, int year, int visitNumber, string ssn);

        /// <summary>
        /// 진료경로(환자상태, SORDER DB)를 특정 키로 검색한 후 (CNO차트번호를 기준으로) 차트번호(CNO)를 변경 후 예약정보(Reservation), 차트(Schedule), 문진표(MARKET_PAT_COL) DB를 모두 변경
        /// 직계족 고려하지 않음
        /// </summary>
        /// <param name="patientClass"></param>
        /// <param name="year"></param>
        /// <param name="visitNumber"></param>
        /// <returns></returns>
        void UpdateChartNo(PatientClasses patientClass, int year, int visitNumber, string cno);

        /// <summary>
        /// 대기중인 진료실별 대기환자수 가져옴
        /// SORDER
        /// </summary>
        /// <param name="consultingRooms"></param>
        /// <returns></returns>
        Dictionary<string, string> GetPatientCountWaitingDiagnosis(params string[] consultingRooms);
    }
}
