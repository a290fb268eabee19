using LanmeVia.Util;

namespace ValdaLin
{
    /// <summary>
    /// 의사랑2000 설치 폴더 (DBServer.ini 와 exe\ 가 있는 곳)
    /// </summary>
    public class UBYsrFolder
    {
        public static string GetFolder()
        {
            return PathUtil.GetYsrPath();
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
