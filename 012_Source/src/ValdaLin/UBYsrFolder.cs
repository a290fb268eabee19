using System.IO;
using System.Linq;

namespace ValdaLin
{
    /// <summary>
    /// 의사랑2000 설치 폴더 (DBServer.ini 와 exe\ 가 있는 곳)
    /// </summary>
    public class UBYsrFolder
    {
        private static readonly string[] YsrPaths = new[] { @"D:\YSR2000", @"C:\YSR2000", @"E:\YSR2000", @"F:\YSR2000" };

        public static string GetFolder()
        {
            return YsrPaths.FirstOrDefault(Directory.Exists) ?? string.Empty;
        }

        /// <summary>
        /// 원격지원 프로그램
        /// </summary>
        public static string GetRemoteFile()
        {
            return GetFolder() + @"\exe\RemoteSupport.exe";
        }

        /// <summary>
        /// 모듈 라이브러리의 파일 (설치 폴더 기준 상대 경로)
        /// </summary>
        public static string GetRealFileName(string file)
        {
            if (string.IsNullOrEmpty(file) || file.Contains(":"))
                return file;
            return GetFolder() + @"\" + file;
        }
    }
}
