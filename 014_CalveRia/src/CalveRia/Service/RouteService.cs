namespace CalveRia.Service
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using LanmeVia.CommonType;
    using LanmeVia.Util;
    using CalveRia.Model;
    using NorveTix.Repository;
    using CalveRia.DI;
    using AutoMapper;
    using CalveRia.AutoMapperProfile;

    using CalveRia.Service.Base;

    public class RouteService : IRouteService
    {
        private readonly IRouteDao _routeDao = KernelFactory.GetInstance<IRouteDao>();
        private readonly IRouteEtcDao _routeEtcDao = KernelFactory.GetInstance<IRouteEtcDao>();

        /// <summary>
        /// AutoMapper
        /// [route: 외래-내원 이력 (NorveTix.Model.Route)
        ///  -> Route: 내원 이력 (CalveRia.Model.Route)]
        /// </summary>
        private readonly Mapper rMapper = new Mapper(new MapperConfiguration(cfg => cfg.AddProfile<RouteProfile>()));

        /// <summary>
        /// 진료대기 환자수
        /// </summary>
        /// <param name="consultingRooms">진료실 (consultingRoom)</param>
        /// <returns>진료대기 환자수 정보</returns>
        public Dictionary<string, string> GetPatientCountWaitingDiagnosis(string[] consultingRooms)
        {
            try
            {
                var dataSet = _routeDao.GetPatientCountWaitingDiagnosis(consultingRooms);
                var diagnosisCnt = new Dictionary<string, string>();
                if (dataSet?.Tables.Count > 0)
                {
                    if (dataSet?.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                        {
                            diagnosisCnt.Add(dataRow["DESTID"].ToString(), dataRow["CNT"].ToString());
                        }
                    }
                }

                return diagnosisCnt;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 외래-내원 이력 목록
        /// </summary>
        /// <param name="patientClass">환자 구분(외래/응급/간호검사/물리치료=0, 입원=99)</param>
        /// <param name="begin">요청 시작 날짜</param>
        /// <param name="end">요청 마지막 날짜</param>
        /// <returns>내원 이력 목록을 리턴</returns>
        public IEnumerable<Route> GetRoutes(PatientClasses patientClass, DateTime begin, DateTime end)
        {
            return _routeDao.GetRouteList(patientClass, begin, end).Select(src => rMapper.Map<Route>(src));
        }

        /// <summary>
        /// 외래-내원 이력 상세
        /// </summary>
        /// <param name="patientClass">환자 구분(외래/응급/간호검사/물리치료=0, 입원=99)</param>
        /// <param name="year">년도</param>
        /// <param name="visitNumber">접수 번호</param>
        /// <returns>외래-내원 이력 상세를 리턴</returns>
        public Route GetRoute(PatientClasses patientClass, int year, int visitNumber)
        {
            var dbRoute = _routeDao.GetRoute(patientClass, year, visitNumber);
            return rMapper.Map<Route>(dbRoute);
        }

        /// <summary>
        /// 환자 구분 별 JsTime을 갱신
        /// </summary>
        /// <param name="patientClass">환자 구분(외래/응급/간호검사/물리치료=0, 입원=99)</param>
        /// <param name="year">년도</param>
        /// <param name="visitNumber">접수 번호</param>
        /// <param name="jsTime">접수 시간</param>
        public void UpdateJsTIme(PatientClasses patientClass, int year, int visitNumber, DateTime jsTime)
        {
            _routeDao.UpdateJsTime(patientClass, year, visitNumber, jsTime);
        }

        /// <summary>
        /// 환자 구분 별 Ssn(주민등록 번호)을 갱신
        /// </summary>
        /// <param name="patientClass">환자 구분(외래/응급/간호검사/물리치료=0, 입원=99)</param>
        /// <param name="year">년도</param>
        /// <param name="visitNumber">접수 번호</param>
        /// <param name="ssn">주민등록 번호</param>
        public void UpdateSsn(PatientClasses patientClass, int year, int visitNumber, string ssn)
        {
            _routeDao.UpdateSsn(patientClass, year, visitNumber, ssn);
        }

        /// <summary>
        /// 환자 구분 별 환자 ID(chart_number 차트 번호)을 갱신
        /// </summary>
        /// <param name="patientClass">환자 구분(외래/응급/간호검사/물리치료=0, 입원=99)</param>
        /// <param name="year">년도</param>
        /// <param name="visitNumber">접수 번호</param>
        /// <param name="cno">환자 ID(chart_number 차트 번호)</param>
        public void UpdateChartNo(PatientClasses patientClass, int year, int visitNumber, string cno)
        {
            _routeDao.UpdateChartNo(patientClass, year, visitNumber, cno);
        }
    }
}
