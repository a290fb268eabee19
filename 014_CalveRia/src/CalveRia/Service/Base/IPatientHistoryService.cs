using NorveTix.Model;
using System.Text;

namespace CalveRia.Service.Base
{

    /// <summary>
    /// 환자기본내역/정보변경내역 서비스
    /// </summary>
    public interface IPatientHistoryService : IBusinessService
    {
        /// <summary>
        /// 휴진 예정 환자 정보 가져오기
        /// </summary>
        /// <param name="cno">차트번호</param>
        /// <returns></returns>
        PatientHistory GetActiveUseStopPatientInfo(string cno);
        /// <summary>
        /// 
        /// 대리차트번호 찾기
        /// </summary>
        /// <param name="cno"></param>
        /// <param name="mSubstituteChartNo"></param>
        /// <returns></returns>
        bool FindSubstituteChartInfo(string cno, StringBuilder mSubstituteChartNo);
    }
}
