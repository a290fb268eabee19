namespace CalveRia.Service
{
    using NorveTix.Model;
    using NorveTix.Repository;
    using CalveRia.DI;

    using System;
    using CalveRia.Service.Base;
    using LanmeVia.CommonType;

    public class SchedService : ISchedService
    {
        private readonly ISchedDao _schedDao;

        public SchedService()
        {
            _schedDao = KernelFactory.GetInstance<ISchedDao>();
        }

        /// <summary>
        /// 예약 테이블 ssn(주민번호) 업데이트
        /// </summary>
        /// <param name="cno">차트번호</param>
        /// <param name="ssn">주민등록번호</param>
        /// <param name="since">예약 시작 일자</param>
        public void UpdateSsn(string cno, string ssn, DateTime since)
        {
            _schedDao.UpdateSsn(cno, ssn, since);
        }

        /// <summary>
        /// 예약 테이블 cno(차트번호) 업데이트
        /// </summary>
        /// <param name="currentCno">현재 차트번호</param>
        /// <param name="newCno">새로운 차트번호</param>
        /// <param name="since">예약 시작 일자</param>
        public void UpdateChartNo(string currentCno, string newCno, DateTime since)
        {
            _schedDao.UpdateChartNo(currentCno, newCno, since);
        }

        /// <summary>
        /// 예약 상태 업데이트
        /// </summary>
        /// <param name="sno">예약번호</param>
        /// <param name="stateType">예약 상태 타입</param>
        public void UpdateReceiptScheck(int sno, AlromexSchedStatusTypes stateType)
        {
            _schedDao.UpdateReceiptScheck(sno, Convert.ToInt32(stateType));
        }

        public Sched GetSchedByCno(string cno, DateTime date, AlromexSchedStatusTypes stateType)
        {
            return _schedDao.GetSched(cno, date, Convert.ToInt32(stateType));
        }
    }
}
