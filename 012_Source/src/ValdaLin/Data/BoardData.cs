/*
 * Plain property holders for notice, schedule and board-post records, with storage only. The one
 * addition is that the notice exposes its recdate a second time as the read-only regDate.
 */
namespace ValdaLin.Data
{
    /// <summary>
    /// 병원 공지 (NOTICE)
    /// </summary>
    public class AlromexNoticeData
    {
        public int id { get; set; }
        public string title { get; set; }
        public string contents { get; set; }
        public string recdate { get; set; }
        public int groupid { get; set; }
        public int disColor { get; set; }
        public string userid { get; set; }
        public string password { get; set; }
        public string user { get; set; }
        public string target { get; set; }

        // 화면은 등록일을 regDate 로 읽는다
        public string regDate { get { return recdate; } }
    }

    /// <summary>
    /// 진료 일정 (CLINICSCHEDULE)
    /// </summary>
    public class ScheduleData
    {
        /// <summary>
        /// The schedule key is the string sid, unlike the int id of a notice.
        /// </summary>
        public string sid { get; set; }
        public string title { get; set; }
        /// <summary>
        /// Dates and times are kept as separate strings, and nothing here parses or checks them.
        /// </summary>
        public string startDate { get; set; }
        public string startTime { get; set; }
        public string endDate { get; set; }
        public string endTime { get; set; }
        public int disColor { get; set; }
        public string content { get; set; }
        public int groupId { get; set; }
        public string userID { get; set; }
        public string user { get; set; }
        public string target { get; set; }
    }

    /// <summary>
    /// 업체 게시판 글 (JSON result.Items[])
    /// </summary>
    public class AlromexBoardData
    {
        public string title { get; set; }
        public string url { get; set; }
        public bool bNew { get; set; }
    }
}
