/*
 * Holds fixed Korean error message texts for a missing install path, an unreadable database
 * connection settings file, and a connection string that could not be built.
 */
namespace ValdaLin.Model
{
    public class Constants
    {
        public static class Messages
        {
            public static class Errors
            {
                public static readonly string FailToFindYSR2000InstallPath =
                    "의사랑2000 설치 경로를 찾을 수 없습니다";

                public static readonly string DBServerINIFileNotFound =
                    "의사랑 데이터베이스 연결 설정 정보(DBServer.ini)를 조회할 수 없습니다.";

                public static readonly string InvalidConnectionString = "DB연결 문자열을 만들지 못했습니다";
            }
        }
    }
}
