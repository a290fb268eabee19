using System;
using System.IO;

namespace CydeDex.Tests
{
    /// <summary>
    /// 작업 폴더에 의사랑 설치 폴더(C:\YSR2000)와 DBServer.ini 를 두어 .ci/run 의 PostgreSQL 로 연결되게 한다.
    /// </summary>
    public static class EmrDatabase
    {
        public static void Setup()
        {
            Directory.CreateDirectory(@"C:\YSR2000");
            File.WriteAllText(Path.Combine(@"C:\YSR2000", "DBServer.ini"), "[DBServer]\r\nDBMSKind=POSTGRESQL\r\nPGHostIpAddress=127.0.0.1\r\nPGPort=5432\r\n");
        }

        /// <summary>테스트마다 겹치지 않는 차트번호</summary>
        public static string NewChartNo() => (DateTime.Now.Ticks % 10000000000).ToString("D10");
    }
}
