using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using AlromexKiosk_Manager_Common.CommonType;

namespace AlromexKiosk_Manager_Common.Util
{
    /// <summary>
    /// 키오스크 관리자 공통 유틸 (QuotedString 은 LanmeVia.Util.GlobalUtil 의 것을 쓴다)
    /// </summary>
    public static class GlobalUtil
    {
        public static string QuotedString(object value) => LanmeVia.Util.GlobalUtil.QuotedString(value);

        public static string QuotedString(DateTime datetime, bool isTimeIncluded = false) => LanmeVia.Util.GlobalUtil.QuotedString(datetime, isTimeIncluded);

        /// <summary>
        /// SHA512 해시 (소문자 16진수)
        /// </summary>
        public static string EncryptSHA512(string text)
        {
            using (var sha = SHA512.Create())
            {
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// DB 종류에 맞는 함수명 (NULL 대체: Sybase ISNULL, PostgreSQL COALESCE)
        /// </summary>
        public static string QueryFunctionEdit(DbProviderTypes dbProviderType, QueryFunctionTypes queryFunctionType)
        {
            // ISNULL 은 Standard 와 같은 값이라 ToString() 이 어느 이름을 줄지 정해져 있지 않다
            if (queryFunctionType == QueryFunctionTypes.ISNULL)
            {
                return dbProviderType == DbProviderTypes.PostgreSql ? "COALESCE" : "ISNULL";
            }

            return queryFunctionType.ToString();
        }

        /// <summary>
        /// 키오스크에서 쓰는 진료과 코드 목록 ('00','01',... IN 절용, <see cref="Subjects"/>)
        /// </summary>
        public static string GetUseCategoryList()
        {
            return string.Join(",", Enum.GetValues(typeof(Subjects)).Cast<int>().Select(x => QuotedString(x.ToString("00"))));
        }
    }
}
