/*
 * Looks up the patient history rows the DAO returns for a chart number and keeps the one whose
 * Active is 1. The chart search follows those rows' InfoValue text from chart to chart until it
 * reaches the chart to report.
 */
using System.Linq;
using System.Text;
using NorveTix.Model;
using NorveTix.Repository;
using CalveRia.DI;
using CalveRia.Service.Base;

namespace CalveRia.Service
{
    public class PatientHistoryService : IPatientHistoryService
    {
        private readonly IPatientHistoryDao _patientHistoryDao = KernelFactory.GetInstance<IPatientHistoryDao>();

        //환자 이력 테이블에서 상태가 이용정지 상태인 튜플중 액티브 값이 1인 값을 리턴해주는 함수입니다
        public PatientHistory GetActiveUseStopPatientInfo(string cno)
        {
            // SingleOrDefault gives null when no row is active and throws if more than one is.
            return _patientHistoryDao.GetUseStopPatientInfo(cno).Where(x => x.Active == 1).SingleOrDefault();
        }

        //대표차트 번호를 탐색하여 리턴합니다.
        public bool FindSubstituteChartInfo(string cno, StringBuilder substituteChartNo)
        {
            bool rtnVal = false;
            string chartNo = cno;
            // The builder is cleared first, so it holds only this call's answer.
            substituteChartNo.Clear();
            while (chartNo != null)
            {
                var patientInfo = _patientHistoryDao.GetUseStopPatientInfo(chartNo).Where(x => x.Active == 1).SingleOrDefault();
                if (patientInfo == null)
                    break;

                string[] restCharts = patientInfo.InfoValue.Split('|');
                if (restCharts.Length == 0)
                    break;

                // Stays true once any active row is found, even if a later step stops with the
                // builder still empty.
                rtnVal = true;
                // A leading "1" with a second field means move on: chart "A" with InfoValue
                // "1|B$C" makes "B" the next chart, and if B's row starts with "0", "B" is
                // appended and true returned.
                if (restCharts[0] == "1")
                {
                    if (restCharts.Length == 1)
                    {
                        substituteChartNo.Append(chartNo);
                        break;
                    }
                    else
                    {
                        string[] charts = restCharts[1].Split('$');
                        if (charts.Length == 0)
                            break;
                        chartNo = charts[0];
                    }
                }
                else
                {
                    substituteChartNo.Append(chartNo);
                    break;
                }
            }
            return rtnVal;
        }

    }
}
