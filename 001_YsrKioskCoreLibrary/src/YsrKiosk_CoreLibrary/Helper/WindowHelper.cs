using System;
using System.Diagnostics;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using System.Threading;

using EldeVia.Common;

namespace EldeVia.Helper
{
    public class WindowHelper
    {
        private static Mutex duplicateCheckMutex;

        public static bool CheckDuplicate()
        {
            var process = Process.GetCurrentProcess();

            var securityId = WindowsIdentity.GetCurrent().User;
            var filePath = process.MainModule?.FileName ?? Assembly.GetEntryAssembly()?.Location ?? "";
            // 최상위 파일 경로를 Base64 인코딩 한 후 Mutex Key로 사용합니다.
            // Base64 인코딩을 하는 이유는 Mutex Key에 지원되는 문자열 형식이 제한적이기 때문에 사전에 제거합니다.
            var base64EncodeFilePath = Convert.ToBase64String(Encoding.UTF8.GetBytes(filePath));
            var key = (securityId?.Value ?? Environment.UserName) + "_" + base64EncodeFilePath;

            duplicateCheckMutex = new System.Threading.Mutex(true, key, out var mutexWasCreated);

            return mutexWasCreated;
        }
    }
}
