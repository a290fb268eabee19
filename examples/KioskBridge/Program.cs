using System;
using System.Text;
using Newtonsoft.Json.Linq;

namespace KioskBridge
{
    /// <summary>
    /// 키오스크 웹 화면 대신: 한 줄에 브리지 호출 하나("접두어 클래스 메서드 [JSON 인자]", 예: YSR Kiosk GetChartBySSN ["8001011234567"])를
    /// 셸의 브리지로 보내고 JSON 답을 출력한다. 웹 화면처럼 GetAdminToken 으로 받은 토큰을 들고 다음 호출에 붙인다.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Console.InputEncoding = Console.OutputEncoding = new UTF8Encoding(false);
            var bridge = new FenbeTix.KioskBridge();
            string line, token = null;
            while ((line = Console.ReadLine()) != null)
            {
                var call = line.Trim().Split(new[] { ' ' }, 4);
                if (call.Length < 3) continue;
                var answer = bridge.Call(call[0], call[1], call[2], call.Length > 3 ? call[3] : "[]", token);
                token = (string)JObject.Parse(answer).SelectToken("data.token") ?? token;
                Console.WriteLine(answer);
            }
        }
    }
}
