using System;

namespace DalviVia.Dao.Model
{
    public class ZalrarenKeyToCno
    {
        /// <summary>
        /// 환자번호를 가져옵니다.
        /// </summary>
        public string cno { get; set; }

        /// <summary>
        /// 따복따복 보호자 키를 가져옵니다.
        /// </summary>
        public string userKey { get; set; }

        /// <summary>
        /// 따복따복 자녀 키를 가져옵니다.
        /// </summary>
        public string childKey { get; set; }

        /// <summary>
        /// 생성일시를 가져옵니다.
        /// </summary>
        public DateTime CreatedAt { get; set; }

        /// <summary>
        /// 수정일시를 가져옵니다.
        /// </summary>
        public DateTime UpdatedAt { get; set; }

        public void Map(ZalrarenRsv src)
        {
            cno = src.cno;
            userKey = src.userKey;
            childKey = src.childKey;
        }
    }
}
